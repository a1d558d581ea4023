/*
 * Draws time-synchronized lyrics on a control painted in four horizontal bands: a gradient band, a
 * one-line highlight band, a second gradient band and a solid background. Callers set the lyrics
 * through lyricsData and push the playback position with SetTime, which stores the time and
 * requests a repaint. On each paint, FindCurrentIndex picks the line for the stored time. That
 * line is drawn in the highlight band, with later lines stacked below it and earlier lines stacked
 * above it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Web;
using System.Drawing.Drawing2D;

namespace HyperLyrics
{
	/// <summary>
	/// Displays time-synchronized lyrics with the current line highlighted.
	/// </summary>
	public class LyricsViewControl : Control
	{
		#region Clean up

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		Pen blackPen = new Pen(Color.Black, 1);
		SolidBrush drawBrush = new SolidBrush(Color.Black);
		SolidBrush backgroundBrush = new SolidBrush(Color.Blue);
		SolidBrush highlightBrush = new SolidBrush(Color.LightBlue);
		
		/// <summary>
		/// Height in pixels of each gradient band, one above and one below the highlight band.
		/// </summary>
		const int upperSpace = 60;
		
		Font lyricsFont = new Font("Arial", 12);

		public LyricsViewControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// With Opaque set, the background is not erased first, so OnPaint must cover the whole
			// client area itself, which the four filled bands do; double buffering keeps the
			// frequent repaints from SetTime from flickering.
			this.SetStyle(ControlStyles.UserPaint | 
				ControlStyles.Opaque | 
				ControlStyles.AllPaintingInWmPaint | 
				ControlStyles.OptimizedDoubleBuffer, true);
		}


		public Font LyricsFont
		{
			get
			{
				return lyricsFont;
			}
			set
			{
				lyricsFont = value;
			}
		}

		/// <summary>
		/// Returns the index just before the first entry whose time exceeds curTime, which is the
		/// current line when entries are in ascending time order. With times 0, 5 and 10 and
		/// curTime 7, the loop breaks at 2 and 1 is returned. It returns -1 when there are no
		/// lyrics, no entries, or curTime is before the first entry.
		/// </summary>
		private int FindCurrentIndex()
		{
			if (lyrics == null) return -1;
			int i;
			for (i = 0; i < lyrics.Data.Count; i++)
			{
				if (lyrics.Data[i].time > curTime)
				{
					break;
				}
			}
			i--;
			return i;
		}
		
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			int currentIndex = 0;
			Rectangle rect1 = new Rectangle (0, 0, ClientSize.Width, upperSpace);
			// The highlight band is one text line tall, measured with a sample string in the
			// current font.
			Rectangle rect2 = new Rectangle (rect1.X, rect1.Bottom, rect1.Width, (int)e.Graphics.MeasureString("Test", lyricsFont).Height);
			Rectangle rect3 = new Rectangle (rect2.X, rect2.Bottom, rect2.Width, upperSpace);
			Rectangle rect4 = new Rectangle (rect3.X, rect3.Bottom, rect3.Width, ClientSize.Height - rect3.Bottom);

			base.OnPaint (e);

			LinearGradientBrush brush1 = new LinearGradientBrush(
				new Point(0, 0),
				new Point(0, rect1.Bottom),
				Color.Blue,
				Color.LightBlue);

			LinearGradientBrush brush3 = new LinearGradientBrush(
				new Point(0, rect3.Top - 1),
				new Point(0, rect3.Bottom),
				Color.LightBlue,
				Color.Blue);

			float[] factors = new float[] { 0.0f, 1.0f };
			float[] positions = new float[] { 0.0f, 1.0f };

			Blend blend = new Blend();

			blend.Factors = factors;
			blend.Positions = positions;

			brush1.Blend = blend;
			brush3.Blend = blend;
			
			e.Graphics.FillRectangle (brush1, rect1);
			e.Graphics.FillRectangle (highlightBrush, rect2);
			e.Graphics.FillRectangle (brush3, rect3);
			brush1.Dispose();
			brush3.Dispose();
			e.Graphics.FillRectangle (backgroundBrush, rect4);

			if (lyrics != null)
			{
				currentIndex = FindCurrentIndex();
				
			int highlightedIndex = currentIndex;
			
			float y = rect2.Y;
			while (y < ClientSize.Height && currentIndex < lyrics.Data.Count)
			{
				// Before the first timed line, one line of blank space is skipped so the upcoming
				// lyrics start below the highlight band.
				if (currentIndex < 0)
				{
					y += e.Graphics.MeasureString("Test", lyricsFont).Height;
				}
				else
				{
					SizeF stringSize = e.Graphics.MeasureString(lyrics.Data[currentIndex].text, lyricsFont);
					float height = stringSize.Height;

					e.Graphics.DrawString(lyrics.Data[currentIndex].text, lyricsFont, drawBrush, new PointF (10, y));
					y += height;
				}
				currentIndex++;
			}
			
			// Earlier lines are stacked upward from the highlight band. Each height is subtracted
			// before drawing, so a line ends where the one below begins, and drawing stops once
			// the top is passed.
			y = rect2.Y;
			currentIndex = highlightedIndex - 1;
			while(y > 0 && currentIndex >= 0)
			{
				float height = e.Graphics.MeasureString(lyrics.Data[currentIndex].text, lyricsFont).Height;
				y -= height;
				e.Graphics.DrawString(lyrics.Data[currentIndex].text, lyricsFont, drawBrush, new PointF (10, y));
				currentIndex--;
			}
			}
		}

		public Lyrics3v2 lyricsData
		{
			set
			{
				lyrics = value;
			}
		}

		public void SetTime(double time)
		{
			curTime = time;
			Invalidate();
		}

		double curTime;
		public string GetCurrentLine()
		{
			// When no lyrics are set or the time precedes the first entry, the index is -1 and an
			// empty string is returned.
			int currentIndex = 	FindCurrentIndex();
			if (currentIndex < 0)
				return "";
			return lyrics.Data[currentIndex].text;
		}
		
		Lyrics3v2 lyrics;
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

	#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// LyricsViewControl
			// 
			this.Name = "LyricsViewControl";
			this.Size = new System.Drawing.Size(458, 209);
			this.ResumeLayout(false);

		}

	#endregion
	}
}
