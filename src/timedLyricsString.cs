using System;

namespace HyperLyrics
{
	/// <summary>
	/// One lyrics line with its time in seconds; sorting orders the lines by time.
	/// </summary>
	public class timedLyricsString : IComparable<timedLyricsString>
	{
		public double time;
		public string text;

		public timedLyricsString(double time, string text)
		{
			this.time = time;
			this.text = text;
		}

		public int CompareTo(timedLyricsString other)
		{
			return time.CompareTo(other.time);
		}
	}
}
