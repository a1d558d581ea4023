using System;
using System.Drawing;
using System.Windows.Forms;

namespace HyperLyrics
{
	/// <summary>
	/// File > Options: edits newConfig; OK returns DialogResult.OK with newConfig changed.
	/// </summary>
	public class ConfigForm : Form
	{
		/// <summary>
		/// Fill this before the dialog is shown: Load copies it into the controls once, and OK
		/// copies the controls back into it.
		/// </summary>
		public CurrentConfiguration newConfig = new CurrentConfiguration();

		TextBox textSearchPrefix = new TextBox();
		CheckBox checkWebCommunity = new CheckBox();
		TextBox textHlServer = new TextBox();
		TextBox textFontName = new TextBox();
		NumericUpDown numericFontSize = new NumericUpDown();
		ComboBox comboFontStyle = new ComboBox();

		public ConfigForm()
		{
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;

			textSearchPrefix.Name = "textSearchPrefix";
			checkWebCommunity.Name = "checkWebCommunity";
			checkWebCommunity.Text = "Share filters with the web community";
			checkWebCommunity.AutoSize = true;
			textHlServer.Name = "textHlServer";
			textFontName.Name = "textFontName";
			numericFontSize.Name = "numericFontSize";
			// One decimal place allows sizes such as 16.5. Load assigns Value directly, so a
			// stored size outside 6..72 makes NumericUpDown throw ArgumentOutOfRangeException.
			numericFontSize.DecimalPlaces = 1;
			numericFontSize.Minimum = 6;
			numericFontSize.Maximum = 72;
			comboFontStyle.Name = "comboFontStyle";
			comboFontStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			// Only the single named FontStyle values are listed, and no combinations. Each item is
			// a FontStyle, so SelectedItem is cast back to it on OK.
			comboFontStyle.DataSource = Enum.GetValues(typeof(FontStyle));

			AddRow(table, "Search prefix:", textSearchPrefix);
			AddRow(table, "", checkWebCommunity);
			AddRow(table, "HyperLyrics server:", textHlServer);
			AddRow(table, "Lyrics font:", textFontName);
			AddRow(table, "Font size:", numericFontSize);
			AddRow(table, "Font style:", comboFontStyle);
			Controls.Add(table);

			Button buttonOK = DialogLayout.AddOkCancel(this);
			// Values are copied into newConfig only here. Cancel leaves it as it was loaded.
			buttonOK.Click += new EventHandler(buttonOK_Click);
			AcceptButton = buttonOK;
			Text = "Options";
			ClientSize = new Size(420, 230);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			Load += new EventHandler(ConfigForm_Load);
		}

		static void AddRow(TableLayoutPanel table, string label, Control control)
		{
			control.Width = 260;
			DialogLayout.AddRow(table, label, control);
		}

		void ConfigForm_Load(object sender, EventArgs e)
		{
			textSearchPrefix.Text = newConfig.lyricsSearchPrefix;
			checkWebCommunity.Checked = newConfig.useWebCommunity;
			textHlServer.Text = newConfig.urlHlServer;
			textFontName.Text = newConfig.mainFontName;
			numericFontSize.Value = newConfig.mainFontSize;
			comboFontStyle.SelectedItem = newConfig.mainFontStyle;
		}

		void buttonOK_Click(object sender, EventArgs e)
		{
			newConfig.lyricsSearchPrefix = textSearchPrefix.Text;
			newConfig.useWebCommunity = checkWebCommunity.Checked;
			newConfig.urlHlServer = textHlServer.Text;
			newConfig.mainFontName = textFontName.Text;
			newConfig.mainFontSize = numericFontSize.Value;
			newConfig.mainFontStyle = (FontStyle)comboFontStyle.SelectedItem;
		}
	}
}
