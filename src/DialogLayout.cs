using System.Windows.Forms;

namespace HyperLyrics
{
	/// <summary>
	/// The layout that the settings dialogs share: labelled rows and OK, or OK and Cancel, at the bottom.
	/// </summary>
	static class DialogLayout
	{
		public static void AddRow(TableLayoutPanel table, string label, Control control)
		{
			Label caption = new Label();
			caption.Text = label;
			caption.AutoSize = true;
			table.Controls.Add(caption);
			table.Controls.Add(control);
		}

		/// <summary>
		/// Adds one OK button below what the form holds already.
		/// </summary>
		public static void AddOk(Form form)
		{
			Button buttonOK = new Button();
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Dock = DockStyle.Bottom;
			form.Controls.Add(buttonOK);
			form.AcceptButton = buttonOK;
		}

		/// <summary>
		/// Adds OK and Cancel below what the form holds already and returns OK.
		/// </summary>
		public static Button AddOkCancel(Form form)
		{
			Button buttonOK = new Button();
			buttonOK.Name = "buttonOK";
			buttonOK.Text = "OK";
			buttonOK.DialogResult = DialogResult.OK;
			Button buttonCancel = new Button();
			buttonCancel.Text = "Cancel";
			buttonCancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 32;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Controls.Add(buttonCancel);
			buttons.Controls.Add(buttonOK);
			form.Controls.Add(buttons);
			form.CancelButton = buttonCancel;
			return buttonOK;
		}
	}
}
