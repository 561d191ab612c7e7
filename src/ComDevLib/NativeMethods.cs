/*
 * Declares the Win32 calls for the console: a control handler callback with its event codes, plus
 * functions to find, show, focus and read the placement of the console window. The structs are
 * passed to native code, so their field order and types must match the Win32 layouts.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ComDevLib
{
    /// <summary>
    /// Win32 declarations for the console window and its close handler.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The handler returns true when it has handled the event.
        /// </summary>
        public delegate bool ComDevEventHandler(CtrlType sig);

        public enum CtrlType
        {
            CTRL_C_EVENT = 0,
            CTRL_BREAK_EVENT = 1,
            CTRL_CLOSE_EVENT = 2,
            CTRL_LOGOFF_EVENT = 5,
            CTRL_SHUTDOWN_EVENT = 6
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Windowplacement
        {
            /// <summary>
            /// Win32 requires length to be set to the size of the struct (Marshal.SizeOf) before
            /// GetWindowPlacement is called.
            /// </summary>
            public int length;
            public int flags;
            public int showCmd;
            public Point ptMinPosition;
            public Point ptMaxPosition;
            /// <summary>
            /// RECT fills Rectangle's X, Y, Width and Height with left, top, right and bottom, so
            /// Width and Height hold the right and bottom edges.
            /// </summary>
            public Rectangle rcNormalPosition;
        }

        [DllImport("kernel32.dll")]
        public static extern bool SetConsoleCtrlHandler(ComDevEventHandler handler, bool add);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool GetWindowPlacement(IntPtr hWnd, ref Windowplacement lpwndpl);
    }
}
