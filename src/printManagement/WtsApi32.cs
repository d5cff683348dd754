/*
 * Declares the native calls that open a named virtual channel for a session and write a byte
 * buffer to it, one pair from Wtsapi32.dll and one from wfapi.dll. Both pairs have the same
 * signatures, so callers can use either server's pair the same way.
 */
using System;
using System.Runtime.InteropServices;

namespace TSAddinInCSServer
{
    /// <summary>
    /// Virtual channel calls of the Remote Desktop (Wtsapi32.dll) and Citrix (wfapi.dll) servers.
    /// </summary>
    public class WtsApi32
    {
        /// <summary>
        /// SetLastError keeps the Win32 error for Marshal.GetLastWin32Error after a failed call,
        /// and the channel name is marshalled as an ANSI string.
        /// </summary>
        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern IntPtr WTSVirtualChannelOpen(IntPtr server, int sessionId, [MarshalAs(UnmanagedType.LPStr)] string virtualName);

        [DllImport("Wtsapi32.dll", SetLastError = true)]
        public static extern bool WTSVirtualChannelWrite(IntPtr channelHandle, byte[] buffer, int length, ref int bytesWritten);

        [DllImport("wfapi.dll", SetLastError = true)]
        public static extern IntPtr WFVirtualChannelOpen(IntPtr server, int sessionId, [MarshalAs(UnmanagedType.LPStr)] string virtualName);

        [DllImport("wfapi.dll", SetLastError = true)]
        public static extern bool WFVirtualChannelWrite(IntPtr channelHandle, byte[] buffer, int length, ref int bytesWritten);
    }
}
