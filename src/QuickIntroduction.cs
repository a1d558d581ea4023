using System.Drawing;
using System.Windows.Forms;

namespace HyperLyrics
{
	public class QuickIntroduction : Form
	{
		public QuickIntroduction()
		{
			Label labelIntro = new Label();
			labelIntro.Name = "labelIntro";
			// Blank lines separate the paragraphs. The Space stamping and the one-second save
			// described here are checked in LyricsTests.
			labelIntro.Text = string.Join(System.Environment.NewLine + System.Environment.NewLine, new string[] {
				"Start Winamp, Windows Media Player or a YouTube video in Internet Explorer: HyperLyrics follows the song that plays and shows its lyrics.",
				"Lyrics that are not stored yet are searched on the web. 'Next Result' shows the next page found; 'Filter Editor' teaches HyperLyrics where the lyrics stand on a site.",
				"Timed lyrics scroll with the song. To time them yourself, click 'REC-Mode', play the song and press Space when a line begins.",
				"Edits in the text are saved a second later." });
			labelIntro.Dock = DockStyle.Fill;
			// The label fills the form, so the padding keeps the wrapped text off the border.
			labelIntro.Padding = new Padding(8);
			Controls.Add(labelIntro);
			DialogLayout.AddOk(this);
			Text = "Quick Introduction";
			ClientSize = new Size(420, 260);
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
