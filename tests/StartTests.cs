/*
 * Checks a first start without a data folder, and the prompt the search button gives when no title
 * has been typed.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace HyperLyrics.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsMainWindowAndSaysNoPlayer()
		{
			App.Clean();
			// Deleting the data folder shows that startup creates the lyrics folder again.
			Directory.Delete(App.DataFolder, true);
			using (App app = new App())
			{
				Assert.True(Directory.Exists(App.LyricsFolder));
				Assert.Equal("HyperLyrics", app.UI(() => app.Form.Text));
				Assert.Equal(4, app.UI(() => app.Form.MainMenuStrip.Items.Count));
				Assert.True(app.UI(() => app.Get<LyricsViewControl>("lyricsViewControl1").Visible));
				app.Wait(() => app.Status == "No supported media player running.");
				Assert.False(app.UI(() => app.Get<Button>("btnMilkDrop").Enabled));
			}
		}

		[Fact]
		public void SearchWithoutTitleAsksForOne()
		{
			App.Clean();
			using (App app = new App())
			{
				app.Later(() => app.Get<Button>("searchForLyrics").PerformClick());
				Assert.Equal("Please enter artist - title in the textbox above.", App.Dialog());
			}
		}
	}
}
