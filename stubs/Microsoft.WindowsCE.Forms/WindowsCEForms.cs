// Stand-in for the .NET Compact Framework's Microsoft.WindowsCE.Forms assembly, with only what this
// project calls. There is no Windows CE shell here: a MessageWindow gets no window messages (the
// Bluetooth stand-in posts its events through a callback instead), there is no soft keyboard, so
// the InputPanel stays disabled, and a Notification only keeps its settings.
using System;
using System.Drawing;
using System.Threading;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public int Msg;
        public IntPtr WParam;
        public IntPtr LParam;
    }

    public class MessageWindow : IDisposable
    {
        private static int _lastHandle = 0;
        private readonly IntPtr _hwnd = new IntPtr(Interlocked.Increment(ref _lastHandle));

        public IntPtr Hwnd { get { return _hwnd; } }

        protected virtual void WndProc(ref Message m)
        {
        }

        /// <summary>
        /// There is no window behind it to destroy.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class InputPanel
    {
        public event EventHandler EnabledChanged;

        /// <summary>
        /// Always false: there is no soft keyboard to show.
        /// </summary>
        public bool Enabled
        {
            get { return false; }
        }

        public Rectangle VisibleDesktop
        {
            get { return System.Windows.Forms.Screen.PrimaryScreen.WorkingArea; }
        }
    }

    public class Notification
    {
        public string Caption { get; set; }
        public string Text { get; set; }
        public int InitialDuration { get; set; }
        public bool Visible { get; set; }
    }
}
