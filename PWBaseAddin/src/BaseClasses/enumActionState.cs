namespace PWBaseAddin.BaseClasses
{
	/// <summary>
	/// State of a clsBaseAction: NONE until started, then one of the DONE states.
	/// </summary>
	public enum enumActionState
	{
		NONE,
		ACTIVE,
		DONESUCCESS,
		DONEERROR,
		DONECANCEL
	}
}
