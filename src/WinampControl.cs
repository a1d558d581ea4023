using System;
using System.Collections.Generic;
using System.Text;

namespace HyperLyrics
{
	/// <summary>
	/// Drives the player by finding its main window by class name and sending it WM_COMMAND and
	/// WM_USER messages; each call looks the window up again.
	/// </summary>
	public class WinampControl : PlayerControl
	{
		const string winampWindowName = "Winamp v1.x";
		const int WM_COMMAND = 0x0111;

		//--- BEGIN Winamp WM_COMMAND message enumeration ---
		const int WA_NOTHING = 0;
		const int WA_PREVTRACK = 40044;
		const int WA_PLAY = 40045;
		const int WA_PAUSE = 40046;
		const int WA_STOP = 40047;
		const int WA_NEXTTRACK = 40048;
		const int WA_VOLUMEUP = 40058;
		const int WA_VOLUMEDOWN = 40059;
		const int WINAMP_FFWD5S = 40060;
		const int WINAMP_REW5S = 40061;

		//--- END Winamp WM_COMMAND message enumeration ---

		//--- BEGIN Winamp quieries enumeration---
		const int WM_USER = 1024;

		const int IPC_ISPLAYING = 104;
		const int IPC_GETPLAYLISTTITLE = 212;

		const int IPC_GETLISTPOS = 125;

		const int IPC_GET_BASIC_FILE_INFO = 291;
		const int IPC_GET_BASIC_FILE_INFOW = 0x500 + 11;
		
		const int IPC_GETOUTPUTTIME = 105;

		//--- END Winamp quieries enumeration---

		//--- BEGIN Winamp plugin functions enumeration ---
		const int IPC_EXECPLUG = 202;
		//--- END Winamp plugin functions enumeration ---

		const int IPC_GETPLAYLISTFILE = 211;

		//string sizes as defined in wa_ipc.h
		public const uint MAX_STRING_LEN = 200;

		IntPtr pluginNameInWinampSpace = IntPtr.Zero;
		IntPtr pluginNameHwnd = IntPtr.Zero;

		public override bool Stop()
		{
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			if (winampHwnd == IntPtr.Zero)
				return false;

			User32.SendMessage(winampHwnd, WM_COMMAND, WA_STOP, 0);
			return true;
		}


		public override bool Play()
		{
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			if (winampHwnd == IntPtr.Zero)
				return false;

			User32.SendMessage(winampHwnd, WM_COMMAND, WA_PLAY, 0);
			return true;
		}

		public bool Pause()
		{
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			if (winampHwnd == IntPtr.Zero)
				return false;

			User32.SendMessage(winampHwnd, WM_COMMAND, WA_PAUSE, 0);
			return true;
		}

		/// <summary>
		/// Reads a zero-terminated ANSI string at ptrToString inside the player process, four bytes
		/// at a time, up to MAX_STRING_LEN bytes; returns empty on any read failure.
		/// </summary>
		string ReadIPCMemory(IntPtr winampHwnd, IntPtr ptrToString)
		{
			List<byte> IPCBytes = new List<byte>();
			IntPtr bytesRead;
			const uint bytesToRead = 4;
			byte[] readMemoryBytes = new byte[bytesToRead];

			uint winampPID;

			User32.GetWindowThreadProcessId(winampHwnd, out winampPID);

			IntPtr winampProcess = Kernel32.OpenProcess((uint)(Kernel32.ProcessAccessFlags.PROCESS_VM_READ), 1, winampPID);

			if (winampProcess == IntPtr.Zero)
				return "";

			Int32 memLocation = 0;

			//reading data from the focus window process
			Int32 foundTerminationChar=0;
			do
			{
				// The address is built as a 32-bit integer, so this only reaches addresses that
				// fit in 32 bits.
				if (Kernel32.ReadProcessMemory(winampProcess, (IntPtr)((Int32)ptrToString + memLocation), readMemoryBytes,
						bytesToRead, out bytesRead) == 0)
				{
					Kernel32.CloseHandle(winampProcess);
					return "";
				}
				else
				{
					foundTerminationChar = 0;
					do
					{
						if (readMemoryBytes[foundTerminationChar] == 0)
						{
							foundTerminationChar = -1; //don't read on the next round, we found the termining char
							break;
						}
						IPCBytes.Add(readMemoryBytes[foundTerminationChar]);

						memLocation++;
						foundTerminationChar++;
					} while (foundTerminationChar < readMemoryBytes.Length && memLocation < MAX_STRING_LEN);
				}
			} while (memLocation < MAX_STRING_LEN && foundTerminationChar != -1);


			int iRetVal = Kernel32.CloseHandle(winampProcess);
			if (iRetVal == 0)
				throw new System.Exception("CloseHandle failed");

			// Decoded as a whole, so characters of more than one byte stay together.
			return Encoding.Default.GetString(IPCBytes.ToArray());
		}

		/// <summary>
		/// For stream URLs, when the decoder inserts the stream name in parentheses, the last
		/// balanced parenthesised group is removed from the title.
		/// </summary>
		public override string GetTitle()
		{
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			int pos = User32.SendMessage(winampHwnd, WM_USER, 0, IPC_GETLISTPOS);
			IntPtr ptrTitle = (IntPtr)User32.SendMessage(winampHwnd, WM_USER, pos, IPC_GETPLAYLISTTITLE);
			string title = ReadIPCMemory(winampHwnd, ptrTitle);

			string s= GetFileName();

			//added extra behaviour for shoutcast streams...
			//a sqq.to stream title looks like this: 
			//Antonio Carlos Jobim / Maria Eduarda Voltarelli J.A. Deane Chill Bossa Nova - O amor em pag
			//and shoutcast controls disaggregates the name and the title into something more readable:
			//Antonio Carlos Jobim / Maria Eduarda Voltarelli J.A. Deane Chill Bossa Nova (163.sqq.to:8000) - O amor em paz

			if (s.Contains("http://") && this.IsStreamNameInTitle())
			{
				int lastCloseParen = title.LastIndexOf(")", StringComparison.InvariantCulture);
				if (lastCloseParen == -1)
					return title;
				//look backwards for the opening parenthesis
				int closeParenCounter = 0;
				int i = lastCloseParen;
				for (; i >= 0; i--)
				{
					if (title[i] == ')')
						closeParenCounter++;
					if (title[i] == '(')
						closeParenCounter--;

					// Stops at the '(' that balances the last ')', so nested parentheses are
					// removed as one group.
					if (closeParenCounter == 0)
						break;
				}

				if (closeParenCounter > 0)
					return title;
				else
					title = title.Remove(i, (lastCloseParen - i) + 1);
			}

			return title;
		}

		public string GetFileName()
		{
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			int pos = User32.SendMessage(winampHwnd, WM_USER, 0, IPC_GETLISTPOS);
			IntPtr ptrFileName = (IntPtr)User32.SendMessage(winampHwnd, WM_USER, pos, IPC_GETPLAYLISTFILE);
			string fileName = ReadIPCMemory(winampHwnd, ptrFileName);
			return fileName;			
		}

		public override bool IsPlayerRunning()
		{
			return IsPlayerRunningStatic();
		}

		static public bool IsPlayerRunningStatic()
		{
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			if (winampHwnd == IntPtr.Zero)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 1 - playing 2 - paused 0 - stopped -1 - not running
		/// </summary>
		/// <returns></returns>
		public override int GetPlayStatus()
		{
			// Player status 3 means paused here, mapped to this program's own status values.
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			if (winampHwnd == IntPtr.Zero)
				return (int)playStatus.UNKNOWN;
			int status = User32.SendMessage(winampHwnd, WM_USER, 0, IPC_ISPLAYING);
			switch (status)
			{
				case 1:
					return (int)playStatus.PLAYING;
				case 3:
					return (int)playStatus.PAUSED;
				case 0:
					return (int)playStatus.STOPPED;
				default:
					return (int)playStatus.UNKNOWN;
			}
		}

		public override bool supportsPlayStatus
		{
			get
			{
				return true;
			}
		}

		public override double GetPlayTime()
		{
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			// The player reports position in milliseconds.
			int playTimeMS = User32.SendMessage(winampHwnd, WM_USER, 0, IPC_GETOUTPUTTIME);
			return playTimeMS / 1000.0;
		}

		public double GetSongLength()
		{
			IntPtr winampHwnd = User32.FindWindow(winampWindowName, null);
			// With parameter 1 the value is returned as reported, without the millisecond scaling
			// used for the position.
			int totalTime = User32.SendMessage(winampHwnd, WM_USER, 1, IPC_GETOUTPUTTIME);
			return totalTime;
		}

		public bool StartMilkDrop()
		{
			string pluginFile = "vis_milk2.dll";

			//check if the plugin isn't running already
			if (MilkDropController.GetMilkDropHwnd() != IntPtr.Zero)
				return true;

			return StartPlugin(pluginFile);
		}

		/// <summary>
		/// Copies the plugin file name into the player's memory and asks the player to run it; the
		/// buffer stays allocated until FreeWinampPluginNameBuffer. Returns true once the request
		/// is sent.
		/// </summary>
		private bool StartPlugin(string pluginFile)
		{
			pluginNameHwnd = User32.FindWindow(winampWindowName, null);

			uint winampPID;
			User32.GetWindowThreadProcessId(pluginNameHwnd, out winampPID);

			IntPtr winampProcess = Kernel32.OpenProcess((uint)(
				Kernel32.ProcessAccessFlags.PROCESS_VM_OPERATION | 
				Kernel32.ProcessAccessFlags.PROCESS_VM_READ | 
				Kernel32.ProcessAccessFlags.PROCESS_VM_WRITE), 1, winampPID);

			if (winampProcess == IntPtr.Zero)
				return false;
			//allocate memory in the remote process for the string
			byte[] pluginFileSendBuffer = Encoding.Default.GetBytes(pluginFile);

			this.pluginNameInWinampSpace =
				Kernel32.VirtualAllocEx(winampProcess, IntPtr.Zero, (uint)pluginFileSendBuffer.Length, 
					Kernel32.AllocationType.Commit, Kernel32.MemoryProtection.PAGE_READWRITE);

			//make sure the memory is where we think it is.
			if (pluginNameInWinampSpace == IntPtr.Zero)
			{
				Kernel32.CloseHandle(winampProcess);
				return false;
			}

			int bytesCopied;

			if (!Kernel32.WriteProcessMemory(winampProcess, pluginNameInWinampSpace, pluginFileSendBuffer, 
				(uint)pluginFileSendBuffer.Length, out bytesCopied))
			{
				Kernel32.CloseHandle(winampProcess);
				return false;
			}

			User32.SendMessage(pluginNameHwnd, WM_USER, (int)pluginNameInWinampSpace, IPC_EXECPLUG);

			//cleanup
			int lngResult = Kernel32.CloseHandle(winampProcess);

			if (lngResult == 0)
				throw new System.Exception("Milkdrop CloseHandle failed");

			return true;
		}

		/// <summary>
		/// Releases the name buffer in the player process and forgets the handles; only once that
		/// succeeds is the pointer cleared, so a retry can free it again.
		/// </summary>
		private bool FreeWinampPluginNameBuffer()
		{
			if (this.pluginNameInWinampSpace == IntPtr.Zero)
				return true;

			uint winampPID;
			User32.GetWindowThreadProcessId(pluginNameHwnd , out winampPID);

			IntPtr winampProcess = Kernel32.OpenProcess((uint)(
				Kernel32.ProcessAccessFlags.PROCESS_VM_OPERATION |
				Kernel32.ProcessAccessFlags.PROCESS_VM_READ |
				Kernel32.ProcessAccessFlags.PROCESS_VM_WRITE), 1, winampPID);

			if (winampProcess == IntPtr.Zero)
				return false;

			if (!Kernel32.VirtualFreeEx(winampProcess, pluginNameInWinampSpace, UIntPtr.Zero, Kernel32.AllocationType.Release))
			{
				Kernel32.CloseHandle(winampProcess);
				return false;
			}

			int iRetVal = Kernel32.CloseHandle(winampProcess);
			if (iRetVal == 0)
				throw new System.Exception("Milkdrop CloseHandle failed");

			this.pluginNameInWinampSpace = IntPtr.Zero;
			this.pluginNameHwnd = IntPtr.Zero;

			return true;
		}

		/// <summary>
		/// Does nothing when no plugin was started by this instance.
		/// </summary>
		public bool StopMilkDrop()
		{
			bool failed = false;
			if (pluginNameHwnd == IntPtr.Zero)
				return true;

			if (!MilkDropController.CloseMilkDrop())
				failed = true;

			if (!FreeWinampPluginNameBuffer())
				failed = true;

			return !failed;
		}

		public override void CleanUp()
		{
			this.StopMilkDrop();
		}

		/// <summary>
		/// True when the player's INI sets sctitle_format to "1", which GetTitle uses to decide
		/// whether to strip the stream name.
		/// </summary>
		public bool IsStreamNameInTitle()
		{
			string winampIni = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Winamp\\winamp.ini";
			IniFile ini = new IniFile(winampIni);

			string s = ini.ReadString("Nullsoft MPEG Decoder", "sctitle_format");
			if (s.CompareTo("1") == 0)
				return true;
			else 
				return false;
		}
	}
}
