/*
 * Drives the running program through its lyrics box to check which stored lyrics file is loaded
 * for a typed title, how edits are written back, how record mode stamps lines, and how timestamps
 * are cleared. Each test calls App.Clean, then puts Unicode files named "artist - title" with a
 * .txt, .lrc or .kas extension in the lyrics folder, then opens an App. The tests poll results
 * with Wait rather than asserting at once, because the program loads and saves them after a delay.
 */
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace HyperLyrics.Tests
{
	public class LyricsTests
	{
		/// <summary>
		/// Calls the protected Control.OnKeyDown by reflection on the UI thread, so record mode
		/// sees a key press on the lyrics box without real keyboard input.
		/// </summary>
		static void PressKey(App app, Keys key)
		{
			app.UI(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(app.Get<TextBox>("lyricsTextBox"), new object[] { new KeyEventArgs(key) }));
		}

		/// <summary>
		/// When both a .txt and an .lrc are stored, the .lrc wins and is shown without its [ti:]
		/// header. An untimed edit is written to the .txt, and a timed edit ends up at the end of
		/// the .lrc.
		/// </summary>
		[Fact]
		public void StoredLrcWinsOverTxtAndEditsAreSavedASecondLater()
		{
			App.Clean();
			File.WriteAllText(App.Lyrics("Nobody - Rec Song.txt"), "plain", Encoding.Unicode);
			File.WriteAllText(App.Lyrics("Nobody - Rec Song.lrc"), "[ti:Rec Song]\r\n[0:02.0] timed", Encoding.Unicode);
			using (App app = new App())
			{
				app.TypeTitle("Nobody - Rec Song");
				app.Wait(() => app.LyricsText == "[0:02.0] timed");

				app.SetLyricsText("edited words");
				app.Wait(() => File.Exists(App.Lyrics("Nobody - Rec Song.txt")) && File.ReadAllText(App.Lyrics("Nobody - Rec Song.txt")) == "edited words");

				app.SetLyricsText("[0:03.0] edited and timed");
				app.Wait(() => File.ReadAllText(App.Lyrics("Nobody - Rec Song.lrc")).EndsWith("[0:03.0] edited and timed"));
			}
		}

		[Fact]
		public void StoredTxtIsTimedByAStoredKasAndKeptAsLrc()
		{
			App.Clean();
			File.WriteAllText(App.Lyrics("Nobody - Kas Song.txt"), "Boats come home\nLanterns swing", Encoding.Unicode);
			File.WriteAllText(App.Lyrics("Nobody - Kas Song.kas"), "@|BoARLa;200;fan", Encoding.Unicode);
			using (App app = new App())
			{
				app.TypeTitle("Nobody - Kas Song");
				// The stored .kas timing is applied to the plain text, and the timed result is
				// also written out as an .lrc.
				app.Wait(() => app.LyricsText.StartsWith("[0:12.0] Boats come home"));
				Assert.Contains("[0:16.4] Lanterns swing", File.ReadAllText(App.Lyrics("Nobody - Kas Song.lrc")));
			}
		}

		[Fact]
		public void RecModeStampsLinesWithTheSongsTimeAndSavesOnLeaving()
		{
			App.Clean();
			File.WriteAllText(App.Lyrics("Nobody - Rec Song.txt"), "Line one\nLine two\n\nLine three", Encoding.Unicode);
			// The song starts 61 seconds in, so every stamp taken below falls between 1:00 and
			// 1:09, as the patterns expect.
			App.Play("winamp", "Nobody", "Rec Song", "playing", 61);
			using (App app = new App())
			{
				app.Wait(() => app.LyricsText.StartsWith("Line one") && app.TimeText.StartsWith("01:0"));
				// The click goes through Later because it opens a message box, which App.Dialog
				// then reads on this thread.
				app.Later(() => app.Get<Button>("button1").PerformClick());
				Assert.StartsWith("Now you are in record mode.", App.Dialog());
				app.Wait(() => app.Get<TextBox>("lyricsTextBox").ReadOnly);

				// Three presses stamp three lines. The empty third line stays empty and is passed
				// over, so the third press stamps Line three.
				PressKey(app, Keys.Space);
				PressKey(app, Keys.Space);
				PressKey(app, Keys.Space);
				string[] lines = app.UI(() => app.Get<TextBox>("lyricsTextBox").Lines);
				Assert.Matches(@"^\[1:0\d\.\d\] Line one$", lines[0]);
				Assert.Matches(@"^\[1:0\d\.\d\] Line two$", lines[1]);
				Assert.Equal("", lines[2]);
				Assert.Matches(@"^\[1:0\d\.\d\] Line three$", lines[3]);

				// A second click leaves record mode, makes the box editable again and writes the
				// .lrc.
				app.Click("button1");
				Assert.False(app.UI(() => app.Get<TextBox>("lyricsTextBox").ReadOnly));
				app.Wait(() => File.Exists(App.Lyrics("Nobody - Rec Song.lrc")));
				Assert.Contains("Line three", File.ReadAllText(App.Lyrics("Nobody - Rec Song.lrc")));
			}
		}

		[Fact]
		public void RecModeWithoutLyricsAsksForThem()
		{
			App.Clean();
			using (App app = new App())
			{
				app.Later(() => app.Get<Button>("button1").PerformClick());
				Assert.Equal("Please enter some lyrics first.", App.Dialog());
			}
		}

		[Fact]
		public void ClearTimestampsLeavesThePlainText()
		{
			App.Clean();
			File.WriteAllText(App.Lyrics("Nobody - Rec Song.lrc"), "[0:02.0] one\r\n[0:04.0] two\r\n", Encoding.Unicode);
			using (App app = new App())
			{
				app.TypeTitle("Nobody - Rec Song");
				app.Wait(() => app.LyricsText.StartsWith("[0:02.0] one"));
				app.Menu("clearTimestampsToolStripMenuItem");
				// App.Press("Yes") confirms the question. The plain result keeps the CRLF line
				// ends of the source file.
				Assert.Equal("Do you really want to delete the timestamps in the current lyrics?", App.Dialog(App.Press("Yes")));
				app.Wait(() => app.LyricsText == "one\r\ntwo\r\n");
			}
		}
	}
}
