/*
 * Builds a query-string URL carrying a song's artist, title, karaoke body and length, then
 * downloads it through WebPageDownloader. It returns the response text, or an empty string when
 * the result is null.
 */
using System.Text;
using System.Web;

namespace HyperLyrics
{
	class EvilLyricsWeb
	{
 		public static string UploadEKAS(string artist, string title, string KASBodyOnly, int songLength, string srcUrl)
		{
			
			string artistUrlEnc = HttpUtility.UrlEncode(artist, UTF8Encoding.UTF8);
			string songUrlEnc = HttpUtility.UrlEncode(title, UTF8Encoding.UTF8);
			
			// Null is mapped to empty, so the query ends with url= and no value.
			if (srcUrl == null || srcUrl.Length == 0) srcUrl = "";
			
	        string globalQstr = "http://www.evillabs.sk/evillyrics/postkar.php?safe=1" +
                "&song="		+ songUrlEnc +
                "&artist="		+ artistUrlEnc +
                "&karaoke="		+ KASBodyOnly +
                "&login="		+ "anonymous"+
                "&password="	+ "password"+
                "&time="		+ songLength +
                "&url="			+ srcUrl;
			
			string res = "";
			
			WebPageDownloader wpd = new WebPageDownloader(globalQstr);
			wpd.Start();
			wpd.Join();
			if (wpd.result != null)
				res = wpd.result;
	        return res;
		}
	}

}
