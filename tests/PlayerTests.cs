/*
 * Checks how the program follows media players: Winamp, Windows Media Player, YouTube in Internet
 * Explorer, and MilkDrop reached through Winamp. It also checks WinampControl's title, status and
 * time mapping on its own. App.Play sets the player, artist, title, state and position in seconds
 * that the program then reads, and the App is polled for title, status, time and lyrics. The
 * MilkDrop test points the process's standard output at a file through the libc calls declared
 * here and puts it back in finally, so the lines sent to MilkDrop can be read.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace HyperLyrics.Tests
{
	public class PlayerTests
	{
		/// <summary>
		/// Two timed lines, at 5 s and 15 s, so the current line depends on which side of 15 s the
		/// position is.
		/// </summary>
		const string Lrc = "[0:05.0] Boats come home\r\n[0:15.0] Lanterns swing\r\n";

		[Fact]
		public void WinampSongIsFollowedWithStoredLyricsTimeAndView()
		{
			App.Clean();
			File.WriteAllText(App.Lyrics("Paper Lanterns - Harbour Lights.lrc"), Lrc, Encoding.Unicode);
			File.WriteAllText(App.Lyrics("Mira Vale - Glass Garden.txt"), "Under the roof", Encoding.Unicode);
			App.Play("winamp", "Paper Lanterns", "Harbour Lights", "playing", 10);
			using (App app = new App())
			{
				app.Wait(() => app.Text("LyricsTitleText") == "Paper Lanterns - Harbour Lights");
				Assert.Equal("Winamp found", app.Status);
				Assert.Contains("Lanterns swing", app.LyricsText);
				// Started at 10 s, the position is between the two stamps, so the current line is
				// the one from 5 s.
				app.Wait(() => app.TimeText.StartsWith("00:1"));
				Assert.Equal("Boats come home", app.UI(() => app.Get<LyricsViewControl>("lyricsViewControl1").GetCurrentLine()).Trim());

				// Switching songs makes the program load the other stored file, here a plain .txt.
				App.Play("winamp", "Mira Vale", "Glass Garden", "playing", 0);
				app.Wait(() => app.Text("LyricsTitleText") == "Mira Vale - Glass Garden");
				app.Wait(() => app.LyricsText == "Under the roof");
			}
		}

		[DllImport("libc")]
		static extern int dup(int fd);

		[DllImport("libc")]
		static extern int dup2(int fd, int fd2);

		[DllImport("libc")]
		static extern int open(string path, int flags, int mode);

		[DllImport("libc")]
		static extern int close(int fd);

		[Fact]
		public void MilkDropStartsThroughWinampReceivesEachNewLineAndStops()
		{
			App.Clean();
			File.WriteAllText(App.Lyrics("Paper Lanterns - Harbour Lights.lrc"), Lrc, Encoding.Unicode);
			App.Play("winamp", "Paper Lanterns", "Harbour Lights", "playing", 3);
			string output = Path.Combine(App.Home, "stdout.txt");
			// dup saves a copy of descriptor 1 so standard output can be restored; dup2 then
			// points descriptor 1 at the file.
			int stdout = dup(1);
			int file = open(output, 0x41 | 0x200, 420); // O_WRONLY | O_CREAT | O_TRUNC, 0644
			dup2(file, 1);
			try
			{
				using (App app = new App())
				{
					app.Wait(() => app.LyricsText.Contains("Lanterns swing"));
					Assert.True(app.UI(() => app.Get<Button>("btnMilkDrop").Enabled));
					app.Click("btnMilkDrop");
					// The first click starts MilkDrop so its window handle is found; the second
					// click stops it and the handle is zero again.
					Assert.NotEqual(IntPtr.Zero, MilkDropController.GetMilkDropHwnd());
					app.Wait(() => File.ReadAllText(output).Contains("MilkDrop: Boats come home"));
					// Moving the position to 16 s passes the 15 s stamp, so the next line is sent.
					App.Play("winamp", "Paper Lanterns", "Harbour Lights", "playing", 16);
					app.Wait(() => File.ReadAllText(output).Contains("MilkDrop: Lanterns swing"));
					app.Click("btnMilkDrop");
					Assert.Equal(IntPtr.Zero, MilkDropController.GetMilkDropHwnd());
				}
			}
			finally
			{
				// Standard output is put back before the file descriptor and the saved copy are
				// closed.
				dup2(stdout, 1);
				close(file);
				close(stdout);
			}
		}

		[Fact]
		public void WindowsMediaPlayerIsFollowedAndDetachedOnClose()
		{
			App.Clean();
			App.Play("wmp", "Paper Lanterns", "Harbour Lights", "playing", 20);
			File.WriteAllText(App.Lyrics("Paper Lanterns - Harbour Lights.lrc"), Lrc, Encoding.Unicode);
			// The player process is killed in finally, even when an assertion fails.
			Process wmp = Process.Start(new ProcessStartInfo("WMPLAYER") { UseShellExecute = false });
			try
			{
				object player;
				using (App app = new App())
				{
					app.Wait(() => app.Text("LyricsTitleText") == "Paper Lanterns - Harbour Lights");
					Assert.Equal("WMP found", app.Status);
					app.Wait(() => app.TimeText.StartsWith("00:2"));
					Assert.Contains("Lanterns swing", app.LyricsText);
					// The player object is kept past the App's disposal. This lets the test check
					// that closing cleared wmpRemoteInstance while Play and Stop still return
					// true.
					player = app.Field("myPlayControl");
				}
				Assert.Null(player.GetType().GetField("wmpRemoteInstance", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player));
				Assert.True(((PlayerControl)player).Play());
				Assert.True(((PlayerControl)player).Stop());
			}
			finally
			{
				wmp.Kill();
			}
		}

		[Fact]
		public void YouTubeInInternetExplorerIsFollowedWithTheProgramsOwnClock()
		{
			App.Clean();
			// Position 0 is given, so the shown time can only reach 00:01 if the program advances
			// it with its own clock.
			App.Play("youtube", "Paper Lanterns", "Harbour Lights", "playing", 0);
			File.WriteAllText(App.Lyrics("Paper Lanterns - Harbour Lights.lrc"), Lrc, Encoding.Unicode);
			using (App app = new App())
			{
				app.Wait(() => app.Text("LyricsTitleText") == "Paper Lanterns - Harbour Lights");
				Assert.Equal("YouTube (IE) found", app.Status);
				app.Wait(() => app.TimeText.CompareTo("00:01") >= 0);
				// MilkDrop stays disabled while YouTube is the player.
				Assert.False(app.UI(() => app.Get<Button>("btnMilkDrop").Enabled));
			}
		}

		[Fact]
		public void WinampStreamLosesItsStreamNameOnlyWhenWinampIniSaysSo()
		{
			App.Clean();
			// With an http file name and no winamp.ini, the title comes back unchanged.
			App.Play("winamp", "", "Chill Radio (stream (8000)) - Blue Hour", "playing", 0, "http://stream.example:8000");
			WinampControl winamp = new WinampControl();
			Assert.Equal("Chill Radio (stream (8000)) - Blue Hour", winamp.GetTitle());

			Directory.CreateDirectory(Path.Combine(App.Home, "Winamp"));
			// Once winamp.ini sets sctitle_format=1 under [Nullsoft MPEG Decoder], the
			// parenthesized stream part is cut out, leaving two spaces.
			File.WriteAllText(Path.Combine(App.Home, "Winamp", "winamp.ini"), "[Winamp]\nx=1\n[Nullsoft MPEG Decoder]\nsctitle_format=1\n");
			Assert.Equal("Chill Radio  - Blue Hour", winamp.GetTitle());

			// A local file path keeps the full title even with that setting.
			App.Play("winamp", "", "Chill Radio (stream (8000)) - Blue Hour", "playing", 0, @"C:\Music\radio.mp3");
			Assert.Equal("Chill Radio (stream (8000)) - Blue Hour", winamp.GetTitle());
		}

		[Fact]
		public void WinampStatusTimeAndLengthAreMapped()
		{
			App.Clean();
			WinampControl winamp = new WinampControl();
			// Before any Play call, no running Winamp is reported.
			Assert.False(winamp.IsPlayerRunning());
			App.Play("winamp", "Mira Valé", "Glass Garden", "paused", 42.5);
			// The stand-in hands on the file's UTF-8 bytes, which the program reads in its ANSI code page.
			Assert.Equal(Encoding.Default.GetString(Encoding.UTF8.GetBytes("Mira Valé - Glass Garden")), winamp.GetTitle());
			Assert.Equal(PlayerControl.PAUSED, winamp.GetPlayStatus());
			Assert.Equal(42.5, winamp.GetPlayTime());
			Assert.Equal(200, winamp.GetSongLength());
			winamp.Play();
			Assert.Equal(PlayerControl.PLAYING, winamp.GetPlayStatus());
			winamp.Stop();
			Assert.Equal(PlayerControl.STOPPED, winamp.GetPlayStatus());
			// After Stop, the position reads 0.
			Assert.Equal(0, winamp.GetPlayTime());
		}
	}
}
