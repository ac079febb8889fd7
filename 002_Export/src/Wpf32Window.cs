/*
 * Wraps a WPF window's native handle as a WinForms IWin32Window so it can own WinForms dialogs.
 */
using System;
using System.Windows;
using System.Windows.Interop;

namespace Export
{
    public class Wpf32Window : System.Windows.Forms.IWin32Window
    {
        public Wpf32Window(Window wpfWindow)
        {
            Handle = new WindowInteropHelper(wpfWindow).Handle;
        }

        public IntPtr Handle { get; private set; }
    }
}
