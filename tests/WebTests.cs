/*
 * Tests the web side: searching and stepping through results, site filters, the karaoke server,
 * the filter editor, uploading KAS timing and the update check. Results are read from the lyrics
 * text, the status line, the urlList field and the lyrics folder. All of them are polled with
 * Wait, since downloads finish in the background.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HyperLyrics.Tests
{
	public class WebTests
	{
		const string HarbourLights = "Paper Lanterns - Harbour Lights";

		/// <summary>
		/// Replaces filters.xml with a body-to-body filter under an empty Hostname, plus one filter
		/// for the given host. Its start and stop strings go through SecurityElement.Escape so
		/// quotes and angle brackets stay valid XML.
		/// </summary>
		static void WriteFilter(string host, string start, string stop)
		{
			File.WriteAllText(Path.Combine(App.DataFolder, "filters.xml"),
				"<NewDataSet><Filter><Hostname></Hostname><StartString>&lt;body</StartString><StopString>&lt;/body&gt;</StopString></Filter>" +
				"<Filter><Hostname>" + host + "</Hostname><StartString>" + System.Security.SecurityElement.Escape(start) +
				"</StartString><StopString>" + System.Security.SecurityElement.Escape(stop) + "</StopString></Filter></NewDataSet>");
		}

		[Fact]
		public void SearchShowsTheFirstPageAndNextResultWalksOn()
		{
			App.Clean();
			using (App app = new App())
			{
				app.TypeTitle(HarbourLights);
				// The first result page is shown, and urlList holds both result URLs in search
				// order.
				app.Wait(() => app.LyricsText.Contains("Songtext.example") && app.LyricsText.Contains("The boats come home"));
				Assert.Equal(new[] { "http://songtext.example/p/harbour-lights-paper-lanterns.html", "http://www.lyricsden.example/paper-lanterns/harbour-lights.html" },
					((ArrayList)app.Field("urlList")).Cast<string>().ToArray());

				// Next result becomes enabled only after the search, so the test waits before
				// clicking.
				app.Wait(() => app.Get<Button>("btnNextHit").Enabled);
				app.Click("btnNextHit");
				app.Wait(() => app.LyricsText.Contains("Lyrics Den") && app.LyricsText.Contains("The boats come home"));
			}
		}

		[Fact]
		public void SearchWithoutResultSaysSo()
		{
			App.Clean();
			using (App app = new App())
			{
				app.TypeTitle("Nobody - Unknown Song");
				app.Wait(() => app.LyricsText == "Search enginge didn't return any results.");
			}
		}

		[Fact]
		public void FilteredSitesComeFirstAndTheirLyricsAreStoredAndTimedFromTheKaraokeServer()
		{
			App.Clean();
			WriteFilter("www.lyricsden.example", "<div id=\"lyrics\">", "</div>");
			// A timing is uploaded under a title containing a slash. After the search, both file
			// names asserted below exist: one with the slash as a space, one cut at the slash.
			EvilLyricsWeb.UploadEKAS("Paper Lanterns", "Slow Train North/Reprise", "@|Sl", 200, null);
			using (App app = new App())
			{
				app.TypeTitle(HarbourLights);
				app.Wait(() => File.Exists(App.Lyrics(HarbourLights + ".lrc")));
				Assert.True(File.Exists(App.Lyrics("Paper Lanterns - Slow Train North Reprise.kas")));
				// The filtered host moves to the front of urlList, though the plain search lists
				// it second.
				Assert.Equal("http://www.lyricsden.example/paper-lanterns/harbour-lights.html", ((ArrayList)app.Field("urlList"))[0]);
				Assert.StartsWith("The boats come home", File.ReadAllText(App.Lyrics(HarbourLights + ".txt")));
				Assert.True(File.Exists(App.Lyrics("Paper Lanterns - Slow Train North.kas")));
				Assert.Equal("@|ThARLaAiIcB@AnB\\HoBsKe;200;harbourfan", File.ReadAllText(App.Lyrics(HarbourLights + ".kas")));
				app.Wait(() => app.LyricsText.StartsWith("[0:12.0] The boats come home"));
				Assert.Contains("[0:16.4] Lanterns swinging", app.LyricsText);
				Assert.Contains("[0:31.2] Hold on", app.LyricsText);

				app.TypeTitle("Mira Vale - Glass Garden");
				// For a song the karaoke server has no timing for, the text is still stored but no
				// .lrc is written.
				app.Wait(() => app.Status == "No karaoke information found on the web.");
				Assert.StartsWith("Under the roof", File.ReadAllText(App.Lyrics("Mira Vale - Glass Garden.txt")));
				Assert.False(File.Exists(App.Lyrics("Mira Vale - Glass Garden.lrc")));
			}
		}

		[Fact]
		public void FilterEditorMakesSavesUploadsAndAppliesAFilter()
		{
			App.Clean();
			using (App app = new App())
			{
				app.Later(() => app.Get<Button>("openFilterEditor").PerformClick());
				// Without a page just downloaded, the editor refuses to open.
				Assert.Equal("Filter Editor can only be used if the lyrics was just downloaded from the web.", App.Dialog());

				// Web community use and the debug window are switched on, so the filter upload
				// shows up in the debug log.
				app.UI(() => app.Form.curConfig.useWebCommunity = true);
				app.Menu("debugOutputToolStripMenuItem");
				app.TypeTitle(HarbourLights);
				app.Wait(() => app.LyricsText.Contains("Songtext.example"));
				app.Later(() => app.Get<Button>("openFilterEditor").PerformClick());
				string preview = null;
				App.Dialog(form =>
				{
					form.Controls.Find("textStart", true)[0].Text = "<!-- text start -->";
					form.Controls.Find("textStop", true)[0].Text = "<!-- text end -->";
					preview = form.Controls.Find("textPreview", true)[0].Text;
					((Button)form.Controls.Find("buttonOK", true)[0]).PerformClick();
				});
				Assert.StartsWith("The boats come home", preview);
				// Yes answers the follow-up question. Afterwards the filtered text is stored and
				// timed, and the filter is saved to filters.xml and uploaded.
				Assert.StartsWith("You just created or edited a filter.", App.Dialog(App.Press("Yes")));

				app.Wait(() => app.LyricsText.StartsWith("[0:12.0] The boats come home"));
				Assert.Contains("songtext.example", File.ReadAllText(Path.Combine(App.DataFolder, "filters.xml")));
				Assert.StartsWith("The boats come home", File.ReadAllText(App.Lyrics(HarbourLights + ".txt")));
				DebugText debug = (DebugText)app.Field("mDbg");
				app.Wait(() => debug.textBox1.Text.Contains("Uploading Filter:OK: filter saved for songtext.example"));
			}
		}

		[Fact]
		public void UploadKasSendsTheTimingWhichTheServerThenServes()
		{
			App.Clean();
			using (App app = new App())
			{
				app.TypeTitle("Mira Vale - Night Ferry");
				app.Wait(() => app.LyricsText == "Search enginge didn't return any results.");
				// The timed text must be registered, as the status shows, before the upload menu
				// entry is used.
				app.SetLyricsText("[0:01.0] Lights on the water\n[0:04.2] Ferry goes over");
				app.Wait(() => app.Status.StartsWith("Text changed"));
				app.Menu("uploadKASToEvilLyricsToolStripMenuItem");
				app.Wait(() => app.Status == "OK: karaoke saved for Mira Vale - Night Ferry");
			}
			// A clean second run stores only the plain text, so the timing seen afterwards comes
			// back from the server.
			App.Clean();
			File.WriteAllText(App.Lyrics("Mira Vale - Night Ferry.txt"), "Lights on the water\nFerry goes over");
			using (App app = new App())
			{
				app.TypeTitle("Mira Vale - Night Ferry");
				app.Wait(() => app.LyricsText.Contains("[0:04.2] Ferry goes over"));
			}
		}

		[Fact]
		public void CheckForUpdatesOpensANewerVersionOrSaysWhyNot()
		{
			App.Clean();
			// LATEST_VERSION names the file that the update check reads. With no file the check
			// reports an error, "1.00" counts as current, and "1.01" opens the homepage.
			string versionFile = Environment.GetEnvironmentVariable("LATEST_VERSION");
			string browserLog = Path.Combine(App.Home, "browser.txt");
			Environment.SetEnvironmentVariable("BROWSER_LOG", browserLog);
			File.Delete(versionFile);
			using (App app = new App())
			{
				app.Menu("checkForUpdatesToolStripMenuItem");
				Assert.Equal("Error during update check. Please do a manual update from the homepage.", App.Dialog());

				File.WriteAllText(versionFile, "1.00");
				app.Menu("checkForUpdatesToolStripMenuItem");
				Assert.Equal("You already have the newest version.", App.Dialog());

				File.WriteAllText(versionFile, "1.01");
				app.Menu("checkForUpdatesToolStripMenuItem");
				app.Wait(() => File.Exists(browserLog), false);
				Assert.Equal("Browser opens: http://www.hyperlyrics.example", File.ReadAllText(browserLog).Trim());
			}
			// The version file is removed again so later tests find none.
			File.Delete(versionFile);
		}
	}
}
