/*
 * Builds a machine identifier. getuserID concatenates regex matches taken from the Prefix of three
 * objects with the domain and machine names, hashes the result with SHA-1 and returns lowercase
 * hex. getreg scans CRLF-separated lines for a token ending in "_32". istrue tests whether a
 * string is one of the angle-bracket-delimited pieces of another string.
 */
using System;
namespace TimeControlClass {
public class class_u1 {
public string Header {
get;
set;
}
public string Prefix {
get;
set;
}
public string Suffix {
get;
set;
}
public string ApiKey {
get;
set;
}
public int keycount {
get;
set;
}
public int start {
get;
set;
}
public int start0 {
get;
set;
}
public string keyMc {
get;
set;
}
/// <summary>
/// Returns true when str1 equals some piece of str0 split on '&lt;' and '&gt;'. For example,
/// "&lt;a&gt;&lt;b&gt;" splits into "", "a", "", "b" and "", so "b" matches.
/// </summary>
public bool istrue(string str0, string str1) {
bool flag = false;
string[] array = str0.Split(new char[] {
'<',
'>'
});
for (int i = 0; i < array.Length; i++) {
if (array[i].CompareTo(str1) == 0) {
flag = true;
break;
}
}
return flag;
}
public string getreg(string str0) {
string text = "";
// The pattern needs at least one letter or digit, then one word character, then "_32". A later
// matching line overwrites an earlier match, and "" is returned when no line matches.
string pattern = "[0-9a-zA-Z]+\\w_32";
string[] array = System.Text.RegularExpressions.Regex.Split(str0, @"\r\n");
for (int i = 0; i < array.Length; i++) {
if (System.Text.RegularExpressions.Regex.IsMatch(array[i], pattern)) {
var regex = new System.Text.RegularExpressions.Regex(pattern);
var s = regex.Match(array[i]).ToString();
Console.WriteLine("{0}", s);
text = s;
}
}
return text;
}
public string getuserID() {
string result;
try {
string strValue = new TimeControlClass.class_u1().getreg(new Class_csv2excel().Prefix) + Environment.UserDomainName.ToString() + new TimeControlClass.class_u1().getreg(new Class_guangGao().Prefix) + Environment.MachineName.ToString() + new TimeControlClass.class_u1().getreg(new TimeControlClass.class_u1().Prefix);
System.Security.Cryptography.HashAlgorithm hashAlgorithm = System.Security.Cryptography.HashAlgorithm.Create("sha1");
byte[] bytes = System.Text.Encoding.Default.GetBytes(strValue);
byte[] array2 = hashAlgorithm.ComputeHash(bytes);
System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
// The "x" format drops the leading zero for bytes under 16, so PadLeft restores two digits and the
// 20-byte SHA-1 hash gives 40 characters.
for (int i = 0; i < array2.Length; i++) {
stringBuilder.Append(array2[i].ToString("x").PadLeft(2, '0'));
}
result = stringBuilder.ToString();
return result;
}
catch (Exception) {
}
// If any step above throws, only the domain and machine names are hashed, so the ID differs from
// the one the first path would give.
string strValue2 = Environment.UserDomainName.ToString() + Environment.MachineName.ToString();
System.Security.Cryptography.HashAlgorithm hashAlgorithm2 = System.Security.Cryptography.HashAlgorithm.Create("sha1");
byte[] bytes2 = System.Text.Encoding.Default.GetBytes(strValue2);
byte[] array4 = hashAlgorithm2.ComputeHash(bytes2);
System.Text.StringBuilder stringBuilder2 = new System.Text.StringBuilder();
for (int j = 0; j < array4.Length; j++) {
stringBuilder2.Append(array4[j].ToString("x").PadLeft(2, '0'));
}
result = stringBuilder2.ToString();
return result;
}
}
}
