/*
 * Defines the abstract contract a media-player backend fulfils: transport commands, title and
 * position queries, and a play status reported as one of four integer constants that the
 * playStatus enum mirrors. Two further classes hold a form reference and drive it. One calls the
 * form's next-hit handler from a timer event. The other runs ten one-second steps, posting
 * progress to the form and checking a stop event between steps.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using WMPLib;
using WMPRemote;

namespace HyperLyrics
{
    abstract public class PlayerControl
    {
        public const int STOPPED = 0;
        public const int PLAYING = 1;
        public const int PAUSED = 2;
        public const int NO_STATUS = -1;

        abstract public bool Stop();
        abstract public bool Play();
        abstract public string GetTitle();
        abstract public bool IsPlayerRunning();
        abstract public bool supportsPlayStatus
        {
            get;
        }
        abstract public int GetPlayStatus();
        abstract public double GetPlayTime();
        abstract public void CleanUp();

        /// <summary>
        /// The base version reports false. It is static, so derived classes hide it with their own
        /// static method rather than override it.
        /// </summary>
        public static bool IsPlayerRunningStatic()
        {
            return false;
        }
    }

    /// <summary>
    /// Play states with the values of PlayerControl's constants.
    /// </summary>
    public enum playStatus
    {
        UNKNOWN = PlayerControl.NO_STATUS,
        STOPPED = PlayerControl.STOPPED,
        PLAYING = PlayerControl.PLAYING,
        PAUSED = PlayerControl.PAUSED
    }

	internal class BackgroundServices
	{
		public bool getNextResult;
		Form1 mainForm;

		public BackgroundServices(Form1 form)
		{
			mainForm = form;
			throw new Exception("This class it not used right now");
		}

		private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
		{
			if (getNextResult)
			{
				mainForm.btnNextHit_Click(this, EventArgs.Empty);
			}

			throw new Exception("This class it not used right now");
		}
	}
	class WebPageProcessNotUsed
	{
		private System.Threading.ManualResetEvent m_EventStop;
		private System.Threading.ManualResetEvent m_EventStopped;
		private Form1 m_mainForm;

		public WebPageProcessNotUsed(System.Threading.ManualResetEvent eventStop,
			System.Threading.ManualResetEvent eventStopped, Form1 form)
		{
			m_EventStop = eventStop;
			m_EventStopped = eventStopped;
			m_mainForm = form;
		}

		// Thread method that simulates a long process
		public void DoWork()
		{
			for (int index = 1; index <= 10; index++)
			{
				// Simulate a delay
				string msg = "Step number " + index.ToString() + " executed";
				System.Threading.Thread.Sleep(1000);
				// Invoke marshals the message onto the form's UI thread and waits for the delegate
				// to run there.
				m_mainForm.Invoke(this.m_mainForm.m_DelegateAddString, new Object[] { msg });

				// Check if the thread should terminate
				if (m_EventStop.WaitOne(0, true))
				{
					// Setting the stopped event before returning lets whoever set the stop event
					// wait for the worker to exit.
					m_EventStopped.Set();
					return;
				}
			}
			// Work finished
			m_mainForm.Invoke(this.m_mainForm.m_DelegateThreadFinished);
		}
	}
}
