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
			int length = strText.Length;
			StringBuilder stringBuilder = new StringBuilder();
			int num = length - 1;
			for (int num2 = 0; num2 <= num; num2++)
			{
				string chineseSpell = ChineseSpell.GetCharSpell(strText.Substring(num2, 1));
				stringBuilder.Append(chineseSpell);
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
				int num = bytes[0] * 256 + bytes[1];
				if (num >= 45217 && num <= 45252)
				{
					return "A";
				}
				if (num >= 45253 && num <= 45760)
				{
					return "B";
				}
				if (num >= 45761 && num <= 46317)
				{
					return "C";
				}
				if (num >= 46318 && num <= 46825)
				{
					return "D";
				}
				if (num >= 46826 && num <= 47009)
				{
					return "E";
				}
				if (num >= 47010 && num <= 47296)
				{
					return "F";
				}
				if (num >= 47297 && num <= 47613)
				{
					return "G";
				}
				if (num >= 47614 && num <= 48118)
				{
					return "H";
				}
				if (num >= 48119 && num <= 49061)
				{
					return "J";
				}
				if (num >= 49062 && num <= 49323)
				{
					return "K";
				}
				if (num >= 49324 && num <= 49895)
				{
					return "L";
				}
				if (num >= 49896 && num <= 50370)
				{
					return "M";
				}
				if (num >= 50371 && num <= 50613)
				{
					return "N";
				}
				if (num >= 50614 && num <= 50621)
				{
					return "O";
				}
				if (num >= 50622 && num <= 50905)
				{
					return "P";
				}
				if (num >= 50906 && num <= 51386)
				{
					return "Q";
				}
				if (num >= 51387 && num <= 51445)
				{
					return "R";
				}
				if (num >= 51446 && num <= 52217)
				{
					return "S";
				}
				if (num >= 52218 && num <= 52697)
				{
					return "T";
				}
				if (num >= 52698 && num <= 52979)
				{
					return "W";
				}
				if (num >= 52980 && num <= 53640)
				{
					return "X";
				}
				if (num >= 53689 && num <= 54480)
				{
					return "Y";
				}
				if (num >= 54481 && num <= 62289)
				{
					return "Z";
				}
				return cnChar;
			}
			return cnChar;
		}
	}
}
