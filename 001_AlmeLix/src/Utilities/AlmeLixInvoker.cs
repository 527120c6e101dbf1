/*
 * Wraps a hidden WinForms Control so delegates can be marshalled onto the thread that created it.
 * Invoke blocks until the delegate has run there, while BeginInvoke queues it and returns.
 */
using System;

using System.Windows.Forms;

namespace AlmeLix.Utilities
{
	class AlmeLixInvoker : IDisposable
	{
		private Control _control;

		public AlmeLixInvoker()
		{ 
			_control = new Control();
			// Invoke needs the window handle, so it is made now, on the constructing thread.
			IntPtr handle = _control.Handle;
		}
		
		public void Invoke(Delegate method)
		{
			if(_control != null)
			{
				_control.Invoke(method);
			}
		}

		public void Invoke(Delegate method, params object[] args)
		{
			if(_control != null)
			{
				_control.Invoke(method, args);
			}
		}

		public void BeginInvoke(Delegate method, params object[] args)
		{
			if(_control != null)
			{
				_control.BeginInvoke(method, args);
			}
		}
		
		#region IDisposable members
		public void Dispose()
		{
			if(_control != null)
			{
				_control.Dispose();
				// Nulling the control turns later Invoke calls into no-ops and makes a second
				// Dispose harmless.
				_control = null;
			}
		}
		#endregion
	}
}
