/*
 * Wraps a raw window handle as an IWin32Window, for Windows Forms calls that take an owner window.
 */
using System;
using System.Windows.Forms;

namespace Utils
{
    public class Win32WindowWrapper : IWin32Window
    {
        public IntPtr Handle { get; private set; }

        public Win32WindowWrapper(IntPtr hwnd)
        {
            Handle = hwnd;
        }
    }
}
