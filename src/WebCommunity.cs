using System.Collections.Specialized;
using System.Net;
using System.Text;

namespace HyperLyrics
{
	/// <summary>
	/// Shares what users make with the HyperLyrics server.
	/// </summary>
	class WebCommunity
	{
		/// <summary>
		/// Posts the filter to url and returns the server's answer.
		/// </summary>
		public string UploadFilter(string url, SimpleFilterEntry filter)
		{
			NameValueCollection fields = new NameValueCollection();
			fields.Add("domain", filter.domainName);
			fields.Add("start", filter.startString);
			fields.Add("stop", filter.stopString);
			fields.Add("url", filter.fullUrl);

			using (WebClient client = new WebClient())
			{
				return Encoding.UTF8.GetString(client.UploadValues(url, fields));
			}
		}
	}
}
