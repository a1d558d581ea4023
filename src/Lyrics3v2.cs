/*
 * Holds lyrics as a list of timed text entries plus LRC header fields, and converts between LRC
 * text with bracketed minute:second stamps, a compact KAS string and an LRC file on disk.
 * ParseFromText and CreateFromTextAndKas each clear and rebuild the shared list. ToString,
 * WriteToLrcFile and the KAS builders then read that list. In KAS form each entry is four
 * characters: two encode the time in fifths of a second, and two are the first letters or digits
 * of the line. Further semicolon-separated fields carry the length and author. KasToString decodes
 * a KAS string for display without touching the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Text.RegularExpressions;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Globalization;

namespace HyperLyrics
{
	public class Lyrics3v2
	{
		/// <summary>
		/// Seconds; read from an [offset:] header given in milliseconds and written back multiplied
		/// by 1000.
		/// </summary>
		public double headerOffset = 0;
		public string headerTitle = "";
		public string headerArtist = "";
		public string headerAlbum = "";
		public string headerLrcAuthor = "";
		public string headerLrcDate = "";

		/// <summary>
		/// Each entry is a start time in seconds and the text shown from that time on, line breaks
		/// included.
		/// </summary>
		private List<timedLyricsString> myData = new List<timedLyricsString>();

		public List<timedLyricsString> Data
		{
			get
			{
				return this.myData;
			}
			set
			{
				this.myData = value;
			}
		}

		/// <summary>
		/// Matches stamps such as [1:05] or [01:05.25], where the fraction is optional. The search
		/// starts at pos, and Success is false when no stamp follows.
		/// </summary>
		public static Match FindNextTimestamp(string text, int pos)
		{
			Regex timestampRegex = new Regex(@"[\[][0-9][0-9]*[:][0-9][0-9]*([.][0-9]*)?[\]]", RegexOptions.Multiline);
			Match timestampMatch;

			timestampMatch = timestampRegex.Match(text, pos);

			return timestampMatch;
		}

		private double ConvertMatchToSeconds(Match timestampMatch)
		{
			string timestamp;
			string[] stampParts;
			Int32 minutes;
			double seconds;

			timestamp = timestampMatch.Value;

			// The brackets are stripped before splitting on the colon, so [1:05.5] gives 1*60 +
			// 5.5 = 65.5 seconds. The invariant culture makes the dot the decimal mark whatever
			// the user's locale.
			stampParts = timestamp.Substring(1, timestamp.Length - 2).Split(new string[] { ":" }, StringSplitOptions.None);
			minutes = Convert.ToInt32(stampParts[0]);
			seconds = (double)minutes * 60 + Convert.ToDouble(stampParts[1], CultureInfo.InvariantCulture);
			return seconds;
		}


		/// <summary>
		/// Returns the number of entries built. The text between one stamp and the next becomes an
		/// entry timed by the earlier stamp, and text before the first stamp gets time 0.
		/// </summary>
		public int ParseFromText(string text, bool parseHeaders)
		{
			Match timestampMatch;
			Match nextTimestampMatch;
			bool noMoreTimestamps = false;

			int nextTextStartPos;
			int newTextStartPos;
			int oldTextStartPos;
			int newTextLength;

			myData.Clear();

			//find the headers if there are
			if (parseHeaders)
			{
				bool foundHeader = false;
				Match firstTimestampMatch = FindNextTimestamp(text, 0);
				if (firstTimestampMatch.Success)
				{
					// Everything before the first stamp is split at '[' and then at ':'. So
					// "[ti:Song]" yields "ti" and "Song]", and the value is cut at ']'. A value
					// that itself contains ':' keeps only its part before the colon.
					string headers = text.Substring(0, firstTimestampMatch.Index);
					string[] headerMatches = headers.Split(new char[] { '[' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string headerStr in headerMatches)
					{
						string[] headerFields = headerStr.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
						if (headerFields.Length >= 2 && headerFields[0] != null && headerFields[1] != null)
						{
							int endBracketPos = headerFields[1].IndexOf(']');
							if (endBracketPos >= 0)
							{
								headerFields[1] = headerFields[1].Substring(0, endBracketPos);
								// Any id with a value counts, including ids the switch ignores.
								foundHeader = true;
								Program.myForm1.DebugOutputLine("Id: " + headerFields[0] + " found: " + headerFields[1]);

								switch (headerFields[0].ToLowerInvariant())
								{
									case "ti":
										headerTitle = headerFields[1];
										break;
									case "ar":
										headerArtist = headerFields[1];
										break;
									case "al":
										headerAlbum = headerFields[1];
										break;
									case "by":
										headerLrcAuthor = headerFields[1];
										break;
									case "offset":
										Int32 ioffset;
										if (Int32.TryParse(headerFields[1], out ioffset))
											this.headerOffset = ((double)ioffset) / 1000.0;
										else
											this.headerOffset = 0;
										break;
									case "lrcdate":
										headerLrcDate = headerFields[1];
										break;
								}
							}
						}
					}
					// When no header was recognised, the leading text is kept and becomes an entry
					// at time 0.
					if (foundHeader)
					{
						//there is some text before the first timestamp, remove it
						text = text.Substring(firstTimestampMatch.Index);
					}
				}
			}

			timestampMatch = null;
			nextTimestampMatch = null;

			oldTextStartPos = nextTextStartPos = 0;

			// Stacked stamps each receive a copy of the text after them. For "[0:01][0:05]
			// x\n[0:09] y", "x\n" is added once at 1 s and again at 5 s, then "y" at 9 s.
			while (nextTextStartPos != -1)
			{
				//find the next timestamp
				do
				{
					newTextStartPos = nextTextStartPos;

					if (nextTextStartPos != -1)
					{
						do
						{
							nextTimestampMatch = FindNextTimestamp(text, newTextStartPos);
							if (nextTimestampMatch.Success)
							{
								// A stamp right at the search start has no text of its own. It is
								// skipped, except on the first pass, where the empty piece before
								// it is simply dropped.
								if (nextTimestampMatch.Index == newTextStartPos)
								{
									if (nextTextStartPos == 0) //this is the first string with a timestamp, note this is not the first line of text!
										break;
									else
										newTextStartPos = nextTimestampMatch.Index + nextTimestampMatch.Length;
								}
								else
								{
									break;
								}
							}
							else
							{
								// After skipping stamps with none left after them, the rest of the
								// text becomes the final piece.
								if (newTextStartPos != nextTextStartPos)
								{
									noMoreTimestamps = true;
									break;
								}
								else
								{
									newTextStartPos = -1; //no more timestamps after this text
									break;
								}
							}
						} while (newTextStartPos != -1);
					}

					oldTextStartPos = nextTextStartPos;
					if (newTextStartPos != -1)
					{
						if (!noMoreTimestamps)
						{
							oldTextStartPos = newTextStartPos;
							// This holds the end position of the piece, not its length, as the
							// Substring below subtracts the start.
							newTextLength = nextTimestampMatch.Index;
						}
						else
						{
							oldTextStartPos = newTextStartPos;
							newTextLength = text.Length;
						}
					}
					else
					{
						newTextLength = text.Length;
					}

					string copiedText = text.Substring(oldTextStartPos, newTextLength - oldTextStartPos);
					// Only one leading space is removed, matching the single space that ToString
					// writes after each stamp.
					if (copiedText.Length > 0 && copiedText[0] == ' ')
					{
						copiedText = copiedText.Remove(0, 1);
					}

					if (copiedText.Length > 0)
					{
						double timestamp = 0;
						// timestampMatch still holds the stamp found before this piece, so the
						// text is timed by the stamp in front of it.
						if (timestampMatch != null)
							timestamp = ConvertMatchToSeconds(timestampMatch);

						myData.Add(new timedLyricsString(timestamp, copiedText));
					}

					// The search restarts from the start of the current piece, so with stacked
					// stamps this is the second of them, which leads to the duplicate entries
					// shown above.
					timestampMatch = FindNextTimestamp(text, nextTextStartPos);
					if (timestampMatch.Success)
					{
						double time = ConvertMatchToSeconds(timestampMatch);
						nextTextStartPos = timestampMatch.Index + timestampMatch.Length;
					}
					else
					{
						nextTextStartPos = -1;
					}

				} while (nextTextStartPos != -1);
			}

			// The order comes from timedLyricsString's own comparison.
			myData.Sort();

			return myData.Count;
		}


		struct KASNode
		{
			public double time;
			public string startChars;
			public int associatedLineNumber;

			public KASNode(double time, string startChars)
			{
				this.time = time;
				this.startChars = startChars;
				// -1 marks a node that no lyrics line has been matched to yet.
				associatedLineNumber = -1;
			}
		};

		/// <summary>
		/// Skips spaces and punctuation, so "  'Tis the" gives "Ti". With fewer than two letters or
		/// digits, the unused slots stay '\0'.
		/// </summary>
		static string GetFirstTwoKASChars(string str)
		{
			int charsRead = 0;
			char[] readableChars = new char[2];
			foreach (char c in str)
			{
				if (char.IsLetter(c) || char.IsDigit(c))
				{
					readableChars[charsRead] = c;
					charsRead++;
				}
				if (charsRead >= 2)
					break;
			}
			return new string(readableChars);
		}

		/// <summary>
		/// Matching is loose: each KAS node carries only two characters. Lines are grouped from one
		/// matched line to the next, and each group gets the time of the node matched at its first
		/// line.
		/// </summary>
		public void CreateFromTextAndKas(string[] lyricsLines, string kasData)
		{
			string[] kasFields = kasData.Split(new char[] { ';' });
			KASNode[] nodes;
			int textLine = 0;

			myData.Clear();

			headerAlbum = "";
			headerArtist = "";
			headerLrcAuthor = "";
			// The date comes from the local clock in year-month-day form. The author is read from
			// the third field, which is where CreateKAS writes it.
			headerLrcDate = DateTime.Today.ToString("yyyy-MM-dd");
			headerOffset = 0;
			headerTitle = "";

			//the 3rd kas field holds the author name
			if (kasFields[2].Length > 0)
				headerLrcAuthor = kasFields[2];

			nodes = DecodeKasIntoNodes(kasFields);
			if (nodes.Length == 0)
				return; //no kas data has been presented to us
			
			//find where the first line of kas matches some text in lyricsLines
			//at this stage, the correspondence is not exact, so we search for the first text line that starts with the same two characters of the current kas line
			int currentTextLine = -1;
			int currentKasLine;
			// Tries each node in turn until one matches any line by a case-insensitive prefix
			// test. The loop increment runs before the exit, so currentKasLine ends one past the
			// matched node.
			for (currentKasLine = 0; currentTextLine==-1 && currentKasLine<nodes.Length; currentKasLine++)
				for (textLine = 0; textLine < lyricsLines.Length; textLine++)
				{
					string firstTwoLyricsChars = GetFirstTwoKASChars(lyricsLines[textLine]);
					if (firstTwoLyricsChars.ToLower().StartsWith(nodes[currentKasLine].startChars.ToLower()))
					{
						currentTextLine = textLine; //we're going to start assigning the kas times to the correct lines from now on
						nodes[currentKasLine].associatedLineNumber = textLine;
						break;
					}
				}

			if (currentTextLine == -1)
				return; //didn't find any matches

			//for every line in nodes after the matched one find its associated textline
			for (textLine = currentKasLine; textLine < nodes.Length; textLine++)
			{
				int iFind = 0;
				bool found = false;
				//search forward n lines
				for (iFind = 1; iFind < 6; iFind++)
				{
					// Each later node is looked for 1 to 5 lines after the previous match, so the
					// lyrics may contain up to four extra lines between timed ones.
					int tryLine = currentTextLine + iFind;
					if (tryLine >= lyricsLines.Length)
						break;
					string firstTwoLyricsChars = GetFirstTwoKASChars(lyricsLines[tryLine]);
					if (firstTwoLyricsChars.ToLower().StartsWith(nodes[textLine].startChars.ToLower()))
					{
						currentTextLine += iFind;
						found = true;
						break;
					}
				}
				if (!found)
				{
					//search backwards n lines
					for (iFind = 1; iFind < 2; iFind++)
					{
						if (currentTextLine - iFind < 0)
							break;
						// The backward check looks one line back and only removes spaces, unlike
						// the letter-and-digit filter used going forward.
						string sameTextLine = lyricsLines[currentTextLine - iFind].Replace(" ", null);
						
						if (sameTextLine.ToLower().StartsWith(nodes[textLine].startChars.ToLower()))
						{
							currentTextLine -= iFind;
							found = true;
							break;
						}
					}
				}

				// Unmatched nodes keep -1 and are skipped. The next node keeps searching from the
				// last matched line.
				if (found)
					nodes[textLine].associatedLineNumber = currentTextLine;
			}

			//put the timestamps into the right place in the text array
			//first create an array of ints, and mark those text lines that don't have any associated KAS timestamp
			int[] textTimeStampIndex = new int[lyricsLines.Length];
			for (int i = 0; i < textTimeStampIndex.Length; i++)
				textTimeStampIndex[i] = -1; //default to no timestamp

			for (textLine = 0; textLine < nodes.Length; textLine++)
			{
				int associatedLineNumber = nodes[textLine].associatedLineNumber;
				if (associatedLineNumber >= 0)
				{
					// If two nodes map to the same line, the later node wins.
					textTimeStampIndex[associatedLineNumber] = textLine; //pointer back to KAS line!
				}
			}

			int currentTimeStampedLine = -1;
			int previousTimeStampedLine = -1;
			double timestampNow = 0;
			string totalString = "";
			// Each timed line closes the group collected so far and starts a new one. The first
			// group is flushed only if it is not empty, with time 0 when no earlier node exists.
			// The last group is added after the loop.
			for (textLine = 0; textLine < lyricsLines.Length; textLine++)
			{
				currentTimeStampedLine = textTimeStampIndex[textLine];
				if (currentTimeStampedLine >= 0)
				{
					if (previousTimeStampedLine == -1)
						timestampNow = 0; //this is the first timestamp
					else
						timestampNow = nodes[previousTimeStampedLine].time;

					if (totalString.Length > 0)
						myData.Add(new timedLyricsString(timestampNow, totalString));
					totalString = "";
					previousTimeStampedLine = currentTimeStampedLine;
				}
				totalString += lyricsLines[textLine] + Environment.NewLine;
			}
			//add last node
			myData.Add(new timedLyricsString(nodes[previousTimeStampedLine].time, totalString));
		}

		private static KASNode[] DecodeKasIntoNodes(string[] kasFields)
		{
			KASNode[] nodes;
			int kasPos = 0;
			string kasTimeString;
			string kasChars;
			int nodesFound = 0;

			// Each node takes four characters; a trailing group shorter than four is ignored.
			int capacity = kasFields[0].Length / 4;

			nodes = new KASNode[capacity];
			//analyze the KAS output
			int rollOnCounter = 0;
			double previousTime = 0;
			double thisTime = 0;
			while (kasPos + 4 <= kasFields[0].Length)
			{
				//read 4 chars at a time
				kasTimeString = kasFields[0].Substring(kasPos, 2);
				kasChars = kasFields[0].Substring(kasPos + 2, 2);
				int KASByte1 = kasTimeString[0];
				int KASByte2 = kasTimeString[1];
				// Each time character carries 64 added to its value. Characters 71 and 116 give
				// (7*64 + 52) / 5 = 100 seconds.
				thisTime = ((double)((KASByte1 - 64) * 64 + (KASByte2 - 64))) / 5;

				// A time smaller than the one before it counts as a wrap-around of the
				// two-character counter and raises every later time by a fixed amount.
				if (thisTime < previousTime)
					rollOnCounter++;
				previousTime = thisTime;

				double timeInSeconds = thisTime + rollOnCounter * (20800 / 5) / 5.0;
				nodes[nodesFound] = new KASNode(timeInSeconds, kasChars);
				kasPos += 4;

				nodesFound++;
			}
			return nodes;
		}

		private void BuildKASBody(ref StringBuilder sb)
		{
			//max time is 20800/5 = 4160 seconds
			for( int i = 0; i < myData.Count; i++)
			{
				// Times are stored in fifths of a second, so 100 s becomes 500 units. The loop
				// keeps the value at most 20800 units.
				double tempTime = myData[i].time * 5;

				while ( tempTime > 20800 )
					tempTime -= 20800;

				byte[] timeBytes = new byte [2];

				// 500 units gives 64 + 500/64 = 71, then 64 + (500 - 7*64) = 116. A fractional
				// unit is truncated.
				timeBytes[0] = (byte)(64 + (int)(tempTime / 64));
				timeBytes[1] = (byte)(64 + (int)(tempTime - (timeBytes[0] - 64) * 64));

				char[] timeChars = Encoding.ASCII.GetChars(timeBytes);

				sb.Append(new string(timeChars) + GetFirstTwoKASChars(myData[i].text));
			}
		}

		/// <summary>
		/// The fields come out as body;whole seconds of length;author, the layout that
		/// CreateFromTextAndKas reads back, with the author in the third field.
		/// </summary>
		public string CreateKAS(double totalLength, string author)
		{
			StringBuilder kasString = new StringBuilder();
			BuildKASBody(ref kasString);

			//fields after that, separated with semicolons
			kasString.Append( ";" );
			kasString.Append( ((int)totalLength).ToString() );
			kasString.Append( ";" );

			kasString.Append( author );
		
			return kasString.ToString();
		}

		public string GetKASBody()
		{
			StringBuilder kasString = new StringBuilder();
			BuildKASBody(ref kasString);
			return kasString.ToString();
		}


		public override string ToString()
		{
			StringBuilder totalString = new StringBuilder();

			// Without timestamps, only the first entry's text is returned, with no stamp in front
			// of it.
			if (!HasTimeStamps())
			{
				//the lyrics don't have any timestamps associated with it
				if (myData.Count != 0)
					totalString.Append(myData[0].text);
				return totalString.ToString();
			}

			Int32 minutes;
			double seconds;
			foreach (timedLyricsString data in myData)
			{
				minutes = (int)(data.time / 60);
				seconds = data.time - (minutes * 60);
				// Seconds are padded to two digits with one decimal, so 65.5 s becomes "[1:05.5]".
				// The invariant culture matches the parser.
				totalString.Append("[" + minutes + ":" + seconds.ToString("00.0", CultureInfo.InvariantCulture) + "]");

				if (data.text[0] != ' ')
					totalString.Append(" ");

				totalString.Append(data.text);
			}

			return totalString.ToString();
		}

		/// <summary>
		/// Uses the same minute:second form as the LRC stamps, without brackets, so 125.5 gives
		/// "2:05.5".
		/// </summary>
		public static string TimeToString(double Timestamp)
		{
			Int32 minutes;
			double seconds;
			minutes = (int)(Timestamp / 60);
			seconds = Timestamp - (minutes * 60);
			return minutes.ToString("0") + ":" + seconds.ToString("00.0", CultureInfo.InvariantCulture);
		}


		public void WriteToLrcFile(string fileName)
		{
			string totalString="";

			if(headerTitle.Length > 0)
				totalString += "[ti:" + headerTitle + "]" + Environment.NewLine;

			if(headerArtist.Length > 0)
				totalString += "[ar:" + headerArtist + "]" + Environment.NewLine;

			if(headerAlbum.Length > 0)
				totalString += "[al:" + headerAlbum + "]" + Environment.NewLine;

			if(headerLrcAuthor.Length > 0)
				totalString += "[by:" + headerLrcAuthor + "]" + Environment.NewLine;

			// An offset of 0.5 seconds is written as [offset:500]. Only nonzero offsets and
			// non-empty header fields are written.
			if(headerOffset != 0)
				totalString += "[offset:" + ((int)(headerOffset*1000)).ToString("0") + "]" + Environment.NewLine;

			if(headerLrcDate.Length > 0)
				totalString += "[lrcdate:" + headerLrcDate + "]" + Environment.NewLine;

			totalString += "[re:HyperLyrics " + Application.ProductVersion + " lrc format]" + Environment.NewLine;
			totalString += "[ve:" + Application.ProductVersion + "]" + Environment.NewLine;

			// Encoding.Unicode writes the file as UTF-16.
			File.WriteAllText(fileName, totalString + this.ToString(), Encoding.Unicode);
		}

		/// <summary>
		/// Joins every entry's text in list order into one entry at time 0. HasTimeStamps then
		/// returns false.
		/// </summary>
		public void DeleteTimeStamps()
		{
			string text = "";
			foreach (timedLyricsString s in this.myData)
			{
				text += s.text;
			}

			this.myData.Clear();

			this.myData.Add(new timedLyricsString(0, text));
		}

		/// <summary>
		/// A single entry counts as timed only when its time is nonzero.
		/// </summary>
		public bool HasTimeStamps()
		{
			if (myData.Count > 1)
				return true;
			else if (myData.Count == 0)
				return false;

			if (myData[0].time != 0)
				return true;
			else
				return false;
		}


		public string KasToString(string kasFileContent)
		{
			string[] kasFields = kasFileContent.Split(new char[] { ';' }, StringSplitOptions.None);
			KASNode[] nodes = DecodeKasIntoNodes(kasFields);

			StringBuilder kasString = new StringBuilder();

			foreach (KASNode node in nodes)
			{
				int minutes = (int)(node.time / 60);
				double seconds = node.time - (minutes * 60.0);
				// Unlike ToString, this uses the current culture's decimal separator, and minutes
				// are padded to two digits.
				kasString.Append("[" + minutes.ToString("00") + ":" + seconds.ToString("00.0") + "]");
				kasString.Append(" ");
				kasString.Append(node.startChars);
				kasString.Append(Environment.NewLine);
			}
			return kasString.ToString();
		}



	}
}
