/*
 * Turns a string into capital initials by encoding each character alone with the system default
 * encoding and reading its first two bytes as one number, which fixed ranges map to letters.
 * Characters that encode to a single byte, or whose number falls outside every range, pass through
 * unchanged.
 */
using System.Text;

namespace JxCommonClass
{
	public class ChineseSpell
	{
		/// <summary>
		/// 提取汉字的拼音首字母,如果是非汉字,不转换
		/// </summary>
		/// <param name="strText">要转换为拼音首字母的汉字</param>
		/// <returns>拼音首字母</returns>
		public static string GetChineseSpell(string strText)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Walks UTF-16 code units one at a time, so each unit adds exactly one entry; an empty
			// string gives an empty result and a null one throws.
			for (int i = 0; i < strText.Length; i++)
			{
				stringBuilder.Append(ChineseSpell.GetCharSpell(strText.Substring(i, 1)));
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// 提取一个汉字的拼音首字母,如果不是汉字,原样返回
		/// </summary>
		private static string GetCharSpell(string cnChar)
		{
			byte[] bytes = Encoding.Default.GetBytes(cnChar);
			if (bytes.Length > 1)
			{
				// The first byte is the high part: bytes 0xB0 0xA1 give 176*256+161 = 45217, the
				// lowest number mapped to "A".
				int code = bytes[0] * 256 + bytes[1];
				if (code >= 45217 && code <= 45252)
				{
					return "A";
				}
				if (code >= 45253 && code <= 45760)
				{
					return "B";
				}
				if (code >= 45761 && code <= 46317)
				{
					return "C";
				}
				if (code >= 46318 && code <= 46825)
				{
					return "D";
				}
				if (code >= 46826 && code <= 47009)
				{
					return "E";
				}
				if (code >= 47010 && code <= 47296)
				{
					return "F";
				}
				if (code >= 47297 && code <= 47613)
				{
					return "G";
				}
				if (code >= 47614 && code <= 48118)
				{
					return "H";
				}
				if (code >= 48119 && code <= 49061)
				{
					return "J";
				}
				if (code >= 49062 && code <= 49323)
				{
					return "K";
				}
				if (code >= 49324 && code <= 49895)
				{
					return "L";
				}
				if (code >= 49896 && code <= 50370)
				{
					return "M";
				}
				if (code >= 50371 && code <= 50613)
				{
					return "N";
				}
				if (code >= 50614 && code <= 50621)
				{
					return "O";
				}
				if (code >= 50622 && code <= 50905)
				{
					return "P";
				}
				if (code >= 50906 && code <= 51386)
				{
					return "Q";
				}
				if (code >= 51387 && code <= 51445)
				{
					return "R";
				}
				if (code >= 51446 && code <= 52217)
				{
					return "S";
				}
				if (code >= 52218 && code <= 52697)
				{
					return "T";
				}
				if (code >= 52698 && code <= 52979)
				{
					return "W";
				}
				if (code >= 52980 && code <= 53640)
				{
					return "X";
				}
				// Numbers 53641 to 53688 fall between the X and Y ranges and match nothing, so
				// such characters come back as given. No range returns I, U or V.
				if (code >= 53689 && code <= 54480)
				{
					return "Y";
				}
				if (code >= 54481 && code <= 62289)
				{
					return "Z";
				}
				return cnChar;
			}
			return cnChar;
		}
	}
}
