using System.Windows.Forms;

namespace HyperLyrics
{
	static class ControlExtensions
	{
		/// <summary>
		/// Runs code on the thread that owns the control, directly when already there.
		/// </summary>
		public static void UIThread(this Control control, MethodInvoker code)
		{
			if (control.InvokeRequired)
				control.Invoke(code);
			else
				code();
		}
	}
}
