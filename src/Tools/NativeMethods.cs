/*
 * Declares three user32 calls: a window's DPI, bringing a window to the front, and a window's
 * screen rectangle. GetWindowRect fills RECT, so RECT's sequential field order must stay Left,
 * Top, Right, Bottom.
 */
using System;
using System.Runtime.InteropServices;

namespace PlaceKit.Tools;

internal static class NativeMethods
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    [DllImport("user32.dll")]
    internal static extern uint GetDpiForWindow(IntPtr hwnd);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    internal static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);
}
