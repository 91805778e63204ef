/*
 * Shows a delayed progress dialog for a document job run on the caller's thread.
 * ProgressService.Run creates a cancellation source and a ProgressDialogHost, then passes the host
 * as the progress sink and the source's token to the job. The host starts its own STA thread with
 * a dispatcher and waits until that dispatcher exists; the window appears only after the show
 * delay, so short jobs never show it. Reports post one pending update at a time, the dialog's
 * cancel action cancels the source, and Dispose closes the window, ends the thread and returns
 * focus to Word's main window if the dialog was shown.
 */
using System;
using PlaceKit.Interfaces;
using PlaceKit.Models;
using PlaceKit.Tools;
using PlaceKit.ViewModels;
using PlaceKit.Views;

namespace PlaceKit.Services
{
    /// <summary>
    /// The document work runs on the caller's thread, and the window with its own message pump runs on a
    /// second STA thread. Reports are posted to the window's dispatcher without waiting for it.
    /// </summary>
    internal sealed class ProgressDialogHost : IProgress<ProgressInfo>, IDisposable
    {
        /// <summary>
        /// Dispose waits at most this long for the dialog thread; a background thread still running
        /// after that does not keep the process alive.
        /// </summary>
        private static readonly TimeSpan ShutdownTimeout = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Set once the dialog thread has assigned _dispatcher, whether or not the window could be
        /// created.
        /// </summary>
        private readonly System.Threading.ManualResetEventSlim _started = new System.Threading.ManualResetEventSlim();
        private readonly System.Threading.Thread _thread;
        private readonly string _title;
        private readonly System.Threading.CancellationTokenSource _cancellation;
        private readonly IntPtr _ownerWindow;
        private readonly TimeSpan _showDelay;

        // Assigned on the dialog thread; _started's barrier publishes _dispatcher to the caller's thread.
        private System.Windows.Threading.Dispatcher _dispatcher;
        private System.Windows.Threading.DispatcherTimer _showTimer;
        private ProgressWindow _window;
        private ProgressViewModel _viewModel;

        // Only the newest snapshot matters: a rapid burst collapses into one dispatch that shows it.
        private ProgressInfo _latest;
        /// <summary>
        /// 1 while an ApplyLatest dispatch is pending, 0 otherwise; changed only with Interlocked.
        /// </summary>
        private int _updateQueued;
        /// <summary>
        /// Written on the dialog thread by the timer and read by Dispose on the caller's thread.
        /// </summary>
        private volatile bool _wasShown;

        public ProgressDialogHost(string title, System.Threading.CancellationTokenSource cancellation, IntPtr ownerWindow, TimeSpan showDelay)
        {
            _title = title;
            _cancellation = cancellation;
            _ownerWindow = ownerWindow;
            _showDelay = showDelay;

            _thread = new System.Threading.Thread(RunDispatcher)
            {
                IsBackground = true, // never keep Word alive
                Name = "PlaceKit progress"
            };
            // WPF windows need an STA thread.
            _thread.SetApartmentState(System.Threading.ApartmentState.STA);
            _thread.Start();
            // Blocks until _dispatcher is set, so Report and Dispose can use it right after
            // construction.
            _started.Wait();
        }

        public void Report(ProgressInfo value)
        {
            System.Threading.Volatile.Write(ref _latest, value);

            // BeginInvoke returns once posted, so a slow window never stalls document work.
            if (System.Threading.Interlocked.Exchange(ref _updateQueued, 1) == 0)
            {
                // Only the report that changes the flag from 0 to 1 posts a dispatch; later
                // reports just replace _latest until it runs.
                _dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)ApplyLatest);
            }
        }

        public void Dispose()
        {
            // Close runs on the dialog thread, because the window may only be touched there.
            _dispatcher.BeginInvoke((Action)Close);
            _thread.Join(ShutdownTimeout);
            _started.Dispose();
            // Focus goes back to the owner only if the window appeared, so a short job leaves
            // focus alone.
            if (_wasShown && _ownerWindow != IntPtr.Zero)
            {
                NativeMethods.SetForegroundWindow(_ownerWindow);
            }
        }

        private void RunDispatcher()
        {
            // Assigned before the try, so the dispatcher exists even if building the window fails.
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            _dispatcher.UnhandledException += OnUnhandledException;

            try
            {
                _viewModel = new ProgressViewModel(_title, _cancellation.Cancel);
                _window = new ProgressWindow { DataContext = _viewModel };
                WindowPlacement.CenterOver(_window, _ownerWindow);
                // The window is shown on the first tick after the delay; it is never shown before
                // then.
                _showTimer = new System.Windows.Threading.DispatcherTimer(
                    _showDelay, System.Windows.Threading.DispatcherPriority.Normal, OnShowTimerTick, _dispatcher);
            }
            catch (Exception exception)
            {
                // A dialog is a nicety; its failure must never fail the placeholder job it reports on.
                System.Diagnostics.Trace.TraceError("PlaceKit: cannot create the progress window: {0}", exception);
                _window = null;
            }
            finally
            {
                // Set in finally so the waiting constructor is released even after a failure.
                _started.Set();
            }

            // Runs the message loop until Close asks for shutdown.
            System.Windows.Threading.Dispatcher.Run();
        }

        private void OnShowTimerTick(object sender, EventArgs e)
        {
            // Stopping the timer makes the show happen only once.
            _showTimer.Stop();
            _wasShown = true;
            _window?.Show();
        }

        private void ApplyLatest()
        {
            // The flag is cleared before reading _latest, so a report arriving after the read
            // posts a new dispatch instead of being lost.
            System.Threading.Interlocked.Exchange(ref _updateQueued, 0);
            _viewModel?.Update(System.Threading.Volatile.Read(ref _latest));
        }

        private void Close()
        {
            _showTimer?.Stop();
            _window?.CloseFromHost();
            // Shutdown at Background priority lets already queued updates run first, then
            // Dispatcher.Run returns and the thread ends.
            _dispatcher.BeginInvokeShutdown(System.Windows.Threading.DispatcherPriority.Background);
        }

        private static void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            System.Diagnostics.Trace.TraceError("PlaceKit: progress window error: {0}", e.Exception);
            // Marking the exception handled keeps a dialog error from ending the dialog thread's
            // loop.
            e.Handled = true;
        }
    }

    public sealed class ProgressService : IProgressService
    {
        /// <summary>
        /// Jobs finishing within this delay show no dialog.
        /// </summary>
        private static readonly TimeSpan ShowDelay = TimeSpan.FromMilliseconds(400);

        private readonly IWordHost _wordHost;

        public ProgressService(IWordHost wordHost)
        {
            _wordHost = wordHost;
        }

        public T Run<T>(string title, Func<IProgress<ProgressInfo>, System.Threading.CancellationToken, T> operation)
        {
            // The host is disposed before the cancellation source, so the dialog is closed before
            // the source it cancels goes away.
            using (var cancellation = new System.Threading.CancellationTokenSource())
            using (var host = new ProgressDialogHost(title, cancellation, _wordHost.MainWindowHandle, ShowDelay))
            {
                // The job runs on the calling thread; if it throws, both usings still dispose,
                // closing the dialog.
                return operation(host, cancellation.Token);
            }
        }
    }
}
