using System;

namespace HyperLyrics
{
	/// <summary>
	/// Common interface for a media player backend; GetPlayStatus returns playStatus values cast to
	/// int.
	/// </summary>
	public abstract class PlayerControl
	{
		public abstract bool Stop();
		public abstract bool Play();
		public abstract string GetTitle();
		public abstract bool IsPlayerRunning();
		public abstract int GetPlayStatus();
		public abstract double GetPlayTime();
		public abstract bool supportsPlayStatus
		{
			get;
		}
		public abstract void CleanUp();
	}

	/// <summary>
	/// Every constructor call throws, so no instance of this class can be created.
	/// </summary>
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
				m_mainForm.Invoke(this.m_mainForm.m_DelegateAddString, new Object[] { msg });

				// Check if the thread should terminate
				if (m_EventStop.WaitOne(0, true))
				{
					m_EventStopped.Set();
					return;
				}
			}
			// Work finished
			m_mainForm.Invoke(this.m_mainForm.m_DelegateThreadFinished);
		}
	}
}
