// Stand-in for Windows Media Player, which these machines lack: just the members of WMPLib and
// WMPRemote that HyperLyrics uses. The player "plays" what the file named by the environment
// variable NOW_PLAYING says while it holds player=wmp (key=value lines: player, artist, title,
// file, state, position, length; the position advances with the clock while playing).
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace WMPLib
{
	public enum WMPPlayState
	{
		wmppsUndefined = 0,
		wmppsStopped = 1,
		wmppsPaused = 2,
		wmppsPlaying = 3
	}

	public delegate void _WMPOCXEvents_SwitchedToControlEventHandler();

	public interface IWMPMedia
	{
		string sourceURL { get; }
		string getItemInfo(string name);
	}

	/// <summary>
	/// The song of the now-playing file, read again on every call.
	/// </summary>
	class NowPlaying : IWMPMedia
	{
		public static Dictionary<string, string> Read()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			string path = Environment.GetEnvironmentVariable("NOW_PLAYING");
			if (String.IsNullOrEmpty(path) || !File.Exists(path))
				return values;
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			if (Get(values, "player") == "wmp")
				values["mtime"] = File.GetLastWriteTimeUtc(path).ToString("o");
			return values;
		}

		public static string Get(Dictionary<string, string> values, string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : "";
		}

		public static bool IsWmp(Dictionary<string, string> values)
		{
			return values.ContainsKey("mtime");
		}

		public static double Position(Dictionary<string, string> values)
		{
			double position, length;
			double.TryParse(Get(values, "position"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out position);
			if (Get(values, "state") == "playing")
				position += (DateTime.UtcNow - DateTime.Parse(values["mtime"], null, System.Globalization.DateTimeStyles.RoundtripKind)).TotalSeconds;
			if (double.TryParse(Get(values, "length"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out length) && length > 0)
				position = Math.Min(position, length);
			return position;
		}

		public string sourceURL
		{
			get { return Get(Read(), "file"); }
		}

		public string getItemInfo(string name)
		{
			return Get(Read(), name);
		}
	}

	public class WMPControls
	{
		public void play()
		{
		}

		public void stop()
		{
		}

		public double currentPosition
		{
			get
			{
				Dictionary<string, string> values = NowPlaying.Read();
				return NowPlaying.IsWmp(values) ? NowPlaying.Position(values) : 0;
			}
		}

		public IWMPMedia currentItem
		{
			get { return new NowPlaying(); }
		}
	}

	public class WindowsMediaPlayer
	{
		WMPControls myControls = new WMPControls();

#pragma warning disable 67 // raised only by the real player, when the user leaves remote mode
		public event _WMPOCXEvents_SwitchedToControlEventHandler SwitchedToControl;
#pragma warning restore 67

		public WMPControls controls
		{
			get { return myControls; }
		}

		public IWMPMedia currentMedia
		{
			get { return NowPlaying.IsWmp(NowPlaying.Read()) ? new NowPlaying() : null; }
		}

		public WMPPlayState playState
		{
			get
			{
				Dictionary<string, string> values = NowPlaying.Read();
				if (!NowPlaying.IsWmp(values))
					return WMPPlayState.wmppsUndefined;
				switch (NowPlaying.Get(values, "state"))
				{
					case "playing": return WMPPlayState.wmppsPlaying;
					case "paused": return WMPPlayState.wmppsPaused;
					default: return WMPPlayState.wmppsStopped;
				}
			}
		}

		public void close()
		{
		}
	}
}

namespace WMPRemote
{
	/// <summary>
	/// The control that hosts the remoted player on a form.
	/// </summary>
	public class RemotedWindowsMediaPlayer : Control
	{
		WMPLib.WindowsMediaPlayer myPlayer = new WMPLib.WindowsMediaPlayer();

		public WMPLib.WindowsMediaPlayer Player
		{
			get { return myPlayer; }
		}
	}
}
