using System;
using System.Runtime.InteropServices;

namespace HyperLyrics
{
	/// <summary>
	/// The kernel32 functions that reach into another process's memory.
	/// </summary>
	public class Kernel32
	{
		/// <summary>
		/// Win32 access rights for OpenProcess, combined as flags. Reading, writing and allocating
		/// in another process each need their own right.
		/// </summary>
		[Flags]
		public enum ProcessAccessFlags : uint
		{
			PROCESS_VM_OPERATION = 0x0008,
			PROCESS_VM_READ = 0x0010,
			PROCESS_VM_WRITE = 0x0020
		}

		[Flags]
		public enum AllocationType : uint
		{
			Commit = 0x1000,
			Release = 0x8000
		}

		[Flags]
		public enum MemoryProtection : uint
		{
			PAGE_READWRITE = 0x04
		}

		/// <summary>
		/// Returns IntPtr.Zero on failure, with the code in Marshal.GetLastWin32Error. Every
		/// non-zero handle must be passed to CloseHandle.
		/// </summary>
		[DllImport("kernel32", SetLastError = true)]
		public static extern IntPtr OpenProcess(uint dwDesiredAccess, int bInheritHandle, uint dwProcessId);

		[DllImport("kernel32", SetLastError = true)]
		public static extern int ReadProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, byte[] buffer, uint size, out IntPtr lpNumberOfBytesRead);

		[DllImport("kernel32", SetLastError = true)]
		public static extern bool WriteProcessMemory(IntPtr hProcess, IntPtr lpBaseAddress, byte[] buffer, uint size, out int lpNumberOfBytesWritten);

		/// <summary>
		/// Allocates inside the target process. PAGE_READWRITE lets WriteProcessMemory fill the
		/// block.
		/// </summary>
		[DllImport("kernel32", SetLastError = true)]
		public static extern IntPtr VirtualAllocEx(IntPtr hProcess, IntPtr lpAddress, uint dwSize, AllocationType flAllocationType, MemoryProtection flProtect);

		/// <summary>
		/// With Release the size must be zero and the address must be the base returned by
		/// VirtualAllocEx.
		/// </summary>
		[DllImport("kernel32", SetLastError = true)]
		public static extern bool VirtualFreeEx(IntPtr hProcess, IntPtr lpAddress, UIntPtr dwSize, AllocationType dwFreeType);

		[DllImport("kernel32", SetLastError = true)]
		public static extern int CloseHandle(IntPtr hObject);
	}
}
