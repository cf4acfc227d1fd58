/*
 * Base for the one-shot asynchronous actions: each subclass implements DoStartAction and reports
 * its outcome through SetState, which raises StateChanged for listeners such as a parent action.
 * StartAction accepts only an action still in the NONE state and queues DoStartAction on the GUI
 * thread through the UI kernel's invoker.
 */
using PWID.Interfaces;



namespace PWBaseAddin.BaseClasses
{
	public abstract class clsBaseAction : clsPWBaseClass
	{
		public delegate void DelgateStateChangedEvent(object sender , enumActionState newstate);
		public event DelgateStateChangedEvent StateChanged;

		private string m_ErrorStr = "";
		private enumActionState m_State;
		private object m_LockObject = new object();
		private clsPWBaseAddin m_Addin;

		public clsBaseAction(clsPWBaseAddin addin)
		{
			m_Addin = addin;
		}



        protected override bool Dispose(bool disposing)
        {
            // Disposing marks the action DONECANCEL without raising StateChanged, and drops every
            // subscriber.
            m_State = enumActionState.DONECANCEL;
            m_Addin = null;
            StateChanged = null;
			return base.Dispose (disposing);
        }

        public bool StartAction()
        {
            bool blnReturn = false;
            if (m_State == enumActionState.NONE)
            {
                // StartAction returns true once DoStartAction is queued, not once it has run;
                // without an invoker it returns false and sets only the error text.
                IPACTwareGUIThreadInvoker invoker = m_Addin.UIKernel as IPACTwareGUIThreadInvoker;
                if (invoker != null)
                {
                    blnReturn = true;
                    invoker.BeginInvoke(new InvokeDelegate(DoStartAction));
                }
                else SetErrorText("IPACTwareGUIThreadInvoker not available!");
            }
            return blnReturn;
        }

		private delegate void InvokeDelegate();

		protected abstract void DoStartAction();

        public virtual bool CancelAction()
        {
            return false;
        }


		/// <summary>
		/// State
		/// </summary>
		public enumActionState State
		{
			get{return m_State;}
		}

		/// <summary>
		/// ErrorText
		/// </summary>
		public string ErrorText
		{
			get{return m_ErrorStr;}
		}

		/// <summary>
		/// Owner
		/// </summary>
		public clsPWBaseAddin Addin
		{
			get{return m_Addin;}
		}

        protected virtual void SetState(enumActionState state)
        {
            lock (m_LockObject)
            {
                m_State = state;
            }
            // The event is raised outside the lock, after the new state is stored.
            if (StateChanged != null) StateChanged(this, m_State);
        }
                
        protected virtual void SetErrorText(string errorstr)
        {
            m_ErrorStr = errorstr;
		}
	}
}
