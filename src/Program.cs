using System;
using System.Windows.Forms;

namespace HyperLyrics
{
	static class Program
	{
		/// <summary>
		/// Kept static so other classes can reach the single main form.
		/// </summary>
		public static Form1 myForm1;
		
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
				Application.EnableVisualStyles();
				// Must run before any window is created, or WinForms throws.
				Application.SetCompatibleTextRenderingDefault(false);
				myForm1 = new Form1();
				Application.Run(myForm1);
		}
	}
}
