/*
 * Unit checks of the program's text rules: LRC parsing and writing with Lyrics3v2,
 * culture-independent times, KAS encoding and decoding, title cleaning, web page filtering, and
 * the choice of current line in LyricsViewControl. Tests that need Form1 or file output start an
 * App and parse on its UI thread; the rest work on plain objects.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

namespace HyperLyrics.Tests
{
	public class RulesTests
	{
		/// <summary>
		/// Flattens the entries into "time=text" pairs joined by "|", so a whole result is compared
		/// in one assertion. TrimEnd drops any trailing whitespace kept with a line's text.
		/// </summary>
		static string Lines(Lyrics3v2 lyrics)
		{
			return string.Join("|", lyrics.Data.Select(l => l.time + "=" + l.text.TrimEnd()));
		}

		[Fact]
		public void LrcParsingReadsHeadersOrdersLinesAndRoundTripsThroughAFile()
		{
			App.Clean();
			using (App app = new App())
			{
				Lyrics3v2 lyrics = new Lyrics3v2();
				// A line with two stamps yields one entry per stamp, and entries come out sorted
				// by time. Offset 1500 is read as 1.5 seconds.
				app.UI(() => lyrics.ParseFromText("[ti:Harbour Lights][ar:Paper Lanterns][offset:1500]\n[0:20.0] second\n[0:05.5] first\n[1:00][1:10.5] last", true));
				Assert.Equal("Harbour Lights", lyrics.headerTitle);
				Assert.Equal("Paper Lanterns", lyrics.headerArtist);
				Assert.Equal(1.5, lyrics.headerOffset);
				Assert.Equal("5.5=first|20=second|60=last|70.5=last", Lines(lyrics));

				string file = Path.Combine(App.Home, "round.lrc");
				// Writing to a file and parsing it again must keep the headers and all four
				// entries.
				lyrics.WriteToLrcFile(file);
				Lyrics3v2 loaded = new Lyrics3v2();
				app.UI(() => loaded.ParseFromText(File.ReadAllText(file), true));
				Assert.Equal("Harbour Lights", loaded.headerTitle);
				Assert.Equal(1.5, loaded.headerOffset);
				Assert.Equal("5.5=first|20=second|60=last|70.5=last", Lines(loaded));
			}
		}

		[Fact]
		public void LrcTextWithoutHeadersKeepsItsLeadingTextAtTimeZero()
		{
			Lyrics3v2 lyrics = new Lyrics3v2();
			// Text before the first stamp gets time 0.
			lyrics.ParseFromText("Intro words\n[0:03.0] sung", true);
			Assert.Equal("0=Intro words|3=sung", Lines(lyrics));
			Assert.True(lyrics.HasTimeStamps());

			// Plain text with no stamps reports HasTimeStamps false, and ToString gives the text
			// back as it was.
			lyrics.ParseFromText("only plain words", false);
			Assert.False(lyrics.HasTimeStamps());
			Assert.Equal("only plain words", lyrics.ToString());
		}

		[Fact]
		public void LrcTimesKeepTheirDecimalPointWhereTheCultureWritesAComma()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// de-DE writes 5.5 as 5,5, so parsing and formatting must not follow the thread's
			// culture.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Lyrics3v2 lyrics = new Lyrics3v2();
				lyrics.ParseFromText("[0:05.5] first\n[1:10.5] last", false);
				Assert.Equal(new[] { 5.5, 70.5 }, lyrics.Data.Select(l => l.time));
				Assert.Equal("[0:05.5] first\n[1:10.5] last", lyrics.ToString());
				// 70.5 seconds gives 1:10.5, with minutes not padded to two digits.
				Assert.Equal("1:10.5", Lyrics3v2.TimeToString(70.5));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void KasRoundTripTimesTheLinesThatStartWithTheSameCharacters()
		{
			Lyrics3v2 timed = new Lyrics3v2();
			timed.ParseFromText("[0:04.0] (Oh) boats come home\n[0:13.2] Lanterns swing\n[2:00.0] 3 lights", false);
			// The length 200.9 appears as 200 in the result, followed by the author. KasToString
			// shows "(Oh)" reduced to "Oh".
			string kas = timed.CreateKAS(200.9, "fan");
			Assert.Equal("@TOhABLaIX3l;200;fan", kas);
			Assert.Equal("[00:04.0] Oh" + Environment.NewLine + "[00:13.2] La" + Environment.NewLine + "[02:00.0] 3l" + Environment.NewLine, timed.KasToString(kas));

			Lyrics3v2 lyrics = new Lyrics3v2();
			// Each timing goes to a text line that starts with its characters. "Title line" gets
			// time 0, and the empty line yields no entry.
			lyrics.CreateFromTextAndKas(new[] { "Title line", "(Oh) boats come home", "Lanterns swing", "", "3 lights" }, kas);
			Assert.Equal("fan", lyrics.headerLrcAuthor);
			Assert.Equal("0=Title line|4=(Oh) boats come home|13.2=Lanterns swing|120=3 lights", Lines(lyrics));
		}

		[Fact]
		public void TitlesAreCleanedForSearchAndFileNames()
		{
			App.Clean();
			using (App app = new App())
			{
				// GetCleanedTitle is private, so it is called by reflection on the UI thread. With
				// true, parenthesized parts are kept; with false, they are dropped, and square and
				// curly bracket parts go in both cases.
				MethodInfo clean = typeof(Form1).GetMethod("GetCleanedTitle", BindingFlags.Instance | BindingFlags.NonPublic);
				Func<string, bool, string> cleaned = (title, keep) => app.UI(() => (string)clean.Invoke(app.Form, new object[] { title, keep }));
				Assert.Equal("Paper Lanterns - Harbour Lights  (Remix)", cleaned("Paper_Lanterns_-_Harbour%20Lights [Live] (Remix)", true));
				Assert.Equal("Paper Lanterns - Harbour Lights", cleaned("Paper Lanterns - Harbour Lights (Remix) {x}", false));
				// A dash with no spaces becomes " - ".
				Assert.Equal("Paper Lanterns - Harbour Lights", cleaned("Paper Lanterns-Harbour Lights", true));
				// A slash turns into a space, and everything from "<" on is cut.
				Assert.Equal("AC DC - Song", cleaned("AC/DC - Song <2001", true));
				Assert.Equal("", cleaned("-", true));
			}
		}

		[Fact]
		public void FilterCutsBetweenStartAndStopAndKeepsOnlyLineBreaksOfTheTags()
		{
			string page = "<html><b>menu</b><div id=\"l\">\n  First <i>line</i><br/>\nSecond line<BR>Third</div><p>footer</p></html>";
			SimpleFilterEntry filter = new SimpleFilterEntry();
			filter.startString = "<div id=\"l\">";
			filter.stopString = "</div>";
			// Tags are removed. Line breaks remain only where br tags stood, in either case, and
			// the surrounding whitespace is trimmed.
			Assert.Equal("Firstline" + Environment.NewLine + "Second line" + Environment.NewLine + "Third", Form1.FilterWebpage(page, filter));

			// When the start string is not found, the cut begins at the page start; when the stop
			// string is not found, it runs to the end.
			filter.startString = "<missing>";
			Assert.StartsWith("menu", Form1.FilterWebpage(page, filter));
			filter.startString = "<p>";
			filter.stopString = "<missing>";
			Assert.Equal("footer", Form1.FilterWebpage(page, filter));
		}

		[Fact]
		public void LyricsViewShowsTheLastLineStartedBeforeTheSongsTime()
		{
			// With no lyrics, or before the first stamp, the current line is empty; a time equal
			// to a stamp already selects that line.
			LyricsViewControl view = new LyricsViewControl();
			Assert.Equal("", view.GetCurrentLine());
			Lyrics3v2 lyrics = new Lyrics3v2();
			lyrics.ParseFromText("[0:05.0] one\n[0:10.0] two", false);
			view.lyricsData = lyrics;
			view.SetTime(4.9);
			Assert.Equal("", view.GetCurrentLine());
			view.SetTime(10);
			Assert.Equal("two", view.GetCurrentLine());
			view.SetTime(7);
			Assert.Equal("one", view.GetCurrentLine().Trim());
		}
	}
}
