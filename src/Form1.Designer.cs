using System;
using System.IO;
using System.Windows.Forms;
using System.Web;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Threading;

namespace HyperLyrics
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Erforderlich für die Designerunterstützung - Ändern Sie den Inhalt der folgenden Methode
		/// nicht mit dem Quelltext-Editor. Verwenden Sie statt dessen den Forms-Designer.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
			this.toolStripInfoText = new System.Windows.Forms.ToolStripStatusLabel();
			this.searchForLyrics = new System.Windows.Forms.Button();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.configToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.clearTimestampsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.extrasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.kASViewerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uploadKASToEvilLyricsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.quickIntroductionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.homepageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.debugOutputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.rateFilterGood = new System.Windows.Forms.ToolStripButton();
			this.rateFilterBad = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.rateKasGood = new System.Windows.Forms.ToolStripButton();
			this.rateKasBad = new System.Windows.Forms.ToolStripButton();
			this.btnNextHit = new System.Windows.Forms.Button();
			this.tableLayoutPanel1Inner = new System.Windows.Forms.TableLayoutPanel();
			this.splitContainer2 = new System.Windows.Forms.SplitContainer();
			this.lyricsViewControl1 = new LyricsViewControl();
			this.lyricsTextBox = new System.Windows.Forms.TextBox();
			this.tableLayoutPanelOuter = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.openFilterEditor = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.btnMilkDrop = new System.Windows.Forms.Button();
			this.btnUploadKas = new System.Windows.Forms.Button();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.LyricsTitleText = new System.Windows.Forms.TextBox();
			this.textAdditionalSearchString = new System.Windows.Forms.TextBox();
			this.AuthorsDataSet = new System.Data.DataSet();
			this.timerFast = new System.Windows.Forms.Timer(this.components);
			this.timerBackgroundService = new System.Windows.Forms.Timer(this.components);
			this.timerBackgroundSrv = new System.Windows.Forms.Timer(this.components);
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.statusStrip1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.tableLayoutPanel1Inner.SuspendLayout();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.tableLayoutPanelOuter.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.AuthorsDataSet)).BeginInit();
			this.SuspendLayout();
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.toolStripStatusLabel1,
									this.toolStripProgressBar1,
									this.toolStripInfoText});
			this.statusStrip1.Location = new System.Drawing.Point(0, 688);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(510, 22);
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// toolStripStatusLabel1
			// 
			this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
			this.toolStripStatusLabel1.Size = new System.Drawing.Size(57, 17);
			this.toolStripStatusLabel1.Text = "Waiting...";
			// 
			// toolStripProgressBar1
			// 
			this.toolStripProgressBar1.Name = "toolStripProgressBar1";
			this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
			this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// toolStripInfoText
			// 
			this.toolStripInfoText.Name = "toolStripInfoText";
			this.toolStripInfoText.Size = new System.Drawing.Size(16, 17);
			this.toolStripInfoText.Text = "...";
			// 
			// searchForLyrics
			// 
			this.searchForLyrics.Location = new System.Drawing.Point(3, 3);
			this.searchForLyrics.Name = "searchForLyrics";
			this.searchForLyrics.Size = new System.Drawing.Size(75, 23);
			this.searchForLyrics.TabIndex = 2;
			this.searchForLyrics.Text = "Search";
			this.searchForLyrics.UseVisualStyleBackColor = true;
			this.searchForLyrics.Click += new System.EventHandler(this.searchForLyrics_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.fileToolStripMenuItem,
									this.editToolStripMenuItem,
									this.extrasToolStripMenuItem,
									this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(510, 24);
			this.menuStrip1.TabIndex = 5;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.configToolStripMenuItem,
									this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// configToolStripMenuItem
			// 
			this.configToolStripMenuItem.Name = "configToolStripMenuItem";
			this.configToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.configToolStripMenuItem.Text = "&Options";
			this.configToolStripMenuItem.Click += new System.EventHandler(this.configToolStripMenuItem_Click);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.exitToolStripMenuItem.Text = "&Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.clearTimestampsToolStripMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
			this.editToolStripMenuItem.Text = "&Edit";
			// 
			// clearTimestampsToolStripMenuItem
			// 
			this.clearTimestampsToolStripMenuItem.Name = "clearTimestampsToolStripMenuItem";
			this.clearTimestampsToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
			this.clearTimestampsToolStripMenuItem.Text = "Clear timestamps";
			this.clearTimestampsToolStripMenuItem.Click += new System.EventHandler(this.clearTimestampsToolStripMenuItem_Click);
			// 
			// extrasToolStripMenuItem
			// 
			this.extrasToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.kASViewerToolStripMenuItem,
									this.uploadKASToEvilLyricsToolStripMenuItem});
			this.extrasToolStripMenuItem.Name = "extrasToolStripMenuItem";
			this.extrasToolStripMenuItem.Size = new System.Drawing.Size(49, 20);
			this.extrasToolStripMenuItem.Text = "E&xtras";
			// 
			// kASViewerToolStripMenuItem
			// 
			this.kASViewerToolStripMenuItem.Name = "kASViewerToolStripMenuItem";
			this.kASViewerToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.kASViewerToolStripMenuItem.Text = "KAS Viewer";
			this.kASViewerToolStripMenuItem.Click += new System.EventHandler(this.kASViewerToolStripMenuItem_Click);
			// 
			// uploadKASToEvilLyricsToolStripMenuItem
			// 
			this.uploadKASToEvilLyricsToolStripMenuItem.Name = "uploadKASToEvilLyricsToolStripMenuItem";
			this.uploadKASToEvilLyricsToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
			this.uploadKASToEvilLyricsToolStripMenuItem.Text = "Upload KAS to &EvilLyrics";
			this.uploadKASToEvilLyricsToolStripMenuItem.Click += new System.EventHandler(this.uploadKASToEvilLyricsToolStripMenuItem_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.quickIntroductionToolStripMenuItem,
									this.toolStripMenuItem1,
									this.homepageToolStripMenuItem,
									this.debugOutputToolStripMenuItem,
									this.checkForUpdatesToolStripMenuItem,
									this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// quickIntroductionToolStripMenuItem
			// 
			this.quickIntroductionToolStripMenuItem.Name = "quickIntroductionToolStripMenuItem";
			this.quickIntroductionToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.quickIntroductionToolStripMenuItem.Text = "&Quick Introduction";
			this.quickIntroductionToolStripMenuItem.Click += new System.EventHandler(this.quickIntroductionToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(176, 6);
			// 
			// homepageToolStripMenuItem
			// 
			this.homepageToolStripMenuItem.Name = "homepageToolStripMenuItem";
			this.homepageToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.homepageToolStripMenuItem.Text = "&Homepage...";
			this.homepageToolStripMenuItem.Click += new System.EventHandler(this.homepageToolStripMenuItem_Click);
			// 
			// debugOutputToolStripMenuItem
			// 
			this.debugOutputToolStripMenuItem.Name = "debugOutputToolStripMenuItem";
			this.debugOutputToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.debugOutputToolStripMenuItem.Text = "&Debug-Output";
			this.debugOutputToolStripMenuItem.CheckOnClick = true;
			this.debugOutputToolStripMenuItem.Click += new System.EventHandler(this.debugOutputToolStripMenuItem_Click);
			// 
			// checkForUpdatesToolStripMenuItem
			// 
			this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
			this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.checkForUpdatesToolStripMenuItem.Text = "&Check for updates...";
			this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
			this.aboutToolStripMenuItem.Text = "&About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
									this.rateFilterGood,
									this.rateFilterBad,
									this.toolStripSeparator1,
									this.rateKasGood,
									this.rateKasBad});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(510, 25);
			this.toolStrip1.TabIndex = 6;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// rateFilterGood
			// 
			this.rateFilterGood.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.rateFilterGood.Enabled = false;
			this.rateFilterGood.Image = global::HyperLyrics.Properties.Resources.FilterPlus;
			this.rateFilterGood.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.rateFilterGood.Name = "rateFilterGood";
			this.rateFilterGood.Size = new System.Drawing.Size(23, 22);
			this.rateFilterGood.Text = "Click if this filter is good.";
			this.rateFilterGood.Click += new System.EventHandler(this.rateFilterGood_Click);
			// 
			// rateFilterBad
			// 
			this.rateFilterBad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.rateFilterBad.Enabled = false;
			this.rateFilterBad.Image = global::HyperLyrics.Properties.Resources.FilterMinus;
			this.rateFilterBad.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.rateFilterBad.Name = "rateFilterBad";
			this.rateFilterBad.Size = new System.Drawing.Size(23, 22);
			this.rateFilterBad.Text = "Click if this filter is bad.";
			this.rateFilterBad.Click += new System.EventHandler(this.rateFilterBad_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// rateKasGood
			// 
			this.rateKasGood.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.rateKasGood.Enabled = false;
			this.rateKasGood.Image = global::HyperLyrics.Properties.Resources.KasPlus;
			this.rateKasGood.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.rateKasGood.Name = "rateKasGood";
			this.rateKasGood.Size = new System.Drawing.Size(23, 22);
			this.rateKasGood.Text = "Click if this karaoke file ist good.";
			this.rateKasGood.Click += new System.EventHandler(this.rateKasGood_Click);
			// 
			// rateKasBad
			// 
			this.rateKasBad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.rateKasBad.Enabled = false;
			this.rateKasBad.Image = global::HyperLyrics.Properties.Resources.KasMinus;
			this.rateKasBad.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.rateKasBad.Name = "rateKasBad";
			this.rateKasBad.Size = new System.Drawing.Size(23, 22);
			this.rateKasBad.Text = "Click if you think this karaoke file is good";
			this.rateKasBad.Click += new System.EventHandler(this.rateKasBad_Click);
			// 
			// btnNextHit
			// 
			this.btnNextHit.Enabled = false;
			this.btnNextHit.Location = new System.Drawing.Point(84, 3);
			this.btnNextHit.Name = "btnNextHit";
			this.btnNextHit.Size = new System.Drawing.Size(75, 23);
			this.btnNextHit.TabIndex = 8;
			this.btnNextHit.Text = "Next Result";
			this.btnNextHit.UseVisualStyleBackColor = true;
			this.btnNextHit.Click += new System.EventHandler(this.btnNextHit_Click);
			// 
			// tableLayoutPanel1Inner
			// 
			this.tableLayoutPanel1Inner.ColumnCount = 1;
			this.tableLayoutPanel1Inner.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1Inner.Controls.Add(this.splitContainer2, 0, 0);
			this.tableLayoutPanel1Inner.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1Inner.Location = new System.Drawing.Point(3, 68);
			this.tableLayoutPanel1Inner.Name = "tableLayoutPanel1Inner";
			this.tableLayoutPanel1Inner.RowCount = 1;
			this.tableLayoutPanel1Inner.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1Inner.Size = new System.Drawing.Size(504, 568);
			this.tableLayoutPanel1Inner.TabIndex = 9;
			this.tableLayoutPanel1Inner.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1Inner_Paint);
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer2.Location = new System.Drawing.Point(3, 3);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer2.Panel1
			// 
			this.splitContainer2.Panel1.Controls.Add(this.lyricsViewControl1);
			// 
			// splitContainer2.Panel2
			// 
			this.splitContainer2.Panel2.Controls.Add(this.lyricsTextBox);
			this.splitContainer2.Size = new System.Drawing.Size(498, 562);
			this.splitContainer2.SplitterDistance = 176;
			this.splitContainer2.TabIndex = 0;
			// 
			// lyricsViewControl1
			// 
			this.lyricsViewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyricsViewControl1.Location = new System.Drawing.Point(0, 0);
			this.lyricsViewControl1.LyricsFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lyricsViewControl1.Name = "lyricsViewControl1";
			this.lyricsViewControl1.Size = new System.Drawing.Size(498, 176);
			this.lyricsViewControl1.TabIndex = 18;
			this.lyricsViewControl1.Text = "lyricsViewControl1";
			// 
			// lyricsTextBox
			// 
			this.lyricsTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lyricsTextBox.Location = new System.Drawing.Point(0, 0);
			this.lyricsTextBox.Multiline = true;
			this.lyricsTextBox.Name = "lyricsTextBox";
			this.lyricsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.lyricsTextBox.Size = new System.Drawing.Size(498, 382);
			this.lyricsTextBox.TabIndex = 4;
			this.lyricsTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lyricsTextBox_KeyDown);
			// 
			// tableLayoutPanelOuter
			// 
			this.tableLayoutPanelOuter.ColumnCount = 1;
			this.tableLayoutPanelOuter.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelOuter.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanelOuter.Controls.Add(this.tableLayoutPanel1Inner, 0, 2);
			this.tableLayoutPanelOuter.Controls.Add(this.splitContainer1, 0, 0);
			this.tableLayoutPanelOuter.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelOuter.Location = new System.Drawing.Point(0, 49);
			this.tableLayoutPanelOuter.Name = "tableLayoutPanelOuter";
			this.tableLayoutPanelOuter.RowCount = 3;
			this.tableLayoutPanelOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
			this.tableLayoutPanelOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
			this.tableLayoutPanelOuter.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelOuter.Size = new System.Drawing.Size(510, 639);
			this.tableLayoutPanelOuter.TabIndex = 10;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.searchForLyrics);
			this.flowLayoutPanel1.Controls.Add(this.btnNextHit);
			this.flowLayoutPanel1.Controls.Add(this.openFilterEditor);
			this.flowLayoutPanel1.Controls.Add(this.button1);
			this.flowLayoutPanel1.Controls.Add(this.btnMilkDrop);
			this.flowLayoutPanel1.Controls.Add(this.btnUploadKas);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 32);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(504, 30);
			this.flowLayoutPanel1.TabIndex = 8;
			// 
			// openFilterEditor
			// 
			this.openFilterEditor.Location = new System.Drawing.Point(165, 3);
			this.openFilterEditor.Name = "openFilterEditor";
			this.openFilterEditor.Size = new System.Drawing.Size(75, 23);
			this.openFilterEditor.TabIndex = 17;
			this.openFilterEditor.Text = "Filter Editor";
			this.openFilterEditor.UseVisualStyleBackColor = true;
			this.openFilterEditor.Click += new System.EventHandler(this.FilterEditor_Click);
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(246, 3);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(78, 23);
			this.button1.TabIndex = 18;
			this.button1.Text = "REC-Mode";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.RecMode_Click);
			// 
			// btnMilkDrop
			// 
			this.btnMilkDrop.Location = new System.Drawing.Point(330, 3);
			this.btnMilkDrop.Name = "btnMilkDrop";
			this.btnMilkDrop.Size = new System.Drawing.Size(75, 23);
			this.btnMilkDrop.TabIndex = 19;
			this.btnMilkDrop.Text = "MilkDrop";
			this.btnMilkDrop.UseVisualStyleBackColor = true;
			this.btnMilkDrop.Click += new System.EventHandler(this.btnMilkDrop_Click);
			// 
			// btnUploadKas
			// 
			this.btnUploadKas.Enabled = false;
			this.btnUploadKas.Location = new System.Drawing.Point(411, 3);
			this.btnUploadKas.Name = "btnUploadKas";
			this.btnUploadKas.Size = new System.Drawing.Size(84, 23);
			this.btnUploadKas.TabIndex = 20;
			this.btnUploadKas.Text = "Upload KAS";
			this.btnUploadKas.UseVisualStyleBackColor = true;
			this.btnUploadKas.Click += new System.EventHandler(this.btnUploadKas_Click);
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Location = new System.Drawing.Point(3, 3);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.LyricsTitleText);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.textAdditionalSearchString);
			this.splitContainer1.Size = new System.Drawing.Size(504, 23);
			this.splitContainer1.SplitterDistance = 373;
			this.splitContainer1.TabIndex = 10;
			// 
			// LyricsTitleText
			// 
			this.LyricsTitleText.Dock = System.Windows.Forms.DockStyle.Top;
			this.LyricsTitleText.Location = new System.Drawing.Point(0, 0);
			this.LyricsTitleText.Name = "LyricsTitleText";
			this.LyricsTitleText.Size = new System.Drawing.Size(373, 20);
			this.LyricsTitleText.TabIndex = 8;
			this.LyricsTitleText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LyricsTitleText_KeyPress);
			// 
			// textAdditionalSearchString
			// 
			this.textAdditionalSearchString.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textAdditionalSearchString.Location = new System.Drawing.Point(0, 0);
			this.textAdditionalSearchString.Name = "textAdditionalSearchString";
			this.textAdditionalSearchString.Size = new System.Drawing.Size(127, 20);
			this.textAdditionalSearchString.TabIndex = 0;
			this.textAdditionalSearchString.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textAdditionalSearchString_KeyPress);
			// 
			// AuthorsDataSet
			// 
			this.AuthorsDataSet.DataSetName = "NewDataSet";
			// 
			// timerBackgroundSrv
			// 
			this.timerBackgroundSrv.Enabled = true;
			this.timerBackgroundSrv.Interval = 1000;
			this.timerBackgroundSrv.Tick += new System.EventHandler(this.timerBackgroundSrv_Tick);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
			this.toolStripButton1.Text = "toolStripButton1";
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(510, 710);
			this.Controls.Add(this.tableLayoutPanelOuter);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.menuStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "Form1";
			this.Text = "HyperLyrics";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.tableLayoutPanel1Inner.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			this.splitContainer2.Panel2.PerformLayout();
			this.splitContainer2.ResumeLayout(false);
			this.tableLayoutPanelOuter.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel1.PerformLayout();
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.Panel2.PerformLayout();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.AuthorsDataSet)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion	
	}

}
