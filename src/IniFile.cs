/*
 * Reads and writes string values in an INI file through the Windows private-profile functions in
 * kernel32; every call uses the path given to the constructor.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace HyperLyrics
{
	public class IniFile
	{
		public string iniPath;

		[DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
		private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

		[DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
		private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		public IniFile(string INIPath)
		{
			iniPath = INIPath;
		}

		public void WriteString(string Section, string Key, string Value)
		{
			WritePrivateProfileString(Section, Key, Value, iniPath);
		}

		public string ReadString(string Section, string Key)
		{
			StringBuilder value = new StringBuilder(255);
			// The buffer holds 255 characters including the terminating null, so longer values
			// come back cut short; a missing section or key yields the empty default.
			GetPrivateProfileString(Section, Key, "", value, value.Capacity, iniPath);
			return value.ToString();
		}
	}
}
