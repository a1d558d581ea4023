using System.Drawing;
using System.Windows.Forms;

namespace HyperLyrics
{
	public class AboutForm : Form
	{
		public AboutForm()
		{
			Label labelAbout = new Label();
			labelAbout.Name = "labelAbout";
			// ProductVersion is read from the assembly attributes at run time, so this text
			// follows each build without edits.
			labelAbout.Text = "HyperLyrics" + System.Environment.NewLine + "Version " + Application.ProductVersion;
			labelAbout.Dock = DockStyle.Fill;
			labelAbout.TextAlign = ContentAlignment.MiddleCenter;
			Controls.Add(labelAbout);
			DialogLayout.AddOk(this);
			Text = "About HyperLyrics";
			ClientSize = new Size(260, 120);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
