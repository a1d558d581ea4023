using System;
using System.Runtime.InteropServices;
using System.Text;

namespace HyperLyrics
{
	/// <summary>
	/// The window functions of user32 that the player controls use.
	/// </summary>
	public class User32
	{
		public const int WM_CLOSE = 0x0010;
		public const int WM_COPYDATA = 0x004A;

		/// <summary>
		/// The layout matches the native struct. cbData is the byte count at lpData, which must
		/// stay valid until SendMessage returns.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct COPYDATASTRUCT
		{
			public IntPtr dwData;
			public int cbData;
			public IntPtr lpData;
		}

		[DllImport("user32", SetLastError = true)]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		/// <summary>
		/// Blocks until the target window has handled the message.
		/// </summary>
		[DllImport("user32")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

		[DllImport("user32")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

		[DllImport("user32")]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

		[DllImport("user32")]
		public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
	}
}
