/*
 * Ends the Windows session through ExitWindowsEx, with preparation chosen by platform family. On
 * NT-based systems it first enables the shutdown privilege on the current process's token; on
 * Win9x-family systems a forced request first kills explorer processes. Any exception during
 * preparation makes DoExitWindows return false without requesting the exit; otherwise the API's
 * own result is returned.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;

namespace ToolLibrary
{
	/// <summary>
	/// Windowsの終了処理（ログオフ・シャットダウン・再起動）を行うクラス。
	/// </summary>
	public class ShutdownLibWrap
	{
		#region 定数定義
		/// <summary>
		/// Flags passed to ExitWindowsEx; Logoff is zero, and Force or ForceIfHung are OR-ed with
		/// an action, e.g. Shutdown | Force = 5.
		/// </summary>
		public const int Logoff = 0;
		public const int Shutdown = 0x00000001;
		public const int Reboot = 0x00000002;
		public const int Force = 0x00000004;
		public const int Poweroff = 0x00000008;
		public const int ForceIfHung = 0x00000010;

		#endregion

		#region Win32API
		[DllImport("user32.dll", SetLastError = true)]
		private static extern bool ExitWindowsEx(int flag, int reserved);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool OpenProcessToken(IntPtr ProcessHandle, int DesiredAccess, ref IntPtr TokenHandle);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool LookupPrivilegeValue(string lpSystemName, string lpName, ref Int64 lpLuid);

		[DllImport("advapi32.dll", SetLastError = true)]
		private static extern bool AdjustTokenPrivileges(IntPtr TokenHandle, bool DisableAllPrivileges, ref TOKEN_PRIVILEGES NewState, int BufferLength, IntPtr PreviousState, IntPtr ReturnLength);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(IntPtr hObject);
		#endregion

		#region 構造体
		/// <summary>
		/// Pack = 4 puts the 64-bit LUID right after the 4-byte count, as in the Win32 layout; the
		/// struct holds one privilege, so PrivilegeCount must be 1.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct LUID_AND_ATTRIBUTES
		{
			public Int64 Luid;
			public int Attributes;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct TOKEN_PRIVILEGES
		{
			public int PrivilegeCount;
			public LUID_AND_ATTRIBUTES Privileges;
		}
		#endregion

		#region メソッド

		public static bool DoExitWindows(int flag)
		{
			try
			{
				if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				{
					//NTの場合は、シャットダウン権限を取得。
					SetShutdownPrivilege();
				}
				else if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
				{
					//強制的にシャットダウンする場合は、explore.exeプロセスを先に停止させるとスムーズにシャットダウンされる。
					if ((flag & Force) == Force)
					{
						KillExplorer();
					}
				}
			}
			catch (Exception e)
			{
				return false;
			}

			//実行
			return ExitWindowsEx(flag, 0);

		}

		/// <summary>
		/// NTの場合は、シャットダウン権限を取得。
		/// </summary>
		private static void SetShutdownPrivilege()
		{
			// The token opened from this handle is closed on the lookup-failure path and after the
			// adjust call.
			IntPtr hProcess = System.Diagnostics.Process.GetCurrentProcess().Handle;
			IntPtr hToken = IntPtr.Zero;
			Int64 luid = 0;
			//TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY
			if (!OpenProcessToken(hProcess, 0x00000020 | 0x00000008, ref hToken))
			{
				throw new Exception("OpenProcessToken");
			}

			if (!LookupPrivilegeValue(null, "SeShutdownPrivilege", ref luid))
			{
				CloseHandle(hToken);
				throw new Exception("LookupPrivilegeValue");
			}

			TOKEN_PRIVILEGES tp = new TOKEN_PRIVILEGES();
			tp.PrivilegeCount = 1;
			tp.Privileges.Luid = luid;
			tp.Privileges.Attributes = 0x00000002;	//SE_PRIVILEGE_ENABLED
			// A zero buffer length and null pointers mean the previous privilege state is not
			// returned.
			bool bResult = AdjustTokenPrivileges(hToken, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
			CloseHandle(hToken);	//トークンを閉じる
			if (!bResult)
			{
				throw new Exception("AdjustTokenPrivileges");
			}
		}

		/// <summary>
		/// Win9xの場合は、強制シャットダウン実行前にexplorer.exeプロセスを停止させる。
		/// （⇒スムーズにシャットダウンされる）
		/// </summary>
		private static void KillExplorer()
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
			{
				Process[] myProcesses;
				myProcesses = Process.GetProcesses();

				// A process that cannot be killed throws, which DoExitWindows turns into false
				// before any exit request.
				foreach (Process myProcess in myProcesses)
				{
					//プロセス名がexplorerから始まるものを停止。
					if (myProcess.ProcessName.StartsWith("explorer"))
					{
						myProcess.Kill();
					}
				}
			}
		}
		#endregion
	}
}
