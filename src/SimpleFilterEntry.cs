namespace HyperLyrics
{
	/// <summary>
	/// A per-site filter: the lyrics of a page on domainName lie between startString and
	/// stopString. A struct, so a copy can be edited without touching the list entry.
	/// </summary>
	public struct SimpleFilterEntry
	{
		public string domainName;
		public string startString;
		public string stopString;
		public string fullUrl;
	}
}
