using System;
using System.Runtime.InteropServices;
using System.Text;

namespace HyperLyrics
{
	/// <summary>
	/// Talks to the window of the MilkDrop visualisation that Winamp runs.
	/// </summary>
	public class MilkDropController
	{
		const string milkDropWindowName = "MilkDrop 2";

		/// <summary>
		/// IntPtr.Zero when the visualisation window is not there.
		/// </summary>
		public static IntPtr GetMilkDropHwnd()
		{
			return User32.FindWindow(milkDropWindowName, null);
		}

		/// <summary>
		/// Sends one lyrics line to the visualisation as WM_COPYDATA; false without its window.
		/// </summary>
		public static bool SendString(string line)
		{
			IntPtr milkDropHwnd = GetMilkDropHwnd();
			if (milkDropHwnd == IntPtr.Zero)
				return false;

			byte[] lineBytes = Encoding.Default.GetBytes(line + "\0");
			IntPtr buffer = Marshal.AllocHGlobal(lineBytes.Length);
			try
			{
				Marshal.Copy(lineBytes, 0, buffer, lineBytes.Length);
				User32.COPYDATASTRUCT cds = new User32.COPYDATASTRUCT();
				cds.cbData = lineBytes.Length;
				cds.lpData = buffer;
				User32.SendMessage(milkDropHwnd, User32.WM_COPYDATA, 0, ref cds);
			}
			finally
			{
				Marshal.FreeHGlobal(buffer);
			}
			return true;
		}

		/// <summary>
		/// True when the window closed or was not open.
		/// </summary>
		public static bool CloseMilkDrop()
		{
			IntPtr milkDropHwnd = GetMilkDropHwnd();
			if (milkDropHwnd == IntPtr.Zero)
				return true;

			User32.SendMessage(milkDropHwnd, User32.WM_CLOSE, 0, 0);
			return GetMilkDropHwnd() == IntPtr.Zero;
		}
	}
}
