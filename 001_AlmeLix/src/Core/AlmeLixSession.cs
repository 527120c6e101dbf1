#region USING DIRECTIVES

using System;
using System.Threading;
using System.Windows.Forms;

using AlmeLix.Collections;
using AlmeLix.Utilities;
using AlmeLix.Commands;
using AlmeLix.Responses;

#endregion

namespace AlmeLix.Core
{
    public abstract class AlmeLixSession : IDisposable
    {
        #region LOCAL MEMBERS AND METHODS

        private bool _rxRunning = false;
        private bool _autoConnect = false;
        DataHandlerCollection _dataHandlers = null;
        AlmeLixInvoker _invoker = null;
        Thread _rxThread = null;
        byte[] _buffer = new byte[256];

        /// <summary>
        /// Runs on the background thread until StopRx clears _rxRunning. The same 256-byte buffer
        /// is reused on every pass, so handlers must copy any bytes they keep past their call.
        /// </summary>
        void Rx()
        {
            while (_rxRunning)
            {
                // Read may ask for the full buffer length. A result of zero or less is skipped
                // rather than treated as an end of stream, so the loop keeps polling until
                // stopped.
                int len = Read(_buffer, _buffer.Length);
                if (len > 0)
                {
                    InvokeDataReceived(_buffer, len);
                }
                // The one-unit sleep on every pass keeps the loop from spinning when Read returns
                // at once with nothing.
                AlmeLixCoreApi.Sleep(1);
            }
            // Cleared only once the loop has left, so StartRx starts no second thread while this
            // one may still go on.
            _rxThread = null;
        }

        /// <summary>
        /// Dispatches the handlers through the invoker instead of calling them on the reader
        /// thread. After Dispose the invoker is null, so received data is dropped.
        /// </summary>
        internal void InvokeDataReceived(byte[] data, int len)
        {
            this.Invoke(new DataEventHandler(OnDataReceived), data, len);
        }

        /// <summary>
        /// Returns false if a reader thread still exists, including one that was told to stop but
        /// has not yet left its loop; that one is told to go on.
        /// </summary>
        private bool StartRx()
        {
            // Set before Start so the new thread does not see false and leave the loop at once.
            _rxRunning = true;
            if (_rxThread == null)
            {
                _rxThread = new Thread(new ThreadStart(Rx));
                _rxThread.Start();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only signals the loop. It does not wait for the thread, which may still be inside Read
        /// when this returns.
        /// </summary>
        private void StopRx()
        {
            _rxRunning = false;
        }

        #endregion

        /// <summary>
        /// Gets a collection of data handlers.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IDataHandler> DataHandlers
        {
            get { return _dataHandlers; }
        }

        /// <summary>
        /// Add a data handler.
        /// </summary>
        /// <param name="handler">The data handler to add.</param>
        /// <returns><c>true</c> if the data handler is added, <c>false</c> otherwise.</returns>
        public bool AddDataHandler(IDataHandler handler)
        {
            return _dataHandlers.AddItem(handler);
        }

        /// <summary>
        /// Adds data handlers to a collection.
        /// </summary>
        /// <param name="handlers">The collection of data handlers to added.</param>
        /// <returns>The number of data handlers added.</returns>
        public int AddDataHandlers(System.Collections.Generic.IEnumerable<IDataHandler> handlers)
        {
            return _dataHandlers.AddItems(handlers);
        }

        /// <summary>
        /// Remove a data handler.
        /// </summary>
        /// <param name="handler">The data handler to remove.</param>
        /// <returns><c>true</c> is the data handler is removed, <c>false</c> otherwise.</returns>
        public bool RemoveDataHandler(IDataHandler handler)
        {
            return _dataHandlers.RemoveItem(handler);
        }

        /// <summary>
        /// Remove all data handlers.
        /// </summary>
        /// <returns>The number of data handlers removed.</returns>
        public int RemoveAllDataHandlers()
        {
            return _dataHandlers.RemoveAllItems();
        }

        #region DEVICE METHODS

        Device _device = null;

        /// <summary>
        /// Gets the communications device used by this session.
        /// </summary>
        public Device Device
        {
            get { return _device; }
        }

        /// <summary>
        /// Retrieves an array of <see cref="AlmeLix.Core.Device"/> objects.
        /// </summary>
        /// <returns>An array of <see cref="AlmeLix.Core.Device"/> objects.</returns>
        public virtual Device[] GetDevices()
        {
            // Returns null, not an empty array, unless a derived session overrides it. Callers
            // must check for null.
            return null;
        }

        public event EventHandler SearchComplete;
        public event EventHandler SearchFailed;
        public event EventHandler SearchCancelled;

        public event EventHandler Opening;
        public event EventHandler Opened;
        public event EventHandler OpenFailed;
        public event EventHandler Closing;
        public event EventHandler Closed;

        #endregion

        #region VALUE PROPERTIES

        /// <summary>
        /// Indicates if the session supports automatic connection to compatible devices.
        /// </summary>
        public abstract bool SupportsAutoConnection { get; }

        #endregion

        #region OPEN/CLOSE

        /// <summary>
        /// Sets the communications device to use.
        /// </summary>
        /// <param name="device">The communications device.</param>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public virtual bool SetDevice(Device device)
        {
            _device = device;
            return true;
        }

        /// <summary>
        /// Indicates if the session is open and a connection is made.
        /// </summary>
        public virtual bool IsOpen
        {
            get { return false; }
        }

        /// <summary>
        /// Opens a connection to the device.
        /// </summary>
        /// <returns><c>true</c> if successful and a connection is made, otherwise <c>false</c>.</returns>
        public virtual bool Open()
        {
            return false;
        }

        /// <summary>
        /// Closes a connection to the device.
        /// </summary>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public virtual bool Close()
        {
            return false;
        }

        #endregion

        #region SEARCH METHODS

        /// <summary>
        /// Starts a device search.
        /// </summary>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public virtual bool StartDeviceSearch()
        {
            return false;
        }

        /// <summary>
        /// Stops a device search.
        /// </summary>
        /// <returns><c>true</c> if successful, <c>false</c> otherwise.</returns>
        public virtual bool StopDeviceSearch()
        {
            return false;
        }

        /// <summary>
        /// Indicates whether a search is underway.
        /// </summary>
        public virtual bool IsSearching
        {
            get { return false; }
        }

        #endregion

        #region OPEN/CLOSE EVENT HANDLERS

        /// <summary>
        /// Events are raised only through the invoker, so after Dispose no event reaches
        /// subscribers.
        /// </summary>
        protected void OnOpening()
        {
            if (Opening != null)
            {
                this.Invoke(Opening, this, EventArgs.Empty);
            }
        }

        protected void OnClosing()
        {
            // The reader is stopped before Closing subscribers run, so no new reads begin while
            // the connection is being torn down.
            StopRx();
            if (Closing != null)
            {
                this.Invoke(Closing, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// These wrappers silently do nothing once Dispose has cleared the invoker.
        /// </summary>
        protected void Invoke(Delegate method)
        {
            if (_invoker != null)
            {
                _invoker.Invoke(method);
            }
        }

        protected void Invoke(Delegate method, params object[] args)
        {
            // The field is read once: Dispose may clear it while the reader thread is here.
            AlmeLixInvoker invoker = _invoker;
            if (invoker != null)
            {
                invoker.Invoke(method, args);
            }
        }

        protected void BeginInvoke(Delegate method, params object[] args)
        {
            if (_invoker != null)
            {
                _invoker.BeginInvoke(method, args);
            }
        }

        protected virtual void OnSearchComplete()
        {
            if (SearchComplete != null)
            {
                this.Invoke(SearchComplete, this, EventArgs.Empty);
            }
        }

        protected virtual void OnSearchFailed()
        {
            if (SearchFailed != null)
            {
                this.Invoke(SearchFailed, this, EventArgs.Empty);
            }
        }

        protected virtual void OnSearchCancelled()
        {
            if (SearchCancelled != null)
            {
                this.Invoke(SearchCancelled, this, EventArgs.Empty);
            }
        }

        protected virtual void OnOpened()
        {
            // The reader starts before Opened subscribers run, so data can arrive while they are
            // still being notified. A second call while a reader exists does not start another
            // thread.
            StartRx();
            if (Opened != null)
            {
                this.Invoke(Opened, this, EventArgs.Empty);
            }
        }

        protected virtual void OnOpenFailed()
        {
            if (OpenFailed != null)
            {
                this.Invoke(OpenFailed, this, EventArgs.Empty);
            }
        }

        protected virtual void OnClosed()
        {
            // Stopping here as well as in OnClosing covers a close that skips the Closing step.
            // Repeated calls are harmless since StopRx only clears a flag.
            StopRx();
            if (Closed != null)
            {
                this.Invoke(Closed, this, EventArgs.Empty);
            }
        }
        #endregion

        #region I/O METHODS

        #region Base Class (AlmeLix.Core, and derived classes) I/O Overrides

        /// <summary>
        /// Gets the number of bytes available to be read ready to be read.
        /// </summary>
        protected virtual int BytesAvailable
        {
            get { return 0; }
        }
        /// <summary>
        /// Flushes the communications buffer.
        /// </summary>
        protected virtual void Flush()
        {
        }
        /// <summary>
        /// Reads a block of characters from the communications instream.
        /// </summary>
        /// <param name="buffer">The buffer to write the characters to.</param>
        /// <param name="count">The size of the buffer.</param>
        /// <returns>The number of bytes read.</returns>
        protected virtual int Read(byte[] buffer, int count)
        {
            // The base returns 0, so without an override the reader loop only sleeps and polls.
            return 0;
        }
        /// <summary>
        /// Writes a sequence of bytes to the communications outstream.
        /// </summary>
        public virtual int Write(byte[] bytes)
        {
            return 0;
        }

        #endregion

        /// <summary>
        /// Raises the DataReceived event.
        /// </summary>
        /// <param name="data">The data bytes.</param>
        /// <param name="len">The number of bytes.</param>
        protected void OnDataReceived(byte[] data, int len)
        {
            // Handlers run in the order the collection enumerates them. An exception from one
            // stops the ones after it.
            foreach (IDataHandler handler in _dataHandlers)
            {
                handler.OnDataReceived(data, len);
            }
        }

        #endregion

        #region PnP DEVICES

        public virtual bool AutoConnect
        {
            get { return _autoConnect; }
            set { _autoConnect = value; }
        }

        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// The invoker and handler collection are created here, so the handler methods can be used
        /// before any device is set or opened.
        /// </summary>
        public AlmeLixSession()
        {
            _invoker = new AlmeLixInvoker();
            _dataHandlers = new DataHandlerCollection();
        }

        #endregion

        #region DISPOSE

        /// <summary>
        /// Stops the reader before releasing the invoker, so a late read finds no invoker and its
        /// data is dropped, not dispatched. The device connection is not closed here.
        /// </summary>
        public virtual void Dispose()
        {
            StopRx();
            if (_invoker != null)
            {
                _invoker.Dispose();
                _invoker = null;
            }
        }

        #endregion
    }
}
