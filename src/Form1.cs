/*
 * Tracks the song playing in a detected media player and shows and saves its lyrics and
 * timestamps. A 25 ms timer polls the player's title and play time; when the cleaned title
 * changes, TitleHasChanged looks for a stored .lrc or .txt file and otherwise runs a web search.
 * The search parses a search-engine results page into urlList and then loads candidate pages one
 * at a time: LoadLyricsPageStart starts the download, the downloader's Finished event comes back
 * through Invoke to LoadLyricsPageFinished, and btnNextHit_Click_Part_two cuts the lyrics out with
 * the matching host filter. Host filters are kept sorted by domain name so they can be
 * binary-searched. Timestamps come from a local .kas file, the karaoke web service or REC mode.
 * Edits in the text box are written to disk one second after typing stops.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace HyperLyrics
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// The setter is empty, so assigning this property has no effect; the getter returns the
		/// HyperLyrics folder under the roaming application-data directory.
		/// </summary>
		public string PathDataStorage
		{
			get { return pathDataStorage; }
			set { }
		}
		
		/// <summary>
		/// Like PathDataStorage, this property can only be read; the folder is the "Lyrics Unicode"
		/// subfolder of the data folder, and the constructor creates it.
		/// </summary>
		public string PathLyricsStorage
		{
			get { return pathLyricsStorage; }
			set { }
		}

		class PageLoaderThread
		{
			public void TestGo()
			{
				Console.WriteLine("Test");
			}
		}

		/// <summary>
		/// Index into urlList of the next candidate page. resetSeachParameters sets it back to 0,
		/// and it only advances once a download has finished, in btnNextHit_Click_Part_two.
		/// </summary>
		int nextUrlNum = 0;
		/// <summary>
		/// Start point for the elapsed-time clock used when the player cannot report its position;
		/// TitleHasChanged resets it for each new title.
		/// </summary>
		DateTime startSystemTime;
		/// <summary>
		/// Candidate lyrics URLs stored as strings. Each results page appends to the end, and
		/// sortUrlsByFilters then moves URLs whose host has a filter to the front of the newly
		/// added block.
		/// </summary>
		ArrayList urlList = new ArrayList();
		/// <summary>
		/// SimpleFilterEntry items that must stay sorted by domainName with
		/// mySimpleFilterEntryDNSComparer, because FindFilterByDNS binary-searches the list.
		/// Loading always leaves at least one entry, and index 0 serves as the fallback filter for
		/// unknown hosts.
		/// </summary>
		ArrayList lyricsSimpleFilterList = new ArrayList();
		
		/// <summary>
		/// Cleaned title from the previous timer tick. Any difference, including a change to an
		/// empty string when the player disappears, counts as a new song.
		/// </summary>
		string lastTitlePlayed = "";
		/// <summary>
		/// Player status from the previous tick, used to detect a STOPPED-to-PLAYING transition.
		/// </summary>
		int lastPlayerStatus = PlayerControl.NO_STATUS;
		
		/// <summary>
		/// All per-song state. A fresh instance replaces it on every title change, so flags such as
		/// searchedKASonEvilLyrics and isCleanLyrics start over for each song.
		/// </summary>
		CurrentLyricsContainer curLyrics = new CurrentLyricsContainer();
		public CurrentConfiguration curConfig = new CurrentConfiguration();
		
		string pathDataStorage = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)+"\\HyperLyrics\\";
		string pathLyricsStorage = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData)+"\\HyperLyrics\\Lyrics Unicode\\";
		
		private PlayerControl myPlayControl;

		/// <summary>
		/// Written by the downloader's progress callback and read by UpdateDownloadProgress, which
		/// runs on the UI thread through Invoke.
		/// </summary>
		int m_nDownloadProgress;
		/// <summary>
		/// The single asynchronous download in flight; LoadLyricsPageFinished reads its result
		/// after the Finished event.
		/// </summary>
		WebPageDownloader myWebPageDownloader;
		bool showDebugOutput = false;
		/// <summary>
		/// Starts signaled. It is reset while a lyrics download runs, so a second
		/// LoadLyricsPageStart call during that time returns without starting anything. It is set
		/// again when the download finishes or fails to start.
		/// </summary>
		ManualResetEvent m_EnteredLoadPage = new ManualResetEvent(true);
		bool m_RecModeRunning = false;

		//Milkdrop:
		bool useMilkdrop = false;
	
		/// <summary>
		/// Debounce timer, created on the first edit and restarted on each later one.
		/// </summary>
		System.Windows.Forms.Timer lyricsChangeTimer = null;
		/// <summary>
		/// Kept in a field so WriteToTextBox can detach and reattach exactly this delegate around
		/// programmatic text changes.
		/// </summary>
		EventHandler textChangedEventHandler;

		public delegate void DelegateAddString(string s); //called when added a string in debuglog
		public DelegateAddString m_DelegateAddString;

		public delegate void DelegateThreadFinished();
		public DelegateThreadFinished m_DelegateThreadFinished;
		
		private StatusStrip statusStrip1;
		private System.Windows.Forms.Button searchForLyrics;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.Button btnNextHit;
		private TableLayoutPanel tableLayoutPanel1Inner;
		private TableLayoutPanel tableLayoutPanelOuter;
		private FlowLayoutPanel flowLayoutPanel1;
		private System.Data.DataSet AuthorsDataSet;
		private System.Windows.Forms.Timer timerFast;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private SplitContainer splitContainer1;
		private TextBox LyricsTitleText;
		private TextBox textAdditionalSearchString;
		private Button openFilterEditor;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem exitToolStripMenuItem;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem aboutToolStripMenuItem;
		private ToolStripProgressBar toolStripProgressBar1;
		private ToolStripMenuItem configToolStripMenuItem;
		private LyricsViewControl lyricsViewControl1;
		private SplitContainer splitContainer2;
		private ToolStripStatusLabel toolStripInfoText;
		private ToolStripMenuItem editToolStripMenuItem;
		private ToolStripMenuItem clearTimestampsToolStripMenuItem;
		private System.Windows.Forms.Timer timerBackgroundSrv;
		private Button button1;
		private Button btnMilkDrop;
		private Button btnUploadKas;
		private ToolStripMenuItem debugOutputToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem homepageToolStripMenuItem;
		private ToolStripButton toolStripButton1;
		private ToolStripButton rateKasGood;
		private ToolStripButton rateKasBad;
		private TextBox lyricsTextBox;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton rateFilterGood;
		private ToolStripButton rateFilterBad;
		private ToolStripMenuItem extrasToolStripMenuItem;
		private ToolStripMenuItem kASViewerToolStripMenuItem;
		private System.Windows.Forms.Timer timerBackgroundService;
		private ToolStripMenuItem quickIntroductionToolStripMenuItem;
		private ToolStripMenuItem uploadKASToEvilLyricsToolStripMenuItem;
		private ToolStripMenuItem checkForUpdatesToolStripMenuItem;

		public Form1()
		{
			// Controls must exist before anything below touches them. The steps then run in order:
			// create the storage folders, load filters, load configuration, apply fonts and detect
			// a player.
			InitializeComponent();
			
			// CreateDirectory also creates the parent data folder, which filters.xml and the
			// configuration file live in.
			Directory.CreateDirectory(pathLyricsStorage);
			this.LoadFiltersFromXML_Click(this, EventArgs.Empty);
			try
			{
				// Any exception while reading the configuration, such as a missing or malformed
				// file, falls back to default settings after the message.
				curConfig = CurrentConfiguration.LoadFromXML(this.pathDataStorage);
			}
			catch
			{
				MessageBox.Show("Configuration file not valid.", "Error");
				curConfig = new CurrentConfiguration();
			}
			
			ApplyConfigurationChanges();
			
			FindMediaPlayer();
			
			startSystemTime = DateTime.Now;
			curLyrics.artistTitle = "";
			
			// 25 ms gives about 40 ticks per second for title polling, the time display and the
			// lyrics view.
			timerFast.Interval = 25;
			timerFast.Tick += new EventHandler(TimerEventProcessor);
			timerFast.Start();
			
			InitializePlayback();
			
			// Programmatic writes go through WriteToTextBox, which removes this handler for the
			// duration of the write, so only user edits start the save debounce.
			textChangedEventHandler = new System.EventHandler(lyricsTextBox_TextChanged);
			lyricsTextBox.TextChanged += textChangedEventHandler;
			
			Console.WriteLine(new IEYouTube().GetTitle());
		}
		
		public void EnableMediaPlayerSpecifics(Type type)
		{
			// Winamp-only features are switched off first, so a null type or any other player
			// leaves them disabled.
			this.EnableWinampSpecifics(false);
			
			if(type == null)
				return;
			
			if (type == typeof(WinampControl))
			{
				this.EnableWinampSpecifics(true);
			}
		}

		public void EnableWinampSpecifics(bool enable)
		{
			if (enable == true)
			{
				btnMilkDrop.Enabled = true;

			}
			else
			{
				btnMilkDrop.Enabled = false;
			}
		}
		
		void FindMediaPlayer()
		{
			// An existing controller is kept as long as its player still runs. Otherwise it is
			// cleaned up and the supported players are probed in a fixed order: Winamp, then
			// Windows Media Player, then YouTube in Internet Explorer. The first one found wins.
			if (myPlayControl != null)
			{
				if (myPlayControl.IsPlayerRunning())
					return;
				else
					myPlayControl.CleanUp();
			}

			if (WinampControl.IsPlayerRunningStatic())
			{
				myPlayControl = new WinampControl();
				this.EnableMediaPlayerSpecifics(typeof(WinampControl));
				toolStripInfoText.Text = "Winamp found";
			}
			else if (WMPRemoteControl.IsPlayerRunningStatic())
			{
				myPlayControl = new WMPRemoteControl();
				this.EnableMediaPlayerSpecifics(typeof(WMPRemoteControl));
				toolStripInfoText.Text = "WMP found";
			}
			else if (IEYouTube.IsPlayerRunningStatic())
			{
				myPlayControl = new IEYouTube();
				this.EnableMediaPlayerSpecifics(typeof(IEYouTube));
				toolStripInfoText.Text = "YouTube (IE) found";
			}
			else
			{
				// With no player found, the title the timer reads becomes empty, which
				// TimerEventProcessor treats as a title change.
				myPlayControl = null;
				this.EnableMediaPlayerSpecifics(null);
			}
		}

		void AddString(string s)
		{
			// Prepends the text, so the newest string appears at the top.
			lyricsTextBox.Text = s + lyricsTextBox.Text;
		}


		void AddToDebugOutput(string s)
		{
			// Does nothing unless the Debug-Output menu item is checked; each message also brings
			// the debug window back into view.
			if (this.showDebugOutput == false)
				return;
			if (mDbg == null)
				return;
			mDbg.Show();
			mDbg.textBox1.Text += s;
		}

		private DebugText mDbg = new DebugText();
		private object lockWebAccess = new object();

		public void DebugOutputLine(string s)
		{
			this.UIThread(delegate { 
				AddToDebugOutput(s + Environment.NewLine);
			});
			
		}
		
		#region LyricsPageDownloading
		
		string LoadPage(string url)
		{
			// Synchronous: Join blocks the calling thread, which is the UI thread for every caller
			// in this form, until the download ends. The method returns an empty string when the
			// downloader throws.
			string pageHTML = "";
			this.Cursor = Cursors.WaitCursor;
			try
			{
				WebPageDownloader wpd = new WebPageDownloader(url);
				wpd.Start();
				wpd.Join();
				pageHTML = wpd.result;

			}
			catch (System.Exception ex)
			{
				DebugOutputLine("Error while loading page: " + ex.Message);
			}
			this.Cursor = Cursors.Default;
			return pageHTML;
		}
		
		void LoadLyricsPageStart(string url)
		{
			// Asynchronous counterpart of LoadPage, used only for lyrics pages; the result arrives
			// through the Finished event.
			AddToDebugOutput("Entering LoadPage # " + Environment.NewLine);
		
			// wait for 0 milliseconds
			bool wasSignaled = m_EnteredLoadPage.WaitOne(TimeSpan.Zero, false);

			// WaitOne with a zero timeout only tests the flag. False means a download is already
			// running, and this request is dropped without any message.
			if (wasSignaled == true)
			{
				m_EnteredLoadPage.Reset();

				this.Cursor = Cursors.WaitCursor;
				
				try
				{
					myWebPageDownloader = new WebPageDownloader(url);
					myWebPageDownloader.Progress += new WebPageDownloader.ProgressHandler(OnDownloadProgressHandler);
					myWebPageDownloader.Finished += new WebPageDownloader.FinishedHandler(OnDownloadFinishedHandler);
					
					myWebPageDownloader.Start();
				}
				catch (System.Exception ex)
				{
					DebugOutputLine("Error while loading page: " + ex.Message);
					this.Cursor = Cursors.Default;
					// A failed start has to set the flag again, or every later lyrics download
					// would be skipped.
					m_EnteredLoadPage.Set();
				}
			}
		}

		void LoadLyricsPageFinished()
		{
			// Runs on the UI thread because OnDownloadFinishedHandler calls it through Invoke.
			string pageHTML = myWebPageDownloader.result;

			this.Cursor = Cursors.Default;
			btnNextHit.Enabled = true;
			// The flag is set before the page is processed, because btnNextHit_Click_Part_two may
			// start the next search, which needs downloads allowed again.
			m_EnteredLoadPage.Set();
			AddToDebugOutput("done<<<<< " + Environment.NewLine + Environment.NewLine);
			
			// A null result is treated like a failed download and reported by
			// btnNextHit_Click_Part_two as an empty page.
			if (pageHTML == null)
				pageHTML = "";
			
			btnNextHit_Click_Part_two(pageHTML);
		}
			
		void UpdateDownloadProgress()
		{
			toolStripProgressBar1.Value = m_nDownloadProgress;
		}
		
		void OnDownloadProgressHandler(int nProgress)
		{
			m_nDownloadProgress = nProgress;
			// Invoke blocks the downloader's callback until the progress bar has been updated on
			// the UI thread.
			this.Invoke(new MethodInvoker(this.UpdateDownloadProgress));
		}

		void OnDownloadFinishedHandler()
		{
			this.Invoke(new MethodInvoker(this.LoadLyricsPageFinished));
		}
		#endregion
		
		void resetSeachParameters()
		{
			urlList.Clear();
			nextUrlNum = 0;

			// The search-engine start offset goes back to the first results page as well.
			curLyrics.searchEngineStartIndex = 0;
			btnNextHit.Enabled = false;
		}
		
		void searchForLyrics_Click(object sender, EventArgs e)
		{
			// An empty title box aborts the search. Otherwise a synchronous results-page search
			// runs first, and then the first candidate starts loading asynchronously.
			if (LyricsTitleText.Text.Length == 0)
			{
				MessageBox.Show("Please enter artist - title in the textbox above.");
				return;
			}

			resetSeachParameters();
			SearchWebForLyricPages();
			btnNextHit_Click(sender, e);
		}
		
		void SearchWebForLyricPages()
		{
			this.WriteToTextBox("");
			// The title is cleaned with round brackets removed. For example, "Artist - Song
			// (Live)" with extra words "la la" becomes the query lyricsSearchPrefix+(Artist - Song
			// la la) with start=0 on the first call.
			string googleUrl = "http://www.google.com/search?q=" + HttpUtility.UrlEncode(curConfig.lyricsSearchPrefix) + "+(" + HttpUtility.UrlEncode(GetCleanedTitle(LyricsTitleText.Text, false) + " " + textAdditionalSearchString.Text) + ")&start=" + curLyrics.searchEngineStartIndex.ToString();
			
			string pageHTML = LoadPage(googleUrl);
			// An empty page means LoadPage failed, and urlList is left unchanged.
			if (pageHTML.Length <= 0)
			{
				WriteToTextBox("Could not load search web page. Please click 'Search'.");
				return;
			}
			
			// Moves the offset to the next page of ten results for the next call, which
			// btnNextHit_Click_Part_two makes when the list runs out.
			curLyrics.searchEngineStartIndex += 10;
			
			int searchResult = 0;
			int urlPointer = 0;
			int lastGoodSearchIndex = 0;

			// The count before parsing, so the code can tell whether this page added anything and
			// can sort only the new entries.
			int numURLs = urlList.Count;
			
			do
			{
				const string startSearchtxt = "class=\"r\">";
				const string urlStartTxt = "href=\"";
				searchResult = pageHTML.IndexOf(startSearchtxt, lastGoodSearchIndex);
				
				if (searchResult >= 0) {
					lastGoodSearchIndex = searchResult + startSearchtxt.Length;
					
					urlPointer = pageHTML.IndexOf(urlStartTxt, lastGoodSearchIndex);
					int urlEnd = pageHTML.IndexOf("\"", urlPointer + urlStartTxt.Length);
					string url = pageHTML.Substring(urlPointer + urlStartTxt.Length, urlEnd - (urlPointer + urlStartTxt.Length));
					
					if (url.StartsWith("http://") && url.Contains("google.com") == false)
						urlList.Add(url);
				}

			} while (searchResult >= 0);

			// Stop, if search didn't return any results.
			if ((numURLs == urlList.Count) || (urlList.Count == 0))
			{
				WriteToTextBox("Search enginge didn't return any results.");
			}
			// The third argument is used as the exclusive end index, so only entries added by this
			// page are reordered.
			sortUrlsByFilters(urlList, numURLs, urlList.Count);
			btnNextHit.Enabled = true;
		}

		// Moves already filtered pages in front of unfiltered pages.
		void sortUrlsByFilters(ArrayList urlArray, int startIndex, int numToSort)
		{
			// Stable move-to-front: URLs whose host is found by FindFilterByDNS are removed and
			// inserted at newIndex in turn. For example, [a, b*, c*] (starred hosts have filters)
			// becomes [b*, a, c] and then [b*, c*, a]. Removing and reinserting at an earlier or
			// equal index leaves the items after n unchanged, so the loop does not skip any.
			if (startIndex < 0) return;
			if (numToSort <= 0) return;

			int newIndex = startIndex;
			for (int n = startIndex; n < numToSort; n++)
			{
				Uri myUri = new Uri(urlArray[n].ToString());
				int curFilter = FindFilterByDNS(myUri.Authority);
				if (curFilter >= 0)
				{
					string tmp = urlArray[n].ToString();

					urlArray.RemoveAt(n);
					urlArray.Insert(newIndex, tmp);
					
					newIndex++;	// Keep order for already sorted items
				}
			}
		}

		#region LyricsManipulationAndStr
		
		public static string FilterWebpage(string htmlcode, SimpleFilterEntry filterToUse)
		{
			int filteredStart;
			// A missing or unfound start string means the cut starts at the beginning of the page.
			// The stop string is searched only after the start string.
			if (filterToUse.startString == null)
				filteredStart = -1;
			else
				filteredStart = htmlcode.IndexOf(filterToUse.startString);

			int tmpIndex;
			if (filteredStart < 0)
			{
				filteredStart = 0;
				tmpIndex = 0;
			}
			else
				tmpIndex = filteredStart + filterToUse.startString.Length;


			int filteredStop;
			if (filterToUse.stopString == null)
				filteredStop = -1;
			else
				filteredStop = htmlcode.IndexOf(filterToUse.stopString, tmpIndex);

			if (filteredStop < 0)
				filteredStop = htmlcode.Length;


			// If the stop string is missing, lies before the start, or leaves nothing in between,
			// the cut runs to the end of the page.
			int filteredLength = filteredStop - tmpIndex;
			if (filteredLength <= 0)
				filteredLength = htmlcode.Length - tmpIndex;
			string filteredLyrics = htmlcode.Substring(tmpIndex, filteredLength);

			StringBuilder outputText = new StringBuilder();
			
			tmpIndex = 0;
			if (filteredLyrics.Length > 0)
			{
				// Strips tags: the text between tags is trimmed and appended, and any tag whose
				// name starts with "br" in any letter case adds a newline. For example, "a<br>b
				// <i>c</i>" gives "a", a newline, then "bc". An unclosed "<" drops everything
				// after it.
				while (tmpIndex < filteredLyrics.Length)
				{
					int startTagBegin = filteredLyrics.IndexOf("<", tmpIndex);
					int tagEnd;
					
					if (startTagBegin < 0)
					{
						startTagBegin = filteredLyrics.Length;
						tagEnd = startTagBegin;
					}
					else
					{
						tagEnd = filteredLyrics.IndexOf(">", startTagBegin + 1);
						if (tagEnd < 0)
						{
							tagEnd = filteredLyrics.Length;
						}
					}
					string tagName="";
					int tmpLength = (tagEnd - startTagBegin - 1);
					if (tmpLength > 0)
						tagName = filteredLyrics.Substring( startTagBegin + 1, tmpLength);
					

					outputText.Append(filteredLyrics.Substring(tmpIndex, startTagBegin-tmpIndex).Trim());

					if (tagName.ToLower().StartsWith("br"))
					{
						outputText.Append(System.Environment.NewLine);
					}
					tmpIndex = tagEnd + 1;

				}
			}
			return (outputText.ToString().Trim());
		}

		
		public void btnNextHit_Click(object sender, System.EventArgs e)
		{
			// Disabled until the download finishes, which stops a second click from starting a
			// second load.
			btnNextHit.Enabled = false;
			DebugOutputLine("Entered NextHit_Click");
			if (nextUrlNum >= urlList.Count)
			{
				DebugOutputLine("No more more URLs in internal list.");
				return;
			}

			// Only the URI is recorded here; nextUrlNum is not advanced until the page arrives.
			curLyrics.lyricsUri = new Uri(urlList[nextUrlNum].ToString());
		
			if (nextUrlNum < urlList.Count)
			{
				LoadLyricsPageStart(curLyrics.lyricsUri.AbsoluteUri);
			}
		}

		public void btnNextHit_Click_Part_two(string result)
		{
			curLyrics.sourceHtml = result;
			// The index advances only after a download completes. When the last candidate has been
			// used, the next results page is fetched synchronously before the current page is
			// filtered.
			nextUrlNum++;

			if (nextUrlNum >= urlList.Count)
			{
				btnNextHit.Enabled = false;
				SearchWebForLyricPages();
			}

			if (curLyrics.sourceHtml.Length == 0)
			{
				WriteToTextBox("Could not load web page. Please click 'Next Result'.");
				return;
			}


			LyricsTextUpdateFromWeb();
			btnNextHit.Enabled = true;
		}
		
		void LyricsTextUpdateFromWeb()
		{
			if (curLyrics.lyricsUri == null)
				return;

			// A negative result means the host has no filter, and the entry at index 0 is used
			// instead.
			int curFilter = FindFilterByDNS(curLyrics.lyricsUri.Authority);
			if (curFilter < 0)
				curFilter = 0;

			SimpleFilterEntry curFilterE = (SimpleFilterEntry)lyricsSimpleFilterList[curFilter];
			WriteToTextBox(FilterWebpage(curLyrics.sourceHtml, curFilterE));

			// Only when the host matched an entry above index 0 is the result trusted enough to be
			// saved as the song's .txt file and used for a timestamp lookup.
			if (curFilter > 0)
			{
				string pathName = pathLyricsStorage + RemoveInvalidFilenameChars(curLyrics.artistTitle) + ".txt";
				File.WriteAllText(pathName, lyricsTextBox.Text, Encoding.Unicode);
				curLyrics.isCleanLyrics = true;
				LoadTimeStamps();
			}
		}
		

		int FindFilterByDNS(string DnsName)
		{
			// Relies on the list being sorted with the same comparer. ArrayList.BinarySearch
			// returns a negative number when the host is absent.
			IComparer myComparer = new mySimpleFilterEntryDNSComparer();
			int indx = lyricsSimpleFilterList.BinarySearch(DnsName, myComparer);
			return indx;
		}

		public class mySimpleFilterEntryDNSComparer : IComparer
		{
		   /// <summary>
		   /// x is always a list element. y is another element during Sort, or the host string
		   /// passed in by BinarySearch. Domain names are compared with String.CompareTo, which is
		   /// culture-sensitive.
		   /// </summary>
		   int IComparer.Compare(Object x, Object y)  
		   {
			   SimpleFilterEntry myEntry1 = (SimpleFilterEntry)x;
			   string y1;
				if (y.GetType() == typeof(SimpleFilterEntry))
					y1 = ((SimpleFilterEntry)y).domainName;
				else
					y1 = (string)y;
			   
				return (myEntry1.domainName.CompareTo(y1));
		   }
		}
		
		#endregion

		private void Form1_Load(object sender, System.EventArgs e)
		{
			ToolTip t = new ToolTip();
			t.SetToolTip(textAdditionalSearchString, "Include some words from the lyrics that you heard.");
		}


		void LoadFiltersFromXML_Click(object sender, System.EventArgs e)
		{
			// Rebuilds the list from filters.xml in the data folder. Read errors are ignored and
			// leave the DataSet empty, so a missing or broken file still ends in the fallback
			// below.
			lyricsSimpleFilterList.Clear();

			string strXMLPath = pathDataStorage + "\\filters.xml";
			DataSet ds = new DataSet();
			try
			{
				ds.ReadXml(strXMLPath);
			}
			catch {}
			
			
			DataTable dt = ds.Tables["Filter"];
			SimpleFilterEntry curFilter = new SimpleFilterEntry();

			if (dt != null)
			{
				foreach (DataRow row in dt.Rows)
				{
					curFilter.domainName = (string)row["Hostname"];
					curFilter.startString = (string)row["StartString"];
					curFilter.stopString = (string)row["StopString"];

					lyricsSimpleFilterList.Add(curFilter);
				}
			}

			// With no usable filter, one entry keeps the whole page body between <body and
			// </body>.
			if (lyricsSimpleFilterList.Count == 0)
			{
				curFilter.domainName = "";
				curFilter.startString = "<body";
				curFilter.stopString = "</body>";
				lyricsSimpleFilterList.Add(curFilter);
			}
			
			// Sorting is needed before FindFilterByDNS can binary-search the list.
			lyricsSimpleFilterList.Sort(new mySimpleFilterEntryDNSComparer());
		}

		void SaveFiltersToXML_Click(object sender, System.EventArgs e)
		{
			// Writes every filter with the schema included. The three columns reject null values,
			// so an entry with a null string fails when its row is added.
			string strXMLPath = pathDataStorage + "\\filters.xml";

			DataSet myDataSet = new DataSet();
			DataTable myTable = myDataSet.Tables.Add("Filter");
			
			DataColumn myCol = new DataColumn ();
			myCol.DataType = typeof(System.String);
			myCol.AllowDBNull = false ;
			myCol.ColumnName = "Hostname" ;
			myTable.Columns.Add(myCol);

			myCol = new DataColumn ();
			myCol.DataType = typeof(System.String);
			myCol.AllowDBNull = false ;
			myCol.ColumnName = "StartString" ;
			myTable.Columns.Add(myCol);

			myCol = new DataColumn ();
			myCol.DataType = typeof(System.String);
			myCol.AllowDBNull = false ;
			myCol.ColumnName = "StopString" ;
			myTable.Columns.Add(myCol);

			foreach (SimpleFilterEntry myFilter in lyricsSimpleFilterList)
			{
				myTable.Rows.Add(
					new object[]{ myFilter.domainName, myFilter.startString, myFilter.stopString });
			}
			
			System.IO.Directory.CreateDirectory(Path.GetDirectoryName(strXMLPath));

			myDataSet.WriteXml(strXMLPath, XmlWriteMode.WriteSchema);
		}
		
		string GetCleanedTitle(string title, bool keepRoundBrackets)
		{
			// UrlDecode turns "+" and %-escapes into characters before underscores become spaces
			// and runs of spaces are collapsed.
			title = HttpUtility.UrlDecode(title);
			
			title = title.Replace("_", " ");
			
			while (title.IndexOf("  ") != -1)
				title = title.Replace("  ", " ");

			string[,] nonkeeplist = {{"[", "]"}, {"{", "}"}, {"<", ">"}};
			string[,] keeplist = {{"(", ")"}, {"[", "]"}, {"{", "}"}, {"<", ">"}};
			 		
			string[,] removelist;
			if (keepRoundBrackets)
			{
				removelist = nonkeeplist;
			}
			else
			{
				removelist = keeplist;
			}

			// Removes each bracketed part, brackets included. An unmatched opening bracket removes
			// everything to the end. For example, "Artist - Song [HQ]" becomes "Artist - Song "
			// and is trimmed at the end.
			for (int n=0; n <= removelist.GetUpperBound(0); n++)
			{
				int i = -1;
				do
				{
					i = title.IndexOf(removelist[n, 0]); // Get next special char
					if (i >= 0)
					{
						// Get other side
						int j = title.IndexOf(removelist[n, 1], i+1);
						int diffChars = ( j - i) + removelist[n, 1].Length;
						if (j == -1)
						{
							j = title.Length;
							diffChars = j - i;
						}
						
						title = title.Remove(i, diffChars);
					}
					
				} while (i != -1);
			}
			
			// Cleanup filename chars
			title = title.Replace("/", " ");
			title = title.Replace("\\", " ");
			// The colon becomes a dash, so "Artist: Song" becomes "Artist- Song" and is then
			// spaced out by the delimiter step below.
			title = title.Replace(":", "-");
			title = title.Replace("*", " ");
			title = title.Replace("?", " ");
			title = title.Replace("\"", " ");
			title = title.Replace("<", " ");
			title = title.Replace(">", " ");
			
			const char delim = '-';
			int lastIndexDelim = -1;

			if (title.Length == 0)
				return "";
			if ((title.Length == 1) && (title[0] == delim))
				return "";
			
			int firstIndexDelim = title.IndexOf(" - ");
			// A title that starts with " - " is trimmed of spaces and dashes at both ends.
			if (firstIndexDelim == 0) title = title.Trim(' ', delim);

			// Only when no " - " exists is the first single dash spaced out: "Artist-Song" becomes
			// "Artist -Song" and then "Artist - Song". A leading dash is removed instead.
			if (firstIndexDelim < 0)
			{
				if (firstIndexDelim == 0)
					DebugOutputLine("Raw title starts with seperator? Should not happen.");
				
				//Make sure there are spaces around other delim characters
				lastIndexDelim = title.IndexOf(delim, lastIndexDelim + 1);
				if (lastIndexDelim >= 0)
				{
					if (lastIndexDelim == 0)
					{
						title = title.Remove(0, 1);
					}
					else
					{
						
						char cActualCharBefore = title[lastIndexDelim-1];
						if (cActualCharBefore.Equals(' ') == false)
						{
							title = title.Insert(lastIndexDelim, " ");
							lastIndexDelim++;
						}
	
						if (lastIndexDelim == title.Length)
						{
							title = title.Remove(lastIndexDelim - 1, 1);
						}
						else if ((lastIndexDelim + 1 < title.Length) && (title[lastIndexDelim+1].Equals(' ') == false))
						{
							title = title.Insert(lastIndexDelim + 1, " ");
						}
					}
				}
			}
				
			title = title.Trim();
			return title;
		}

		public static string GetArtist(string compositeTitle)
		{
			throw (new Exception("Not Yet"));
		}
		
		public static string GetTitle(string compositeTitle)
		{
			throw (new Exception("Not Yet"));
		}

		#region Playback

		void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
		{
			// The player's title is cleaned with round brackets kept, so "(Live)" versions count
			// as different titles.
			string s = "";
			if (myPlayControl != null)
				s = GetCleanedTitle(myPlayControl.GetTitle(), true);
			// Check if title is not the same, if yes, do a search
			if (s != lastTitlePlayed)
			{
				// A fresh container drops the previous song's lyrics and flags. TitleHasChanged
				// may block this tick while it searches the web.
				curLyrics = new CurrentLyricsContainer();
				curLyrics.artistTitle = s;
				lastTitlePlayed = curLyrics.artistTitle;
				LyricsTitleText.Text = curLyrics.artistTitle;
				TitleHasChanged();
			}
			if (curLyrics.artistTitle.Length == 0 || myPlayControl == null)
				return;

			// Detect playback start
			int tmpPlayerStatus = myPlayControl.GetPlayStatus();
			// Only a STOPPED-to-PLAYING transition counts as a playback start.
			if ((lastPlayerStatus == PlayerControl.STOPPED) && (tmpPlayerStatus == PlayerControl.PLAYING))
			{
				InitializePlayback();
			}
			lastPlayerStatus = tmpPlayerStatus;

			// For players that report status, time stops advancing unless they are playing. For
			// others, wall-clock time since the title change is used.
			if (myPlayControl.supportsPlayStatus && (myPlayControl.GetPlayStatus() != PlayerControl.PLAYING))
				return;

			// Update Time
			if (myPlayControl.supportsPlayStatus)
				curLyrics.timeElapsed = myPlayControl.GetPlayTime();
			else
				curLyrics.timeElapsed = (DateTime.Now - startSystemTime).TotalSeconds;

			if (curLyrics.Timestamp > curLyrics.timeElapsed)
			{
				InitializePlayback();
			}
				

			// Splits seconds for display. For example, 125.34 s gives TimeMin 2 and TimeSec 5.34,
			// shown as "02:05.3 s".
			int TimeMin = (int) (curLyrics.timeElapsed / 60d);
			double TimeSec = curLyrics.timeElapsed - (TimeMin*60);

			toolStripStatusLabel1.Text = TimeMin.ToString("00") + ":" + TimeSec.ToString("00.0") + " s";

			lyricsViewControl1.SetTime(curLyrics.timeElapsed);

			if (useMilkdrop == true)
			{
				curLyrics.currentLyricsLine = lyricsViewControl1.GetCurrentLine();
				// Only changed lines are sent, so MilkDrop gets each line once rather than 40
				// times a second.
				if (curLyrics.currentLyricsLine != curLyrics.lastLyricsLine)
				{
					MilkDropController.SendString(curLyrics.currentLyricsLine);
					curLyrics.lastLyricsLine = curLyrics.currentLyricsLine;
				}
			}
			
		}

		void SplitArtistAndTitle(String s, out String artist, out String title)
		{
			// The delimiter position comes from curLyrics.artistTitle rather than s; both callers
			// pass that same string. "Artist - Song" gives delimIndex 6, artist "Artist" and title
			// "Song". A title starting with " - " falls into the else branch.
			int delimIndex = curLyrics.artistTitle.IndexOf(" - ");
			if (delimIndex > 0)
			{
				artist = s.Substring(0, delimIndex);
				title = s.Substring(delimIndex + 3, curLyrics.artistTitle.Length - delimIndex - 3);
			}
			else
			{
				artist = s;
				title = "";
			}
		}
		

		void LoadTimeStamps()
		{
			string pathName;

			// A local .kas file takes priority and is read with the system default encoding. Its
			// timing is merged with the lines currently in the text box.
			pathName = this.pathLyricsStorage + RemoveInvalidFilenameChars(curLyrics.artistTitle) + ".kas";
			if (File.Exists(pathName))
			{
				string strKAS = File.ReadAllText(pathName, Encoding.Default);
				curLyrics.dataL3v2.CreateFromTextAndKas(lyricsTextBox.Lines, strKAS);
				WriteToTextBox(curLyrics.dataL3v2.ToString());
			}
			else
			{
				// The web lookup runs at most once per song, because the flag lives in the
				// per-song container.
				if (!curLyrics.searchedKASonEvilLyrics)
				{
					string strArtist, strTitel;
					
					this.SplitArtistAndTitle(curLyrics.artistTitle, out strArtist, out strTitel);
					string kasFile = this.GetKASFilesFromWeb(strArtist.Trim(), strTitel.Trim());
					if (kasFile.Length > 0)
					{
						curLyrics.dataL3v2.CreateFromTextAndKas(lyricsTextBox.Lines, kasFile);
						WriteToTextBox(curLyrics.dataL3v2.ToString());
					}

					curLyrics.searchedKASonEvilLyrics = true;
				 }
			}
			
			// Whenever the resulting text has a timestamp, it is also stored as an .lrc file,
			// which TitleHasChanged prefers the next time.
			if (Lyrics3v2.FindNextTimestamp(lyricsTextBox.Text, 0).Success)
			{
				pathName = this.pathLyricsStorage + RemoveInvalidFilenameChars(curLyrics.artistTitle) + ".lrc";
				curLyrics.dataL3v2.WriteToLrcFile(pathName);
			}
			
		}

		void SwitchToPlaybackView()
		{
			splitContainer2.Panel1Collapsed = false;
		}
		
		void SwitchToEditView()
		{
			splitContainer2.Panel1Collapsed = false;
		}

		void TitleHasChanged()
		{
			String pathName;
			string strData;
			// Restarts the wall-clock fallback and clears the extra search words for the new song.
			startSystemTime = DateTime.Now;
			textAdditionalSearchString.Text = "";
			if (curLyrics.artistTitle.Length > 0)
			{
				resetSeachParameters();
				
				// Lookup order: the .lrc file, then the .txt file, then a web search.
				pathName = this.pathLyricsStorage + RemoveInvalidFilenameChars(curLyrics.artistTitle) + ".lrc";
				if(File.Exists(pathName))
				{
					strData = File.ReadAllText(pathName);
					curLyrics.dataL3v2.ParseFromText(strData, true);
					WriteToTextBox(curLyrics.dataL3v2.ToString());
					curLyrics.isCleanLyrics = true;
				}
				else
				{
					pathName = this.pathLyricsStorage + RemoveInvalidFilenameChars(curLyrics.artistTitle) + ".txt";
					
					// Check if we have personal lyrics in User Storage.
					if (File.Exists(pathName))
					{
						WriteToTextBox(File.ReadAllText(pathName));
						curLyrics.isCleanLyrics = true;
						if (!Lyrics3v2.FindNextTimestamp(lyricsTextBox.Text, 0).Success)
						{
							LoadTimeStamps();
						}
						else
						{
							// Reached only when no .lrc file exists, so the copy does not collide
							// with an existing file. A .txt file that already has timestamps is
							// promoted to .lrc.
							File.Copy(pathName, this.pathLyricsStorage + RemoveInvalidFilenameChars(curLyrics.artistTitle) + ".lrc");
						}
					}
					else
					{
						// searchForLyrics_Click already starts the first download. The call after
						// it finds the download flag reset and returns without loading anything.
						searchForLyrics_Click(this, EventArgs.Empty);
						btnNextHit_Click(this, EventArgs.Empty);
					}
				}
			}
			
			// The lyrics view shares the container's data object, so later parsing shows up there.
			lyricsViewControl1.lyricsData = curLyrics.dataL3v2;
			
			if (Lyrics3v2.FindNextTimestamp(lyricsTextBox.Text, 0).Success && curLyrics.isCleanLyrics )
			{
				SwitchToPlaybackView();
			}
			else
			{
				SwitchToEditView();
			}
		}
		
		void InitializePlayback()
		{
		
		}
		#endregion

		void FilterEditor_Click(object sender, System.EventArgs e)
		{
			FilterEditorForm filterEditor = new FilterEditorForm();
			filterEditor.htmlSrc = curLyrics.sourceHtml;

			SimpleFilterEntry curFilter = new SimpleFilterEntry();

			// The editor needs a page that came from the web, since it edits the filter for that
			// page's host.
			if (curLyrics.lyricsUri == null)
			{
				MessageBox.Show("Filter Editor can only be used if the lyrics was just downloaded from the web.");
				return;
			}
		
			int curFilterIndex = FindFilterByDNS(curLyrics.lyricsUri.Authority);
			// Index 0 is treated like a missing filter, so its host gets a new entry instead of
			// being edited.
			if (curFilterIndex > 0)
				curFilter = (SimpleFilterEntry)lyricsSimpleFilterList[curFilterIndex];

			curFilter.domainName = curLyrics.lyricsUri.Authority;
			curFilter.fullUrl = curLyrics.lyricsUri.AbsoluteUri;

			filterEditor.Filter = curFilter;

			DialogResult dr = filterEditor.ShowDialog();
			
			if (dr == DialogResult.OK)
			{
				curFilter = filterEditor.Filter;

				// Just modified an entry.
				if (curFilterIndex > 0)
				{
					
					// Start and stop strings are compared ignoring case. An edit that only changes
					// letter case counts as unchanged and is not saved.
					if ((((SimpleFilterEntry)lyricsSimpleFilterList[curFilterIndex]).startString.Equals(curFilter.startString, StringComparison.InvariantCultureIgnoreCase) == true) &&
						(((SimpleFilterEntry)lyricsSimpleFilterList[curFilterIndex]).stopString.Equals(curFilter.stopString, StringComparison.InvariantCultureIgnoreCase) == true))
					{
						return;
					}
					
					// Replacing in place keeps the sort order, because the domain name is the
					// same.
					lyricsSimpleFilterList[curFilterIndex] = curFilter;
					
				}
				else
				{
					lyricsSimpleFilterList.Add(curFilter);
					// A new entry breaks the sort order, so the list is sorted again before the
					// next binary search.
					lyricsSimpleFilterList.Sort(new mySimpleFilterEntryDNSComparer());
				}

				SaveFiltersToXML_Click(this, EventArgs.Empty);
				// Saves first, then runs the current page through the new filter, which may also
				// store it as .txt.
				LyricsTextUpdateFromWeb();

				if (curConfig.useWebCommunity == true)
				{
					DialogResult res = MessageBox.Show("You just created or edited a filter. Do you want to share the new filter and upload it to HyperLyrics?", "Upload new filter?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if (res == DialogResult.Yes)
					{
						curLyrics.dataL3v2.CreateKAS(curLyrics.songLength, curLyrics.dataL3v2.headerLrcAuthor);
						WebCommunity myWebCommunity = new WebCommunity();
						DebugOutputLine("Uploading Filter:" + myWebCommunity.UploadFilter(curConfig.urlHlServer + "upload_filter.php", curFilter));
					}
				}
			}
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			AboutForm aboutForm = new AboutForm();
			aboutForm.ShowDialog();
		}


		#region KAS-FileDownload
		
		private string RemoveInvalidFilenameChars(string filename)
		{
			// Strips the characters Path.GetInvalidPathChars reports, plus "*", before a title is
			// used as a file name.
			char[] invalidChars = System.IO.Path.GetInvalidPathChars();
			foreach (char ch in invalidChars)
			{
				filename = filename.Replace(ch.ToString(), "");
			}
			char[] invalidChars2 = {'*'};
			foreach (char ch2 in invalidChars2)
			{
				filename = filename.Replace(ch2.ToString(), "");
			}
			return (filename);
		}
		
		private string GetKASFilesFromWeb(string artist, string titel)
		{
			// Synchronous request to the karaoke service. Besides the requested song, the method
			// saves any other songs listed on the reply page as .kas files.
			string strUrl = "http://www.evillabs.sk/evillyrics/getkaraoke.php?artist=" + HttpUtility.UrlEncode(artist) + "&song=" + HttpUtility.UrlEncode(titel);

			string strResp = LoadPage(strUrl);
			int searchNotFound = strResp.IndexOf("Evil Lyrics - no karaoke file for", 0, StringComparison.InvariantCultureIgnoreCase);
			int lastSegmentIndex = strResp.IndexOf("</HEAD>", 0, StringComparison.InvariantCultureIgnoreCase);
			// Stupid error checks.
			if (lastSegmentIndex == -1)
			{
				return ("");
			}
			// The "no karaoke file" phrase counts only if it appears before the </HEAD> tag; a
			// reply without </HEAD> is rejected earlier.
			if (((searchNotFound != -1) && (lastSegmentIndex > searchNotFound)) == true)
			{
				toolStripInfoText.Text = "No karaoke information found on the web.";
				return("");
			}
					
			string kasData = "";
			string startstr = "elkas://";
			int first = strResp.IndexOf(startstr, 0 , StringComparison.InvariantCultureIgnoreCase);
			int others = strResp.IndexOf("other by the same artist", StringComparison.InvariantCultureIgnoreCase);
			if (first == -1)
				return ("");
			
			bool suggestionFound = false;
			if (others != -1)
			{
				if (first < others)
					suggestionFound = true;
			}
			else
				suggestionFound = true;
			
			if (suggestionFound == true)
			{
				searchNotFound = strResp.IndexOf("\"", first) - first - startstr.Length;
				if (searchNotFound < 0)
					return("");
	
				kasData = elkasToKas(strResp.Substring(first+startstr.Length, searchNotFound));
			}
			
			string path;
			if (kasData.Length > 0)
			{
				// Saved as "artist - title.kas", built from the trimmed parts, overwriting any
				// existing file.
				path = pathLyricsStorage + artist + " - " + titel + ".kas";
				System.IO.Directory.CreateDirectory(Path.GetDirectoryName(path));
				System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
				System.IO.StreamWriter sw= new System.IO.StreamWriter(fs, System.Text.Encoding.Unicode);
				
				sw.Write(kasData);
				sw.Close();
				fs.Close();
			}
			
			
			// Try to get others by the same artist etc.
			int next_artist_text = 0;
		
			int nextResult = others;
			string startFilename = "getkaraoke.php?";
			string artistStr = "&artist=";
			string songStr = "&song=";
			string findNextSongTitle = "&song=";
			string findNextSongEnd = "\"";
			
			if (others != -1)
			{
				do
				{
					next_artist_text = strResp.IndexOf(startFilename, nextResult);
	
					if (next_artist_text > 0)
					{
						// Parse Artist and Title
						int fn_artist = strResp.IndexOf(artistStr, next_artist_text, StringComparison.InvariantCultureIgnoreCase);
						if (fn_artist == -1) break;
						int fn_songend = strResp.IndexOf(songStr, fn_artist, StringComparison.InvariantCultureIgnoreCase);
						if (fn_songend == -1) break;
	
						int fn_titelStart = strResp.IndexOf(findNextSongTitle, next_artist_text, StringComparison.InvariantCultureIgnoreCase);
						if (fn_titelStart == -1) break;
						int fn_titelEnd = strResp.IndexOf(findNextSongEnd, fn_titelStart, StringComparison.InvariantCultureIgnoreCase);
						if(fn_titelEnd == -1) break;
	
						string tmpArtist = strResp.Substring(fn_artist + artistStr.Length, fn_songend - fn_artist - artistStr.Length);
						string tmpSongTitle = strResp.Substring(fn_titelStart + findNextSongTitle.Length, fn_titelEnd - fn_titelStart - findNextSongTitle.Length);
	
						// Find Link
	
						first = strResp.IndexOf(startstr, fn_titelEnd, StringComparison.InvariantCultureIgnoreCase);
						if (first == -1) break;
	
						lastSegmentIndex = strResp.IndexOf("\"", first);
						searchNotFound = lastSegmentIndex - first - startstr.Length;
						if (searchNotFound < 0) break;
						
						// Continues the next search after this link's closing quote, so each link
						// is handled once.
						nextResult = lastSegmentIndex;

						string tmp_kasData = elkasToKas(strResp.Substring(first + startstr.Length, searchNotFound));
						if (tmp_kasData.Length > 0)
						{
							path = pathLyricsStorage + (tmpArtist + " - " + tmpSongTitle).Replace('/', ' ').Replace('\\', ' ') + ".kas";
							// Extra songs never overwrite existing files, unlike the requested
							// song above.
							if (File.Exists(path) == false)
							{
								System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read);
								System.IO.StreamWriter sw= new System.IO.StreamWriter(fs, System.Text.Encoding.Unicode);
								
								sw.Write(tmp_kasData);
								sw.Close();
								fs.Close();
							}
						}
					}
					
				} while ((next_artist_text != -1) && (nextResult < strResp.Length));
			}
			
			return (kasData);
		}
		
		private string elkasToKas(string elkasData)
		{
			string[] strArr;
			// Expects exactly four ";"-separated fields and drops the second; "a;b;c;d" becomes
			// "a;c;d". Any other field count returns an empty string.
			strArr = elkasData.Split(new string[] { ";" }, StringSplitOptions.None);
			if (strArr.Length != 4)
			{
				return ("");
			}
			return (strArr[0] + ";" + strArr[2] + ";" + strArr[3]);
		}

		#endregion
		
		private void configToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ConfigForm myConfigForm = new ConfigForm();
			// The dialog edits a deep copy, so Cancel leaves the running configuration untouched.
			// On OK, the settings are applied before they are saved.
			myConfigForm.newConfig = this.curConfig.DeepClone();
			
			DialogResult res = myConfigForm.ShowDialog();
			if (res == DialogResult.OK)
			{
				this.curConfig = myConfigForm.newConfig;
				ApplyConfigurationChanges();
				this.curConfig.SaveToXML(pathDataStorage);
			}
		}
		
		void ApplyConfigurationChanges()
		{
			try
			{
				// Font values that GDI+ rejects fall back to the default control font. The lyrics
				// view always uses the same font as the text box.
				lyricsTextBox.Font =new Font(curConfig.mainFontName, (float)curConfig.mainFontSize, curConfig.mainFontStyle);
			}
			catch
			{
				lyricsTextBox.Font = Control.DefaultFont;
			}
			lyricsViewControl1.LyricsFont = lyricsTextBox.Font;
		}
		
		
		private void tableLayoutPanel1Inner_Paint(object sender, PaintEventArgs e)
		{
			
		}

		private void lyricsTextBox_TextChanged(object sender, EventArgs e)
		{
			if (lyricsChangeTimer == null)
			{
				lyricsChangeTimer = new System.Windows.Forms.Timer();
				lyricsChangeTimer.Interval = 1000;
				lyricsChangeTimer.Tick += new System.EventHandler(lyricsChangeTimer_Tick);
			} 
			// Each edit restarts the one-second timer, so the tick fires only after a second
			// without typing.
			lyricsChangeTimer.Stop();
			lyricsChangeTimer.Start();
		}

		private void lyricsChangeTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first makes the timer one-shot. The text is then parsed, the normalized
			// form written back without triggering this handler again, and the result saved.
			lyricsChangeTimer.Stop();
			toolStripInfoText.Text = "Text changed " + DateTime.Now.ToString();
			curLyrics.isCleanLyrics = true;
			curLyrics.dataL3v2.ParseFromText(lyricsTextBox.Text, false);
			WriteToTextBox(curLyrics.dataL3v2.ToString());
			SaveLyrics();
		}
		
		public void WriteToTextBox(string str)
		{
			this.UIThread(delegate { 
				// The handler is detached during the write, so programmatic text changes do not
				// start the save debounce.
				lyricsTextBox.TextChanged -= textChangedEventHandler;
				lyricsTextBox.Text = str;
				lyricsTextBox.SelectionLength = 0;
				lyricsTextBox.TextChanged += textChangedEventHandler;
			});
		}
		
		void SaveLyrics()
		{
			string pathName;
			// Text with any timestamp is saved as .lrc from the parsed data; plain text is saved
			// as .txt in UTF-16.
			if (Lyrics3v2.FindNextTimestamp(lyricsTextBox.Text, 0).Success)
			{
				pathName = this.pathLyricsStorage + RemoveInvalidFilenameChars(curLyrics.artistTitle) + ".lrc";
				curLyrics.dataL3v2.WriteToLrcFile(pathName);
			}
			else
			{
				pathName = this.pathLyricsStorage + RemoveInvalidFilenameChars(curLyrics.artistTitle) + ".txt";
				File.WriteAllText(pathName, lyricsTextBox.Text, Encoding.Unicode);
			}
		}

		private void debugOutputToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.showDebugOutput = debugOutputToolStripMenuItem.Checked;
			DebugOutputLine("Debug Log");
		}

		private void homepageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start("http://www.hyperlyrics.example");
		}

		private void clearTimestampsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DialogResult res = MessageBox.Show("Do you really want to delete the timestamps in the current lyrics?", "HyperLyrics", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			
			if (res == DialogResult.No)
				return;
				
			curLyrics.dataL3v2.DeleteTimeStamps();
			// Assigns Text directly rather than through WriteToTextBox, so TextChanged fires and
			// the debounce saves the cleared lyrics a second later.
			lyricsTextBox.Text = curLyrics.dataL3v2.ToString();
		}
		
		void timerBackgroundSrv_Tick(object sender, EventArgs e)
		{
			// Runs every second, so players started or closed after launch are picked up.
			FindMediaPlayer();
			
			toolStripProgressBar1.Value  = 0;
			
			if (myPlayControl == null)
			{
				toolStripInfoText.Text = "No supported media player running.";
			}
		}

		private void Form1_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Only a Windows Media Player controller needs an explicit detach when the window
			// closes.
			if (myPlayControl != null && myPlayControl.GetType().Equals(typeof(WMPRemoteControl)))
			{
				((WMPRemoteControl)myPlayControl).DetachFromWMP();
			}
		}

		private void RecMode_Click(object sender, EventArgs e)
		{
			if (lyricsTextBox.Lines.Length == 0)
			{
				MessageBox.Show("Please enter some lyrics first.");
				return;
			}

			// The explanation is shown once; the flag lives in curConfig and is written to disk
			// only when the configuration is saved.
			if (curConfig.showedRecordModeExplanation == false)
			{
				curConfig.showedRecordModeExplanation = true;
				MessageBox.Show("Now you are in record mode. Play your song, and just when the very beginning of" +
					" a lyrics line is sung, press space and the current time will be inserted into the text. " +
					"The cursor will automatically go to the next line. Click this button again to leave " +
					"recording mode."
					);
			}

			if (m_RecModeRunning == true)
			{
				button1.FlatStyle = FlatStyle.Standard;
				lyricsTextBox.ReadOnly = false;
				m_RecModeRunning = false;
				// Calling the TextChanged handler by hand starts the debounce, so the timestamps
				// recorded in this session are parsed and saved.
				textChangedEventHandler.Invoke(sender, e);
			}
			else
			{
				button1.FlatStyle = FlatStyle.Flat;
				m_RecModeRunning = true;
				lyricsTextBox.Focus();
				lyricsTextBox.SelectionLength = 0;
				lyricsTextBox.SelectionStart = 0;
				// Read-only mode stops Space from typing a character; lyricsTextBox_KeyDown
				// inserts the timestamp instead.
				lyricsTextBox.ReadOnly = true;
			}
		}
		
		int TextBoxPositionToLine(TextBox textBox, int pos)
		{
			int textFindPos = 0;
			int curLine = 0;
			int lineFeedPos = 0;
			
			if (pos < 0)
				return -1;
			
			do
			{
				lineFeedPos = textBox.Text.IndexOf(Environment.NewLine, textFindPos);
				if ((textFindPos <= pos) && (pos < lineFeedPos + Environment.NewLine.Length))
					break;
				
				if (lineFeedPos == -1)
					break;
				
				curLine++;
				textFindPos = lineFeedPos + Environment.NewLine.Length;

			} while (lineFeedPos != -1);
			
			if (lineFeedPos == -1)
			{
				//if pos is in last line
				if (pos <= textBox.Text.Length)
					return (curLine);
				// Else out of bounds
				return (-1);
			}
			
			return (curLine);
		}
		
		int TextBoxLineToPosition(TextBox textBox, int line)
		{
			if (line < 0)
				return -1;
			if (line >= textBox.Lines.Length)
				return -1;
			
			int resultPosition = 0;
			int wanted_line = 0;
			while (wanted_line < line)
			{
				resultPosition += textBox.Lines[wanted_line].Length + Environment.NewLine.Length;
				wanted_line++;
			}
			
			return resultPosition;
		}
		
		private void lyricsTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (lyricsTextBox.Lines.Length == 0)
				return;

			// Only Space in REC mode acts. It inserts "[time] " at the caret, which is always at a
			// line start here, unless that line is empty.
			if ((e.KeyCode == Keys.Space) && (m_RecModeRunning == true))
			{
				int cursorPosition = lyricsTextBox.SelectionStart;
				
				int curLineNum = TextBoxPositionToLine(lyricsTextBox, cursorPosition);

				// Current Line empty => skip it!
				if (lyricsTextBox.Lines[curLineNum].Length != 0)
				{
					StringBuilder sb = new StringBuilder(lyricsTextBox.Text.Length + 15);
					
					sb.Append(lyricsTextBox.Text.Substring(0, cursorPosition));
					sb.Append("[" + Lyrics3v2.TimeToString(curLyrics.timeElapsed) + "] ");
					sb.Append(lyricsTextBox.Text.Substring(cursorPosition, lyricsTextBox.Text.Length - cursorPosition));
					WriteToTextBox(sb.ToString());
				}
				
				// Goto next line
				curLineNum++;
				
				// Skip empty lines
				for (; (curLineNum < (lyricsTextBox.Lines.Length - 1)) &&
				       (lyricsTextBox.Lines[curLineNum].Length == 0);
				     curLineNum++);

				// Line may not be empty
				if (curLineNum >= lyricsTextBox.Lines.Length - 1)
					curLineNum = lyricsTextBox.Lines.Length - 1;

				
				int curLineNumScroll = curLineNum + 3;
				if (curLineNumScroll >= lyricsTextBox.Lines.Length)
					curLineNumScroll = lyricsTextBox.Lines.Length - 1;
				
				// Set Cursor At Current Line
				lyricsTextBox.SelectionStart = TextBoxLineToPosition(lyricsTextBox, curLineNumScroll);
				lyricsTextBox.SelectionLength = 0;
				lyricsTextBox.ScrollToCaret();
				
				lyricsTextBox.SelectionStart = TextBoxLineToPosition(lyricsTextBox, curLineNum);

			}
		}

		// ToolbarEvents

		private void btnMilkDrop_Click(object sender, System.EventArgs e)
		{
			if (myPlayControl != null)
			{
				// A running player other than Winamp blocks the toggle. useMilkdrop is what
				// TimerEventProcessor checks before sending lines.
				if (myPlayControl.GetType() != typeof(WinampControl))
				{
					MessageBox.Show("Winamp 5 has to be running to use this feature.");
					return;
				}
			}
			if (useMilkdrop == false)
			{
				((WinampControl)myPlayControl).StartMilkDrop();
				useMilkdrop = true;
				btnMilkDrop.FlatStyle = FlatStyle.Flat;
			}
			else
			{
				btnMilkDrop.FlatStyle = FlatStyle.Standard;
				useMilkdrop = false;
				if(myPlayControl != null)
					((WinampControl)myPlayControl).StopMilkDrop();
			}
		}

		public void SetToolTipText(string s)
		{
			this.UIThread(delegate { 
				toolStripInfoText.Text = s;
			});
		}

		private void btnUploadKas_Click(object sender, System.EventArgs e)
		{
		}

		private void rateKasGood_Click(object sender, System.EventArgs e)
		{

		}

		private void rateKasBad_Click(object sender, System.EventArgs e)
		{

		}

		private void kASViewerToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			KasViewer kasViewer = new KasViewer();
			kasViewer.ShowDialog();
		}

		private void rateFilterGood_Click(object sender, System.EventArgs e)
		{

		}

		private void rateFilterBad_Click(object sender, System.EventArgs e)
		{

		}

		private void quickIntroductionToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			QuickIntroduction qi = new QuickIntroduction();
			qi.ShowDialog();
		}

		private void textAdditionalSearchString_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter in the extra-words box runs a new search with the current title.
			if (e.KeyChar == '\r')
			{
				searchForLyrics_Click(this, EventArgs.Empty);
			}

		}

		private void LyricsTitleText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				// Treats a typed title like a new track. lastTitlePlayed is left unchanged, so the
				// typed title stays until the player's own title changes.
				curLyrics = new CurrentLyricsContainer();
				curLyrics.artistTitle = LyricsTitleText.Text;
				TitleHasChanged();
			}
		}

		private void uploadKASToEvilLyricsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string strArtist, strTitel;
			this.SplitArtistAndTitle(curLyrics.artistTitle, out strArtist, out strTitel);
			// Sends the split artist and title, the KAS body, the song length truncated to whole
			// units and the source URL (or null), then shows the service's reply in the status
			// bar.
			toolStripInfoText.Text = EvilLyricsWeb.UploadEKAS(strArtist.Trim(), strTitel.Trim(), curLyrics.dataL3v2.GetKASBody(),
				(int)curLyrics.songLength, curLyrics.lyricsUri == null ? null : curLyrics.lyricsUri.AbsoluteUri);
		}

		private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string strHyperlocHomepage = LoadPage("http://hyperlyrics.example/index.php?p=1_2_HyperLyrics-download");
			const string HyperlocRegex = @"HyperLyrics(\d{1,}.\d{2,})_Installer.zip";
			// With one capture group, exactly one match splits the page into three parts, and the
			// middle part is the version text. "HyperLyrics1.23_Installer.zip" yields "1.23".
			string[] searchRes = Regex.Split(strHyperlocHomepage,
	                            HyperlocRegex,
	                            RegexOptions.IgnoreCase);
			if (searchRes.Length == 3)
			{
				double webVer = -1;
				if (!double.TryParse(searchRes[1], out webVer))
				{
					webVer=-1;
				}
				string locVerTmp = Application.ProductVersion.Substring(0, 3) + Application.ProductVersion[4];
				double locVer = 0;
				if (!double.TryParse(locVerTmp, out locVer))
				{
					locVer = -1;
				}
				if (webVer > locVer)
				{
					System.Diagnostics.Process.Start("http://www.hyperlyrics.example");
				}
				else
				{
					MessageBox.Show("You already have the newest version.");
				}
			}
			else
			{
				MessageBox.Show("Error during update check. Please do a manual update from the homepage.");
			}
		}
	}
}
