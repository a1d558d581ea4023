// Stand-in for Windows Media Player, which these machines lack: just the members of WMPLib and
// WMPRemote that HyperLyrics uses. The player "plays" what the file named by the environment
// variable NOW_PLAYING says while it holds player=wmp (key=value lines: player, artist, title,
// file, state, position, length; the position advances with the clock while playing).
using System;
using System.Collections.Generic;
using System.Globalization;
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
	/// The song of the now-playing file, read again on every call; null unless it says player=wmp.
	/// </summary>
	class NowPlaying : IWMPMedia
	{
		Dictionary<string, string> values = new Dictionary<string, string>();
		DateTime written;

		public static NowPlaying Read()
		{
			string path = Environment.GetEnvironmentVariable("NOW_PLAYING");
			if (String.IsNullOrEmpty(path) || !File.Exists(path))
				return null;
			NowPlaying song = new NowPlaying();
			song.written = File.GetLastWriteTimeUtc(path);
			foreach (string line in File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
					song.values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			return song.getItemInfo("player") == "wmp" ? song : null;
		}

		double Number(string name)
		{
			double number;
			double.TryParse(getItemInfo(name), NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			return number;
		}

		/// <summary>
		/// The position of the file, advanced by the time since it was written while playing.
		/// </summary>
		public double Position
		{
			get
			{
				double position = Number("position");
				if (getItemInfo("state") == "playing")
					position += (DateTime.UtcNow - written).TotalSeconds;
				return Number("length") > 0 ? Math.Min(position, Number("length")) : position;
			}
		}

		public string sourceURL
		{
			get { return getItemInfo("file"); }
		}

		public string getItemInfo(string name)
		{
			string value;
			return values.TryGetValue(name, out value) ? value : "";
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
				NowPlaying song = NowPlaying.Read();
				return song != null ? song.Position : 0;
			}
		}

		public IWMPMedia currentItem
		{
			get { return NowPlaying.Read(); }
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
			get { return NowPlaying.Read(); }
		}

		public WMPPlayState playState
		{
			get
			{
				NowPlaying song = NowPlaying.Read();
				if (song == null)
					return WMPPlayState.wmppsUndefined;
				switch (song.getItemInfo("state"))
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
