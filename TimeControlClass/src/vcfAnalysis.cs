using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
namespace TimeControlClass
{
    /// <summary>
    /// Turns the raw lines in list into Vcard records with parse(), then into a table with
    /// getTable(). parse() relies on list being set beforehand; separator and keywords are static,
    /// set once by the static constructor, so all instances share them.
    /// </summary>
    public class vcfAnalysis
   {
        public class Vcard
        {
            public string version;
            public string name;
            public string fname;

            public List<string> tels; 
            public string CATEGORIES;
            public string note;
            public string org;
            public string title;
            public string adr_work;
            public string email;
            public string toString()
            {
                string result = "";
                result += "name:" + (name ?? "") + "\r\n" +
                "fname:" + (fname ?? "") + "\r\n";
             
                if (tels != null)
                {
                    int i = 0;
                    foreach (string s in tels)
                    {
                        // Each number is labelled by its position, as the table files it.
                        string str = GetTelLabel(i++) + ":" + s + "\r\n";
                        result += str;
                    }
                }
                result += "CATEGORIES:" + (CATEGORIES ?? "") + "\r\n"+
                "note:" + (note ?? "")+"\r\n"+
                "org:" + (org ?? "") + "\r\n" +
                "title:" + (title ?? "") + "\r\n" +
                "adr_work:" + (adr_work ?? "") + "\r\n"+
                "Email:" + (email ?? "") + "\r\n";
                 
                if (result[result.Length - 1] == '\n')
                    result = result.Remove(result.Length - 1);
                return result;
            }
            /// <summary>
            /// The label follows the number's position: the first is tel, the second cell, the
            /// third work, and a fourth or later tel.
            /// </summary>
            private string GetTelLabel(int index)
            {
                if (index == 1)
                    return "cell";
                else if (index == 2)
                    return "work";
                else
                    return "tel";
            }
        }
     
        public string enCodeIni = "big5";
        public string fileName = "T:\\VS2005\\Time_Control\\javapush\\contacts.vcf";
        
        #region private Variables
        static string tag ;
        static string separator;
        static  string[] keywords;
        #endregion
        /// <summary>
        /// Lines are joined and split with "\r\n", so separator adds nothing; a card starts at
        /// "BEGIN:VCARD"; keywords 0, 1, 4, 5, 9 and 10 name the table's columns. No line of the
        /// list holds "\r\n", so keywords[8] drops none.
        /// </summary>
        static vcfAnalysis()
        {
            separator = "";
            keywords = new string[] { "work", "Email", "\r\n", "\r\n", "fname", "tel", "\r\n", "VCARD", "\r\n", "cell", "name" };
        }
        public List<string> list;
        public bool isTri;
        public List< Vcard> vcards;
        public DataTable VcardTable;
        public List<Vcard> getVcards() { return vcards; }
        /// <summary>
        /// The table is rebuilt on every call once vcards exists. Before parse() has run, this
        /// returns whatever VcardTable already holds, which may be null.
        /// </summary>
        public DataTable getTable() { if (vcards != null)varcardtoTable(); return VcardTable; }
        public void varcardtoTable()
        {
            VcardTable = new DataTable();
            VcardTable.Columns.Add(new DataColumn("fname", typeof(System.String)));
            VcardTable.Columns.Add(new DataColumn("name", typeof(System.String)));
            VcardTable.Columns.Add(new DataColumn("Email", typeof(System.String)));
            VcardTable.Columns.Add(new DataColumn("tel", typeof(System.String)));
            VcardTable.Columns.Add(new DataColumn("cell", typeof(System.String)));
            VcardTable.Columns.Add(new DataColumn("work", typeof(System.String)));
         // The keywords entries used as indexes must equal the column names added above. Otherwise
         // the DataRow indexer throws and no further rows are added.
         foreach(  Vcard s in vcards)
         {
             DataRow dr = VcardTable.NewRow();
             dr[keywords[4]] =   s.fname;
               dr[keywords[10]] = s.name;
               dr[keywords[1]] = s.email;
             // Only the first three numbers are stored, by position. A fourth or later number has
             // no column and is dropped.
             if(s.tels!=null && s.tels.Count>0)
             dr[keywords[5]] =s.tels[0] ;
             if (s.tels!=null && s.tels.Count>1 )
                 dr[keywords[9]] = s.tels[1];
             if (s.tels!=null && s.tels.Count>2 )
                 dr[keywords[0]] =s.tels[2] ;
               VcardTable.Rows.Add(dr);
         }
        }
        /// <summary>
        /// parse each property of vcard
        /// </summary>
        public void parse()
        {
           
            vcards = new List<vcfAnalysis.Vcard>();
            List<string> list2 = new List<string>();
          // A line containing keywords[8] is not kept. The line before it is added again in its
          // place, and at index 0 nothing is added.
          for(int i=0;i<list.Count;++i)
            {
                if (list[i].IndexOf( keywords[8] )>-1)
                {
                    if (i > 0)
                        list2.Add(list[i - 1]); 
                }
                else
                    list2.Add(list[i]);
            }
            string s = String.Join(keywords[3],list2.ToArray());
          // RemoveEmptyEntries discards empty pieces, for example when the text starts exactly
          // with the boundary pattern.
          string []vcardSp =  s.Split(new string[] {separator + keywords[6]+separator+"BEGIN:"+ separator + keywords[7]}, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < vcardSp.Length; ++i)
            {
                List<string> sp = vcardSp[i].Split(new string[] { separator + keywords[2] }, StringSplitOptions.None).ToList();
                // Every record but the first loses its leading piece, and every record loses its
                // last piece. A later record that splits into one piece leaves an empty list, so
                // the next RemoveAt throws.
                if (i > 0) sp.RemoveAt(0);
                sp.RemoveAt(sp.Count - 1);
                string [] linePro = sp.ToArray();
                Vcard vc = parseVcard(String.Join(keywords[3],linePro));
                vcards.Add(vc);
            }
        }

        /// <summary>
        /// Each property line is split into a key before the first ':' and a value after it. A
        /// repeated key overwrites the earlier value, except TEL, which accumulates.
        /// </summary>
        public Vcard parseVcard(string s)
        {
            Vcard vc = new Vcard();
            vc.tels = new List<string>();
            string[] linePro = s.Split(new string[] { separator + keywords[3] }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string str in linePro)
            {
                try
                {
                    string[] property = str.Split(new string[] { separator + ":" }, StringSplitOptions.None);
                    // A line without the separator has no property[1]. The exception is caught
                    // below, so the line is skipped.
                    Console.WriteLine(property[1]);
                    switch (property[0])
                    {
                        case "VERSION":
                            vc.version = property[1]; break;
                        case "N":
                            vc.name = property[1]; break;
                        case "FN":
                            vc.fname = property[1]; break;
                        case "TEL":
                            vc.tels.Add(property[1]);
                            break;
                        case "CATEGORIES":
                            vc.CATEGORIES = property[1]; break;
                        case "NOTE":
                            vc.note = property[1]; break;
                        case "ORG":
                            vc.org = property[1]; break;
                        case "TITLE":
                            vc.title = property[1]; break;
                        case "ADR;WORK":
                            vc.adr_work = property[1]; break;
                        default:
                            {
                                // Any other key containing EMAIL sets the e-mail, so the last
                                // such line wins.
                                if (property[0].IndexOf( "EMAIL" )> -1)
                                    vc.email = property[1];
                            }
                            break;
                    }


                }
                catch { }
            }
            return vc;
        }
        /// <summary>
        /// Decodes the quoted-printable "=XX" escapes as UTF-8 bytes, so "=E5=BC=A0" gives "张";
        /// other characters are kept.
        /// </summary>
        public static string utf8_to_string(string str)
        {
            List<byte> bytes = new List<byte>();
            string result = "";
            for (int i = 0; i < str.Length; i++)
            {
                if (str[i] == '=' && i + 2 < str.Length && Uri.IsHexDigit(str[i + 1]) && Uri.IsHexDigit(str[i + 2]))
                {
                    bytes.Add(Convert.ToByte(str.Substring(i + 1, 2), 16));
                    i += 2;
                }
                else
                {
                    result += System.Text.Encoding.UTF8.GetString(bytes.ToArray()) + str[i];
                    bytes.Clear();
                }
            }
            return result + System.Text.Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
