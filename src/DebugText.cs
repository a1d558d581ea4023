using System.Drawing;
using System.Windows.Forms;

namespace HyperLyrics
{
	/// <summary>
	/// Help > Debug-Output: the log that Form1 writes to. Closing only hides it, so it can be shown
	/// again.
	/// </summary>
	public class DebugText : Form
	{
		public TextBox textBox1 = new TextBox();

		public DebugText()
		{
			textBox1.Name = "textBox1";
			textBox1.Multiline = true;
			textBox1.ReadOnly = true;
			textBox1.ScrollBars = ScrollBars.Both;
			textBox1.Dock = DockStyle.Fill;
			Controls.Add(textBox1);
			Text = "Debug-Output";
			ClientSize = new Size(500, 300);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}
	}
}
