using System;
using System.Runtime.InteropServices;

namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// The user32 calls and message constants that MccDaqEditor and FilePreviewForm use.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int WM_COMMAND = 0x0111;
        internal const int WM_MOUSEMOVE = 0x0200;
        internal const int LVM_GETHEADER = 0x101F;

        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// cbSize must be set to the size of this structure before GetComboBoxInfo is called.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct COMBOBOXINFO
        {
            public int cbSize;
            public RECT rcItem;
            public RECT rcButton;
            public int stateButton;
            public IntPtr hWndCombo;
            public IntPtr hWndEdit;
            public IntPtr hWndList;
        }

        [DllImport("user32.dll")]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        internal static extern bool GetComboBoxInfo(IntPtr hWnd, ref COMBOBOXINFO pcbi);

        [DllImport("user32.dll")]
        internal static extern IntPtr SetFocus(IntPtr hWnd);
    }
}
