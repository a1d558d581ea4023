/*
 * Drives Windows Media Player through a remoted player control hosted on a form that is never
 * shown, translating its play state, position and media info into the PlayerControl contract.
 * Construction attaches the control, records the first running WMPLAYER process and subscribes to
 * the SwitchedToControl event. When that event fires, closing runs asynchronously and is
 * marshalled back to the form's thread. There it stops and closes the player, releases the control
 * and form, and then asks the player process to exit, killing it if it has not. Queries check for
 * a released control and fall back to empty, zero or NO_STATUS.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WMPRemote;
using WMPLib;
using System.Windows.Forms;

namespace HyperLyrics
{
    /**
     * Controls Windows Media Player
     */
    partial class WMPRemoteControl : PlayerControl
    {
        private static String WmpProcessName = "WMPLAYER";

        public Process WMPProcess;
        private RemotedWindowsMediaPlayer wmpRemoteInstance;
        private Form myHiddenForm;
        _WMPOCXEvents_SwitchedToControlEventHandler mySwitchToDelegate;
        DelegateCloseWMP myDelegateCloseWMP;

        public delegate void DelegateCloseWMP();

        public WMPRemoteControl()
        {
			// Check if the Wmp reference is passed
			if (wmpRemoteInstance != null)
				return;			
            AttachToWMP();
        }

        /// <summary>
        /// Hosts the remoted player on a hidden form and keeps the player's process.
        /// </summary>
        private void AttachToWMP()
        {
            myHiddenForm = new Form();
            myHiddenForm.ShowInTaskbar = false;
            wmpRemoteInstance = new RemotedWindowsMediaPlayer();
            myHiddenForm.Controls.Add(wmpRemoteInstance);
            // Reading the handle creates it, which sites the control without showing the form.
            IntPtr hiddenFormHandle = myHiddenForm.Handle;

            // Only the first process with that name is kept; if none is running, WMPProcess stays
            // null.
            Process[] processlist = Process.GetProcessesByName(WmpProcessName);
            if (processlist.Length > 0)
                WMPProcess = processlist[0];

            // The delegate is stored so the same instance can be unsubscribed in
            // FreeWMPReferences.
            mySwitchToDelegate = new _WMPOCXEvents_SwitchedToControlEventHandler(SwitchedToControl);
            wmpRemoteInstance.Player.SwitchedToControl += mySwitchToDelegate;
            myDelegateCloseWMP = new DelegateCloseWMP(CloseWMP);
        }

        private void SwitchedToControl()
        {
            // BeginInvoke runs CloseWMP on a thread-pool thread, so the event handler returns
            // before the player is torn down.
            myDelegateCloseWMP.BeginInvoke(null, null);
        }

        private void CloseWMP()
        {				
			// Calls arriving off the form's thread re-enter CloseWMP through Invoke, so all
			// teardown happens on the thread that created the control.
			if (myHiddenForm.InvokeRequired) 
			{
       		    myHiddenForm.Invoke(new MethodInvoker(CloseWMP));
				return;
			}

            wmpRemoteInstance.Player.controls.stop();

            wmpRemoteInstance.Player.close();

            FreeWMPReferences();

            // A close request comes first; Kill is used only if the process is still alive
            // immediately after it.
            if (!WMPProcess.HasExited)
                WMPProcess.CloseMainWindow();

            if (!WMPProcess.HasExited)
                WMPProcess.Kill();

            WMPProcess = null;
        }

        private void FreeWMPReferences()
        {
            wmpRemoteInstance.Player.SwitchedToControl -= mySwitchToDelegate;
            myHiddenForm.Controls.Remove(wmpRemoteInstance);			
            myHiddenForm.Close();
            myHiddenForm.Dispose();            
            wmpRemoteInstance.Dispose();
            // Nulling the field makes DetachFromWMP and the query methods treat the player as
            // released.
            wmpRemoteInstance = null;
        }

        public void DetachFromWMP()
        {
			if 	(wmpRemoteInstance == null) 
				return;
		
			FreeWMPReferences();
		}
		
        public override bool Stop()
        {
			if (wmpRemoteInstance != null && wmpRemoteInstance.Player != null)
	            wmpRemoteInstance.Player.controls.stop();
			return true;
        }

        public override bool Play()
        {
			if (wmpRemoteInstance != null && wmpRemoteInstance.Player != null)
				wmpRemoteInstance.Player.controls.play();
			return true;
        }

        public override string GetTitle()
        {
			String res = "";
			
			try 
			{
				if ((wmpRemoteInstance == null) || (wmpRemoteInstance.Player == null))	return res;

                WMPLib.IWMPMedia nowPlaying = wmpRemoteInstance.Player.currentMedia;
                if (nowPlaying == null) return "";
                String artist = nowPlaying.getItemInfo("artist");
                res = nowPlaying.getItemInfo("title");
                // Artist "A" and title "T" give "A - T"; an empty artist leaves just the title.
                if (artist.Length > 0)
                    res = artist + " - " + res;
			} 
			catch (Exception) 
			{
				//do nothing wmpRemoteInstance.Player maybe not ready
			}
			return res;
        }

        public override bool IsPlayerRunning()
        {
			return IsPlayerRunningStatic();
        }

        public static bool IsPlayerRunningStatic()
        {
            Process[] processlist = Process.GetProcessesByName(WmpProcessName);
            if (processlist.Length > 0)
            {
                return true;
            }
            return false;
        }
		
		public override int GetPlayStatus()
		{
			// If reading playState throws, the status stays undefined and maps to NO_STATUS.
			WMPPlayState wmpPlayStatus = WMPPlayState.wmppsUndefined;
			try 
			{
                wmpPlayStatus = wmpRemoteInstance.Player.playState;
			} 
			catch 
			{
				//do nothing wmpRemoteInstance.Player maybe not ready
			}
			
			switch (wmpPlayStatus)
			{
				case WMPPlayState.wmppsPaused: return PAUSED;
				case WMPPlayState.wmppsStopped: return STOPPED;
				case WMPPlayState.wmppsPlaying: return PLAYING;
				default: return NO_STATUS;
			}			
		}
		
		public override double GetPlayTime()
		{
			if (wmpRemoteInstance == null) return 0;
            return wmpRemoteInstance.Player.controls.currentPosition;
		}
		
		public String GetMediaFileName()
		{
			if (wmpRemoteInstance == null) return "";
			return wmpRemoteInstance.Player.controls.currentItem.sourceURL;
		}
		
		public override bool supportsPlayStatus
		{
			get
			{
				return true;
			}	
		}
		
		public override void CleanUp()
		{
			// do nothing here
		}				

    }		
}
