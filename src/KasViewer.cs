using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace HyperLyrics
{
	/// <summary>
	/// Extras > KAS Viewer: lists the stored .kas files and shows the one chosen decoded.
	/// </summary>
	public class KasViewer : Form
	{
		ListBox listKasFiles = new ListBox();
		TextBox textKas = new TextBox();

		public KasViewer()
		{
			listKasFiles.Name = "listKasFiles";
			listKasFiles.Dock = DockStyle.Left;
			listKasFiles.Width = 220;
			listKasFiles.SelectedIndexChanged += new EventHandler(listKasFiles_SelectedIndexChanged);
			textKas.Name = "textKas";
			textKas.Multiline = true;
			textKas.ReadOnly = true;
			textKas.ScrollBars = ScrollBars.Vertical;
			textKas.Dock = DockStyle.Fill;
			Controls.Add(textKas);
			Controls.Add(listKasFiles);
			Text = "KAS Viewer";
			ClientSize = new Size(500, 400);

			string folder = Program.myForm1.PathLyricsStorage;
			// A missing storage folder leaves the list empty instead of throwing.
			if (Directory.Exists(folder))
			{
				// Names are listed without extension, and the selection handler appends .kas
				// again.
				foreach (string file in Directory.GetFiles(folder, "*.kas"))
					listKasFiles.Items.Add(Path.GetFileNameWithoutExtension(file));
			}
		}

		void listKasFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The path is joined by plain concatenation, so PathLyricsStorage must end with a
			// directory separator.
			string path = Program.myForm1.PathLyricsStorage + listKasFiles.SelectedItem + ".kas";
			textKas.Text = new Lyrics3v2().KasToString(File.ReadAllText(path));
		}
	}
}
