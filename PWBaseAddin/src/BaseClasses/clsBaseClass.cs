using System;

namespace PWBaseAddin.BaseClasses
{
	/// <summary>
	/// Base
	/// </summary>
	public abstract class clsBaseClass : IDisposable
	{
		/// <summary>
		/// destructor
		/// </summary>
		~clsBaseClass()
		{
			Dispose(false);
		}

		private int m_Disposed = 0;


		/// <summary>
		/// Call this method when caller is done with member
		/// </summary>
		public void Dispose()
		{
			// Interlocked.Exchange makes only the first Dispose call run the cleanup, even when
			// several threads call it at once.
			if (System.Threading.Interlocked.Exchange(ref m_Disposed, 1) == 0)
			{
				// The finalizer is suppressed only when the override reports that cleanup
				// finished.
				if (Dispose(true))
				{
					//Do not call Finalizer because dispose already perfomed
					System.GC.SuppressFinalize(this);
				}
			}
		}

		/// <summary>
		/// Disposes any memory resource owned by the member.
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual bool Dispose(bool disposing)
		{
			bool blnReturn = false;

			blnReturn = true;

			return blnReturn;
		}

		/// <summary>
		/// returns true if disposed
		/// </summary>
		public bool IsDisposed
		{
			get{ return m_Disposed != 0;}

		}

	}
}
