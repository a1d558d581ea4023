using System;
using System.Drawing;
using System.Windows.Forms;

namespace HyperLyrics
{
	/// <summary>
	/// Edits the start and stop strings of a site's filter against a downloaded page and shows the
	/// lyrics that the filter cuts out of it.
	/// </summary>
	public class FilterEditorForm : Form
	{
		/// <summary>
		/// Must be set before Filter. The setter copies it into the source box, and every preview
		/// filters it.
		/// </summary>
		public string htmlSrc = "";

		SimpleFilterEntry filter;
		Label labelDomain = new Label();
		TextBox textSource = new TextBox();
		TextBox textStart = new TextBox();
		TextBox textStop = new TextBox();
		TextBox textPreview = new TextBox();

		public FilterEditorForm()
		{
			labelDomain.Dock = DockStyle.Top;
			textSource.Name = "textSource";
			textSource.Multiline = true;
			textSource.ReadOnly = true;
			textSource.ScrollBars = ScrollBars.Both;
			textStart.Name = "textStart";
			textStop.Name = "textStop";
			// Every change recomputes the preview through the Filter getter. Filter must therefore
			// be set before these boxes change, either by the setter itself or by typing.
			textStart.TextChanged += new EventHandler(filterText_Changed);
			textStop.TextChanged += new EventHandler(filterText_Changed);
			textPreview.Name = "textPreview";
			textPreview.Multiline = true;
			textPreview.ReadOnly = true;
			textPreview.ScrollBars = ScrollBars.Both;

			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			// The two multiline boxes share the spare height equally, and the two single-line rows
			// take only their own height.
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
			AddRow(table, "Page source:", textSource);
			AddRow(table, "Start string:", textStart);
			AddRow(table, "Stop string:", textStop);
			AddRow(table, "Preview:", textPreview);

			Controls.Add(table);
			// WinForms docks the last-added control first, so adding the label after the table
			// keeps it above the filled table.
			Controls.Add(labelDomain);
			DialogLayout.AddOkCancel(this);
			Text = "Filter Editor";
			ClientSize = new Size(600, 500);
			StartPosition = FormStartPosition.CenterParent;
		}

		static void AddRow(TableLayoutPanel table, string label, TextBox textBox)
		{
			textBox.Dock = DockStyle.Fill;
			DialogLayout.AddRow(table, label, textBox);
		}

		/// <summary>
		/// Reading this writes the box texts into the entry that was passed in. The preview reads
		/// it on every change, so that entry follows the edits before OK.
		/// </summary>
		public SimpleFilterEntry Filter
		{
			get
			{
				filter.startString = textStart.Text;
				filter.stopString = textStop.Text;
				return filter;
			}
			set
			{
				filter = value;
				labelDomain.Text = "Filter for " + filter.domainName;
				textSource.Text = htmlSrc;
				textStart.Text = filter.startString;
				textStop.Text = filter.stopString;
			}
		}

		void filterText_Changed(object sender, EventArgs e)
		{
			textPreview.Text = Form1.FilterWebpage(htmlSrc, Filter);
		}
	}
}
