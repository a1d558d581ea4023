using System;
using System.Text;

namespace HyperLyrics
{
	/// <summary>
	/// A YouTube video in Internet Explorer, known only by the caption of IE's main window. IE
	/// tells no play state, so the time is counted by the caller.
	/// </summary>
	public class IEYouTube : PlayerControl
	{
		const string ieWindowName = "IEFrame";
		const string youTubeMark = " - YouTube";

		static string GetCaption()
		{
			IntPtr ieHwnd = User32.FindWindow(ieWindowName, null);
			if (ieHwnd == IntPtr.Zero)
				return "";

			StringBuilder caption = new StringBuilder(512);
			User32.GetWindowText(ieHwnd, caption, caption.Capacity);
			return caption.ToString();
		}

		/// <summary>
		/// The caption before " - YouTube", or "" when IE shows no YouTube video.
		/// </summary>
		public override string GetTitle()
		{
			string caption = GetCaption();
			int markPos = caption.IndexOf(youTubeMark, StringComparison.InvariantCulture);
			if (markPos < 0)
				return "";
			return caption.Substring(0, markPos);
		}

		public override bool IsPlayerRunning()
		{
			return IsPlayerRunningStatic();
		}

		public static bool IsPlayerRunningStatic()
		{
			return GetCaption().Contains(youTubeMark);
		}

		public override bool Stop()
		{
			return false;
		}

		public override bool Play()
		{
			return false;
		}

		public override bool supportsPlayStatus
		{
			get
			{
				return false;
			}
		}

		public override int GetPlayStatus()
		{
			return NO_STATUS;
		}

		public override double GetPlayTime()
		{
			return 0;
		}

		public override void CleanUp()
		{
			// nothing to release
		}
	}
}
