using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HyperLyrics.Tests
{
	/// <summary>
	/// HyperLyrics started as Program.Main starts it, on a thread of its own, with a clean data
	/// folder and a now-playing file that the test writes.
	/// </summary>
	sealed class App : IDisposable
	{
		public static readonly string Home = Path.Combine(Path.GetTempPath(), "hyperlyrics-tests");
		public static readonly string DataFolder = Path.Combine(Home, "HyperLyrics");
		public static readonly string LyricsFolder = Path.Combine(DataFolder, "Lyrics Unicode");
		public static readonly string NowPlayingFile = Path.Combine(Home, "now-playing.txt");

		Thread uiThread;
		public Form1 Form;

		/// <summary>
		/// Points the program at the test's folders; Clean() empties them.
		/// </summary>
		public static void Clean()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Home);
			Environment.SetEnvironmentVariable("NOW_PLAYING", NowPlayingFile);
			if (Directory.Exists(Home))
				Directory.Delete(Home, true);
			Directory.CreateDirectory(LyricsFolder);
			Play("none", "", "", "stopped", 0);
		}

		public static void Play(string player, string artist, string title, string state, double position, string file = "")
		{
			File.WriteAllText(NowPlayingFile, "player=" + player + "\nartist=" + artist + "\ntitle=" + title +
				"\nfile=" + file + "\nstate=" + state + "\nposition=" + position + "\nlength=200\n");
		}

		public static string Lyrics(string name)
		{
			return Path.Combine(LyricsFolder, name);
		}

		/// <summary>
		/// Starts the program; with waitForWindow false the caller deals with what the constructor shows.
		/// </summary>
		public App(bool waitForWindow = true)
		{
			Program.myForm1 = null;
			uiThread = new Thread(delegate ()
			{
				typeof(Form1).Assembly.GetType("HyperLyrics.Program")
					.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			});
			uiThread.SetApartmentState(ApartmentState.STA);
			uiThread.Start();
			if (waitForWindow)
				WaitForWindow();
		}

		public void WaitForWindow()
		{
			Wait(() => Program.myForm1 != null && Program.myForm1.IsHandleCreated && Program.myForm1.Visible, false);
			Form = Program.myForm1;
		}

		/// <summary>
		/// Polls cond, on the program's thread when onUI, until it holds or 15 seconds pass.
		/// </summary>
		public void Wait(Func<bool> cond, bool onUI = true)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!(onUI ? UI(cond) : cond()))
			{
				Assert.True(watch.Elapsed.TotalSeconds < 15, "timed out waiting");
				Thread.Sleep(50);
			}
		}

		public T UI<T>(Func<T> code)
		{
			return (T)Run(Form, code);
		}

		public void UI(Action code)
		{
			Run(Form, code);
		}

		/// <summary>
		/// Runs code on the thread of the control, failing rather than hanging after 15 seconds.
		/// </summary>
		static object Run(Control control, Delegate code)
		{
			if (!control.InvokeRequired)
				return code.DynamicInvoke();
			IAsyncResult result = control.BeginInvoke(code);
			Assert.True(result.AsyncWaitHandle.WaitOne(15000), "the program's thread did not answer");
			return control.EndInvoke(result);
		}

		public T Get<T>(string name) where T : Control
		{
			return UI(() => (T)Form.Controls.Find(name, true).Single());
		}

		public string Text(string name)
		{
			return UI(() => Form.Controls.Find(name, true).Single().Text);
		}

		public object Field(string name)
		{
			return UI(() => typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form));
		}

		public string Status
		{
			get { return UI(() => ((ToolStripItem)Field("toolStripInfoText")).Text); }
		}

		public string TimeText
		{
			get { return UI(() => ((ToolStripItem)Field("toolStripStatusLabel1")).Text); }
		}

		public string LyricsText
		{
			get { return Text("lyricsTextBox"); }
		}

		public void SetLyricsText(string text)
		{
			UI(() => Form.Controls.Find("lyricsTextBox", true).Single().Text = text);
		}

		public void Click(string name)
		{
			UI(() => ((Button)Form.Controls.Find(name, true).Single()).PerformClick());
		}

		/// <summary>
		/// Clicks a menu item found by its name; it runs after this returns, so a dialog that it
		/// opens can be answered with Dialog().
		/// </summary>
		public void Menu(string name)
		{
			Form.BeginInvoke((Action)delegate { ((ToolStripMenuItem)Field(name)).PerformClick(); });
		}

		/// <summary>
		/// Starts code on the program's thread without waiting for it.
		/// </summary>
		public void Later(Action code)
		{
			Form.BeginInvoke(code);
		}

		public void TypeTitle(string title)
		{
			UI(() => Form.Controls.Find("LyricsTitleText", true).Single().Text = title);
			KeyPress("LyricsTitleText", '\r');
		}

		public void KeyPress(string name, char key)
		{
			Later(delegate
			{
				Control box = Form.Controls.Find(name, true).Single();
				typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(box, new object[] { new KeyPressEventArgs(key) });
			});
		}

		/// <summary>
		/// Waits for a dialog other than the main window to be loaded (Mono makes it visible, and
		/// runs queued calls, before its Load event), hands it to answer on its own thread,
		/// waits for it to close and returns its text (a message box's message).
		/// </summary>
		public static string Dialog(Action<Form> answer = null)
		{
			Form dialog = null;
			Stopwatch watch = Stopwatch.StartNew();
			while (dialog == null)
			{
				Assert.True(watch.Elapsed.TotalSeconds < 15, "no dialog appeared");
				Thread.Sleep(50);
				dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(
					f => !(f is Form1) && !(f is DebugText) && f.IsHandleCreated && f.Visible &&
						(bool)typeof(Form).GetProperty("IsLoaded", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
			}
			string shown = (string)Run(dialog, (Func<string>)delegate
			{
				FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				string text = message != null ? (string)message.GetValue(dialog) : dialog.Text;
				if (answer != null)
					answer(dialog);
				else
					dialog.Close();
				return text;
			});
			while (dialog.Visible && !dialog.IsDisposed)
			{
				Assert.True(watch.Elapsed.TotalSeconds < 15, "the dialog stayed open");
				Thread.Sleep(50);
			}
			return shown;
		}

		/// <summary>
		/// Answers a message box with the button of that text.
		/// </summary>
		public static Action<Form> Press(string button)
		{
			return dialog => dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
		}

		public void Dispose()
		{
			if (Form != null && !Form.IsDisposed && uiThread.IsAlive)
				Form.BeginInvoke((Action)Form.Close);
			uiThread.Join(10000);
		}
	}
}
