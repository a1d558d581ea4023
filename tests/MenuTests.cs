/*
 * Exercises the main menu: the options dialog, a broken settings file, the KAS viewer, the help
 * entries and Exit. Each dialog is handled in an App.Dialog callback, which finds controls by name
 * anywhere in the form's tree, fills them in, and then confirms or closes the form. Results are
 * read back on the UI thread through app.UI, or from the program's public curConfig fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace HyperLyrics.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Single throws unless exactly one control with that name exists at any depth, so a
		/// renamed or duplicated control fails the test here.
		/// </summary>
		static Control Find(Form form, string name)
		{
			return form.Controls.Find(name, true).Single();
		}

		[Fact]
		public void OptionsApplyAtOnceAreSavedAndLoadAtTheNextStart()
		{
			App.Clean();
			using (App app = new App())
			{
				app.Menu("configToolStripMenuItem");
				App.Dialog(form =>
				{
					Find(form, "textSearchPrefix").Text = "songtext";
					Find(form, "textFontName").Text = "DejaVu Serif";
					((NumericUpDown)Find(form, "numericFontSize")).Value = 16.5m;
					((ComboBox)Find(form, "comboFontStyle")).SelectedItem = System.Drawing.FontStyle.Bold;
					((CheckBox)Find(form, "checkWebCommunity")).Checked = true;
					((Button)Find(form, "buttonOK")).PerformClick();
				});
				app.Wait(() => app.Get<TextBox>("lyricsTextBox").Font.Size == 16.5f);
				Assert.True(app.UI(() => app.Get<TextBox>("lyricsTextBox").Font.Bold));
				Assert.Equal(16.5f, app.UI(() => app.Get<LyricsViewControl>("lyricsViewControl1").LyricsFont.Size));
			}
			// A second App on the same data folder must start with the options the first one
			// saved.
			using (App app = new App())
			{
				Assert.Equal(16.5f, app.UI(() => app.Get<TextBox>("lyricsTextBox").Font.Size));
				Assert.Equal("songtext", app.Form.curConfig.lyricsSearchPrefix);
				Assert.True(app.Form.curConfig.useWebCommunity);
			}
		}

		[Fact]
		public void BrokenSettingsFileIsReportedAndDefaultsApply()
		{
			App.Clean();
			File.WriteAllText(Path.Combine(App.DataFolder, "config.xml"), "<CurrentConfiguration><mainFontSize>big");
			// Passing false leaves the wait for the main window to WaitForWindow, which runs only
			// after the error message has been read.
			using (App app = new App(false))
			{
				Assert.Equal("Configuration file not valid.", App.Dialog());
				app.WaitForWindow();
				// After the rejected file, the defaults apply: font size 12 and search prefix
				// "lyrics".
				Assert.Equal(12f, app.UI(() => app.Get<TextBox>("lyricsTextBox").Font.Size));
				Assert.Equal("lyrics", app.Form.curConfig.lyricsSearchPrefix);
			}
		}

		[Fact]
		public void KasViewerShowsStoredKasFilesDecoded()
		{
			App.Clean();
			File.WriteAllText(App.Lyrics("Paper Lanterns - Harbour Lights.kas"), "@|ThARLa;200;fan", Encoding.Unicode);
			using (App app = new App())
			{
				app.Menu("kASViewerToolStripMenuItem");
				string shown = null;
				App.Dialog(form =>
				{
					ListBox files = (ListBox)Find(form, "listKasFiles");
					// The viewer lists each .kas file by its name without the extension.
					Assert.Equal(new object[] { "Paper Lanterns - Harbour Lights" }, files.Items.Cast<object>().ToArray());
					files.SelectedIndex = 0;
					shown = Find(form, "textKas").Text;
					form.Close();
				});
				// The viewer writes minutes with two digits and ends every line with
				// Environment.NewLine.
				Assert.Equal("[00:12.0] Th" + Environment.NewLine + "[00:16.4] La" + Environment.NewLine, shown);
			}
		}

		[Fact]
		public void HelpMenuShowsIntroductionHomepageDebugOutputAndAbout()
		{
			App.Clean();
			string browserLog = Path.Combine(App.Home, "browser.txt");
			// BROWSER_LOG is set before the App starts, and the homepage check below reads the
			// file it names.
			Environment.SetEnvironmentVariable("BROWSER_LOG", browserLog);
			using (App app = new App())
			{
				app.Menu("quickIntroductionToolStripMenuItem");
				Assert.Equal("Quick Introduction", App.Dialog());

				app.Menu("aboutToolStripMenuItem");
				string about = null;
				App.Dialog(form => { about = Find(form, "labelAbout").Text; form.Close(); });
				Assert.EndsWith("Version 1.0.0", about);

				app.Menu("homepageToolStripMenuItem");
				app.Wait(() => File.Exists(browserLog), false);
				Assert.Equal("Browser opens: http://www.hyperlyrics.example", File.ReadAllText(browserLog).Trim());

				app.Menu("debugOutputToolStripMenuItem");
				DebugText debug = (DebugText)app.Field("mDbg");
				app.Wait(() => debug.Visible && debug.textBox1.Text.Contains("Debug Log"));
				app.UI(() => debug.Close());
				// Typing a title after the debug window was closed makes it visible again with new
				// log entries.
				app.TypeTitle("Nobody - Unknown Song");
				app.Wait(() => debug.Visible && debug.textBox1.Text.Contains("Entered NextHit_Click"));
			}
		}

		[Fact]
		public void ExitClosesTheProgram()
		{
			App.Clean();
			App app = new App();
			app.Menu("exitToolStripMenuItem");
			// Exit disposes the main form, so the test waits for that before disposing the App
			// itself.
			app.Wait(() => app.Form.IsDisposed, false);
			app.Dispose();
		}
	}
}
