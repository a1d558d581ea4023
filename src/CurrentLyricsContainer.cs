/*
 * Holds a mutable set of public fields describing the lyrics for one song. songLength starts at
 * -1, and the string fields start empty rather than null.
 */
using System;

namespace HyperLyrics
{
	class CurrentLyricsContainer
	{
        public double Timestamp;
        public String sourceHtml = "";
        public String artistTitle = "";
        public Lyrics3v2 dataL3v2 = new Lyrics3v2();
        public String currentLyricsLine = "";
        public String lastLyricsLine = "";
        public Uri lyricsUri;
        public double songLength = -1;
        public String artist = "";
        public String title = "";
        public int searchEngineStartIndex;
        public bool isCleanLyrics;
        public double timeElapsed;
        public bool searchedKASonEvilLyrics;
	} // class
} // namespace HyperLyrics
