using System;
using System.Windows;
using System.Windows.Interop;

namespace PlaceKit.Tools;

internal static class WindowPlacement
{
    /// <summary>
    /// Centres a WPF window over a Win32 window, or over the screen when the target is unknown.
    /// </summary>
    public static void CenterOver(Window window, IntPtr target)
    {
        // Falls back to screen centring when there is no handle or the window rectangle can't be
        // read.
        if (target == IntPtr.Zero || !NativeMethods.GetWindowRect(target, out var bounds))
        {
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            return;
        }

        window.WindowStartupLocation = WindowStartupLocation.Manual;
        // Deferred to SourceInitialized, because the DPI transform only exists once the window has
        // a presentation source.
        window.SourceInitialized += (_, _) =>
        {
            // GetWindowRect reports raw pixels, so they are converted to device-independent units before
            // being used for Left/Top.
            var transform = PresentationSource.FromVisual(window)?.CompositionTarget?.TransformFromDevice
                            ?? System.Windows.Media.Matrix.Identity;
            var origin = transform.Transform(new Point(bounds.Left, bounds.Top));
            var corner = transform.Transform(new Point(bounds.Right, bounds.Bottom));

            // Uses Width/Height, so it relies on the window having explicit sizes; with automatic
            // sizing these are NaN.
            window.Left = (origin.X + corner.X - window.Width) / 2;
            window.Top = (origin.Y + corner.Y - window.Height) / 2;
        };
    }
}
