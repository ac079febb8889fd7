/*
 * Adapts a WPF window or WinForms control to both the WinForms and WPF interop window-handle
 * interfaces. The wrapper stores a delegate, so the handle is looked up each time Handle is read.
 * The helper walks up the visual tree from any element to its enclosing Window to build a wrapper.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace WpfToWmf
{
    public sealed class Win32Wrapper : System.Windows.Forms.IWin32Window, IWin32Window
    {
        private readonly Func<IntPtr> handleGetter;

        public Win32Wrapper(Window window)
        {
            if (window == null)
                throw new ArgumentNullException(nameof(window));

            var interop = new WindowInteropHelper(window);
            // Capturing the helper, not its Handle value, defers the lookup until Handle is read.
            this.handleGetter = () => interop.Handle;
        }

        public Win32Wrapper(System.Windows.Forms.Control control)
        {
            if (control == null)
                throw new ArgumentNullException(nameof(control));

            this.handleGetter = () => control.Handle;
        }

        IntPtr System.Windows.Forms.IWin32Window.Handle => this.handleGetter.Invoke();

        IntPtr IWin32Window.Handle => this.handleGetter.Invoke();
    }
    public static class WpfWin32WindowHelper
    {
        public static Win32Wrapper AsWin32(this Window window)
        {
            return new Win32Wrapper(window);
        }

        public static T GetDependencyObjectFromVisualTree<T>(DependencyObject startObject)
            where T : class
        {
            DependencyObject parent = startObject;
            // Tests the start object itself first, then each visual parent in turn. The result is
            // null when the chain ends without a T, such as for an element outside any window.
            while (parent != null)
            {
                if (parent is T result)
                    return result;

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        public static Win32Wrapper OwnerAsWin32(this DependencyObject startObject)
        {
            Window window = GetDependencyObjectFromVisualTree<Window>(startObject);
            // Returns null rather than a wrapper when no enclosing Window is found.
            if (window == null)
                return null;

            return new Win32Wrapper(window);
        }
    }
}
