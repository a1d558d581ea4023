using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace HyperLyrics
{
	/// <summary>
	/// The user's settings, kept as config.xml in the data folder.
	/// </summary>
	public class CurrentConfiguration
	{
		const string fileName = "config.xml";

		/// <summary>
		/// Words put before the title in a web search.
		/// </summary>
		public string lyricsSearchPrefix = "lyrics";
		public bool useWebCommunity = false;
		/// <summary>
		/// Base URL of the HyperLyrics server, ending with a slash.
		/// </summary>
		public string urlHlServer = "http://www.hyperlyrics.example/";
		public string mainFontName = "Arial";
		public decimal mainFontSize = 12;
		public FontStyle mainFontStyle = FontStyle.Regular;
		public bool showedRecordModeExplanation = false;

		/// <summary>
		/// A missing file gives the defaults; a broken one throws.
		/// </summary>
		public static CurrentConfiguration LoadFromXML(string folder)
		{
			string path = folder + fileName;
			if (!File.Exists(path))
				return new CurrentConfiguration();

			using (FileStream fs = File.OpenRead(path))
			{
				return (CurrentConfiguration)new XmlSerializer(typeof(CurrentConfiguration)).Deserialize(fs);
			}
		}

		public void SaveToXML(string folder)
		{
			using (FileStream fs = File.Create(folder + fileName))
			{
				new XmlSerializer(typeof(CurrentConfiguration)).Serialize(fs, this);
			}
		}

		/// <summary>
		/// All fields are values or strings, so a member-wise copy is a deep one.
		/// </summary>
		public CurrentConfiguration DeepClone()
		{
			return (CurrentConfiguration)this.MemberwiseClone();
		}
	}
}
