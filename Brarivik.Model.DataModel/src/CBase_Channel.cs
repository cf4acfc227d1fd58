/*
 * Represents one channel of a module in the data model. Config binds the channel to its parent
 * module and to a description recordset. Groups and blocks are loaded on demand through LoadGroups
 * before most operations. Scripts are evaluated through a per-channel scripting object, and
 * parameter notifications raised below are re-raised here and passed on to the module. Dispose
 * runs Unload, which releases groups, blocks, descriptions and scripting; after that most public
 * members throw ObjectDisposedException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Common.Logging;
using Brarivik.Model.BaseLibrary.SyncContext;

namespace Brarivik.Model.DataModel
{
[ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
public partial class CBase_Channel : IBase_SpecChannel, IBase_GuiChannel, IBase_ScriptingChannel, IDisposable
{
	#region explicit interface usage

	/// <summary>
	/// Each of these six events is raised by the matching CallbackParameter_* method below, before
	/// the same notification is forwarded to the parent module.
	/// </summary>
	public event IBase_GuiChannel.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;
	public event IBase_GuiChannel.OnParameterReconfiguredEventHandler OnParameterReconfigured;
	public event IBase_GuiChannel.OnParameterStateChangedEventHandler OnParameterStateChanged;
	public event IBase_GuiChannel.OnParameterValueChangedEventHandler OnParameterValueChanged;
	public event IBase_GuiChannel.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;
	public event IBase_GuiChannel.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;

	#endregion

	#region private attributes

	/// <summary>
	/// Set by Config and cleared by Unload; Unload does nothing while this is null, so a channel
	/// that was never configured is never released.
	/// </summary>
	private CBase_Module mModule;
	private string m_Id;
	/// <summary>
	/// Passed to the module's GetTranslatedText by the name property.
	/// </summary>
	private int mNameIdx;
	private CBase_ChannelScripting mScripting;
	private int mType;
	/// <summary>
	/// Fields of the description recordset; Config reads the ChannelId, name and ChannelType
	/// entries from it.
	/// </summary>
	private IndexedDictionary<object> mDescCollection;
	/// <summary>
	/// Stays null until groups are loaded and again after Unload, so callers test for null or call
	/// LoadGroups before iterating.
	/// </summary>
	private IndexedDictionary<IBase_GuiBlock> mGuiBlocks;
	private IndexedDictionary<IBase_SpecGroup> mSpecGroups;
	/// <summary>
	/// Only when true does UpdateDependencies ask the module to update its dependencies.
	/// </summary>
	private bool mScriptAccess;
	private IBase_GuiParameter mMainValueParameter;
	private string mMainValueString;
	private bool _IsDisposed;

	#endregion

	#region ctors

	public CBase_Channel(StaSynchronizationContext syncContext)
	{
		mMainValueString = "";
		_SyncContext = syncContext;
		// The field is passed by reference, so _SyncContext must already be assigned at this
		// point.
		this.mScripting = new CBase_ChannelScripting(ref _SyncContext);
	}

	#endregion

	#region public properties

	internal CBase_Module modul
	{
		get { var m = this.mModule; return m; }
	}

	public string id
	{
		get { var i = this.m_Id; return i; }
	}

	#endregion

	#region internal methods

	/// <summary>
	/// Returns null when LoadGroups fails. With a model version index above zero, only scripts
	/// prefixed "#:" or "!:" are evaluated, with the prefix removed; for example "#:1+2" evaluates
	/// "1+2", and any other text is returned unchanged. At version index zero the whole script is
	/// evaluated.
	/// </summary>
	internal object Evaluate(ref string script, bool ignoreError = false)
	{
		object result;
		object res = null;
		try
		{
			// This only logs a warning; evaluation still goes ahead.
			if (script.Contains("P("))
			{
				log.Warn("Script contains access to at least one parameter!");
			}

			if (this.LoadGroups() == true)
			{
				if (this.mModule.GetModelVersionIndex() > 0)
				{
					// Text of two characters or fewer cannot hold a prefix plus a body, so "#:"
					// itself is returned unchanged.
					if (script.Length > 2)
					{
						// Strings.Left and Strings.Mid count from 1, so Mid(script, 3) drops the
						// first two characters.
						var prefix = Strings.Left(script, 2);
						switch (prefix)
						{
							case @"#:":
								{
									var t = Strings.Mid(script, 3);
									res = this.EvaluateRawScript(ref t, ignoreError: ignoreError);
									break;
								}
							case  @"!:":
								{
									var t1 = Strings.Mid(script, 3);
									res = this.EvaluateRawScript(ref t1, ignoreError: ignoreError);
									break;
								}

							default:
								{
									// Plain text is returned unevaluated even when it contains a
									// parenthesis; in that case only a warning is logged.
									if (script.Contains("("))
									{
										log.Warn("Script is not null!");
									}

									res = script;
									break;
								}
						}
					}
					else
					{
						res = script;
					}
				}
				else
				{
					res = this.EvaluateRawScript(ref script, ignoreError: ignoreError);
				}
			}

			result = res;
		}
		catch (Exception ex)
		{
			log.Error("(" + script + "): " + ex.Message);
			// If the exception came from the evaluation call itself, res is still null here.
			result = res;
		}
		return result;
	}

	/// <summary>
	/// Rewrites the caller's string through ref, removing line breaks and "^^" before evaluating.
	/// With asString set, a null result is replaced by the cleaned script text. Otherwise a null
	/// result is logged unless ignoreError is set. Returns null when the groups cannot be loaded.
	/// </summary>
	internal object EvaluateRawScript(ref string script, bool ignoreError = false, bool asString = false)
	{
		// remove enters
		if (script.Contains(Constants.vbCr) | script.Contains(Constants.vbCrLf) | script.Contains(Constants.vbLf))
		{
			// Removing vbCr first leaves no vbCrLf to match, but the chain still strips every CR
			// and LF; for example "a\r\nb" becomes "ab".
			script = script.Replace(Constants.vbCr, "").Replace(Constants.vbCrLf, "").Replace(Constants.vbLf, "");
		}

		if (script.Contains("^^"))
		{
			script = script.Replace("^^", string.Empty);
		}

		object result = null;

		if (this.LoadGroups() == true)
		{
			// Errors are suppressed in the scripting call when either asString or ignoreError is
			// true.
			result = this.mScripting.Evaluate(script, (asString == true) | (ignoreError == true));

			if (asString == true)
			{
				if (result is null)
				{
					result = script;
				}
			}
			else if (ignoreError == false)
			{
				if (result is null)
				{
					log.Error(string.Format("Parameter '{0}' ({1}): Result is Null or Empty!", this.m_Id, script));
				}
			}

		}

		return result;
	}

	public void ExecuteScript(ref string script)
	{
		this.CheckDataModelDisposed();
		this.mScripting.ExecuteScript(ref script);
	}

	/// <summary>
	/// Repeats the module update followed by one pass over the groups until no group reports a
	/// change. For example, if the groups report a change twice and then none, the module update
	/// runs three times. If the module update throws, the method logs, collects scripting garbage
	/// and returns early, skipping CheckConsistency.
	/// </summary>
	internal bool UpdateDependencies()
	{
		var result = false;

		do
		{
			try
			{
				if (this.scriptAccess == true)
				{
					this.mModule.UpdateDependencies();
				}
			}
			catch (Exception ex)
			{
				log.Warn(ex.Message);
				this.mScripting.CollectGarbage();
				result = false;
				return result;
			}
		}
		while (this.UpdateDependenciesOneTime() == true);

		this.CheckConsistency();

		this.mScripting.CollectGarbage();

		return result;
	}

	/// <summary>
	/// Returns true if any group changed in this pass; every group is still visited after the first
	/// true, so each one gets its pass.
	/// </summary>
	internal bool UpdateDependenciesOneTime()
	{
		bool result;

		if (this.mSpecGroups is null)
		{
			result = false;
		}
		else
		{
			result = false;
			foreach (CBase_Group group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
			{
				if (group.UpdateDependenciesOneTime())
					result = true;
			}
		}

		return result;
	}

	/// <summary>
	/// Every group is checked even after a failure; the result is true when no groups are loaded.
	/// </summary>
	internal bool CheckConsistency()
	{
		bool result;
		if (this.mSpecGroups is null)
		{
			result = true;
		}
		else
		{
			result = true;
			foreach (CBase_Group group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
			{
				if (!group.CheckConsistency()) result = false;
			}
		}

		return result;
	}

	/// <summary>
	/// Must run before members that use mModule or mDescCollection. If a conversion fails, the
	/// method logs and returns false, but mModule and the scripting module have already been set by
	/// then.
	/// </summary>
	internal bool Config(CBase_Module parent, Recordset desc)
	{
		bool result;

		try
		{
			this.mModule = parent;
			this.mScripting.SetModule(this.mModule);
			this.mDescCollection = desc.Fields;
			this.m_Id = Conversions.ToString(mDescCollection["ChannelId"]);
			this.mNameIdx = Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["name"], 0));
			this.mType = Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["ChannelType"], 0));
			result = true;
		}
		catch (Exception ex)
		{
			log.Error("An error occured!", ex);
			result = false;
			return result;
		}

		return result;
	}

	#endregion

	#region internal properties

	internal bool scriptAccess
	{
		get { var s = this.mScriptAccess; return s; }
		set { this.mScriptAccess = value; }
	}

	#endregion

	#region internal methods

	/// <summary>
	/// Releases resources in order: groups, blocks, descriptions, scripting, and the module last.
	/// Because mModule becomes null, a second call does nothing. mScripting is null afterwards,
	/// which is why Dispose marks the channel disposed right after this.
	/// </summary>
	internal void Unload()
	{
		if (this.mModule != null)
		{
			this.mMainValueParameter = null;

			if (this.mSpecGroups is object)
			{
				foreach (CBase_Group group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
					group.Dispose();

				this.mSpecGroups.Dispose();
				this.mSpecGroups = null;
			}

			if (this.mGuiBlocks is object)
			{
				foreach (CBase_Block group in (IEnumerable<IBase_GuiBlock>)this.mGuiBlocks)
					group.Dispose();
				this.mGuiBlocks.Dispose();
				this.mGuiBlocks = null;
			}

			this.mMainValueString = string.Empty;
			this.mDescCollection.Dispose();

			this.mScripting.Dispose();
			this.mScripting = null;

			this.mModule = null;
		}

	}

	#endregion

	#region internal callbacks

	/// <summary>
	/// The event is copied to a local before Invoke, so a handler removed after the null check
	/// cannot cause a null call. Local subscribers run before the module is notified.
	/// </summary>
	internal void CallbackParameter_OnParameterConfigStateChanged(IBase_GuiParameter p)
	{
		// pass it upwards
		var ev = this.OnParameterConfigStateChanged;
		ev?.Invoke(p);
		this.mModule?.CallbackParameter_OnParameterConfigStateChanged(p);
	}

	internal void CallbackParameter_OnParameterReconfigured(IBase_GuiParameter p)
	{
		// pass it upwards
		var ev = this.OnParameterReconfigured;
		ev?.Invoke(p);
		this.mModule?.CallbackParameter_OnParameterReconfigured(p);
	}

	internal void CallbackParameter_OnParameterStateChanged(IBase_GuiParameter p)
	{
		// pass it upwards
		var ev = this.OnParameterStateChanged;
		ev?.Invoke(p);
		this.mModule?.CallbackParameter_OnParameterStateChanged(p);
	}

	internal void CallbackParameter_OnParameterValueChanged(IBase_GuiParameter p)
	{
		// pass it upwards
		var ev = this.OnParameterValueChanged;
		ev?.Invoke(p);
		this.mModule?.CallbackParameter_OnParameterValueChanged(p);
	}

	internal void CallbackParameter_OnParameterValueChangedByGui(IBase_GuiParameter p)
	{
		// pass it upwards
		var ev = this.OnParameterValueChangedByGui;
		ev?.Invoke(p);
		this.mModule?.CallbackParameter_OnParameterValueChangedByGui(p);
	}

	internal void CallbackParameter_OnParameterValueChangedBySpec(IBase_GuiParameter p)
	{
		// pass it upwards
		var ev = this.OnParameterValueChangedBySpec;
		ev?.Invoke(p);
		this.mModule?.CallbackParameter_OnParameterValueChangedBySpec(p);
	}

	public IndexedDictionary<IBase_GuiBlock> blocks
	{
		get
		{
			CheckDataModelDisposed();

			IndexedDictionary<IBase_GuiBlock> result = null;

			// Returns null when the groups cannot be loaded.
			if (this.LoadGroups() == true)
			{
				result = this.mGuiBlocks;
			}

			return result;
		}
	}

	/// <summary>
	/// Acts only on groups that are already loaded, as SetUnknown does; LockDataset, ResetValue,
	/// ClearUnknown and UnlockDataset load the groups first.
	/// </summary>
	public void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds)
	{
		CheckDataModelDisposed();

		if (this.mSpecGroups is object)
		{
			foreach (IBase_GuiGroup group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
				group.ClearModified(kind);
		}

	}

	public void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds)
	{
		CheckDataModelDisposed();

		if (this.LoadGroups() == true)
		{
			foreach (IBase_GuiGroup group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
				group.LockDataset(kind);
		}

	}

	public void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds)
	{
		CheckDataModelDisposed();

		if (this.LoadGroups() == true)
		{
			foreach (IBase_GuiGroup group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
				group.ResetValue(kind);
		}

	}

	public void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
	{
		CheckDataModelDisposed();

		if (this.mSpecGroups is object)
		{
			foreach (IBase_GuiGroup group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
				group.SetUnknown(kind);
		}

	}

	public void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
	{
		CheckDataModelDisposed();

		if (this.LoadGroups() == true)
		{
			foreach (IBase_GuiGroup group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
				group.ClearUnknown(kind);
		}

	}

	#endregion

	#region IBase_GuiChannel implementation

	string IBase_GuiChannel.id
	{
		get
		{
			CheckDataModelDisposed();
			return this.m_Id;
		}
	}

	IBase_GuiModule IBase_GuiChannel.modul
	{
		get
		{
			CheckDataModelDisposed();
			return this.mModule;
		}
	}

	public string name
	{
		get
		{
			CheckDataModelDisposed();

			string result = null;
			// Returns null until Config has set the module.
			if (this.mModule is object)
			{
				result = this.mModule.GetTranslatedText(mNameIdx);
			}

			return result;
		}
	}

	public IBase_SpecChannel Spec
	{
		get
		{
			CheckDataModelDisposed();

			// Returns the same object through its spec interface; Gui does the same for the GUI
			// interface.
			return this;
		}
	}

	public void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds)
	{
		CheckDataModelDisposed();

		if (this.LoadGroups() == true)
		{
			foreach (IBase_GuiGroup group in (IEnumerable<IBase_SpecGroup>)this.mSpecGroups)
				group.UnlockDataset(kind);
		}

	}

	#endregion

	/// <remarks>type is different to interface</remarks>
	public CBase_ScriptingGroups groups
	{
		get
		{
			CheckDataModelDisposed();

			CBase_ScriptingGroups result;
			// Returns the scripting wrapper's group collection, not mSpecGroups, and null when
			// loading fails.
			if (this.LoadGroups() == true)
			{
				result = this.mScripting.groups;
			}
			else
			{
				result = null;
			}

			return result;
		}
	}


	#region Base_Specchannel implementation

	public void IBase_SpecChannel_CheckConsistency()
	{
		CheckDataModelDisposed();

		CheckConsistency();
	}

	void IBase_SpecChannel.CheckConsistency()
	{
		// The explicit interface member forwards to the public wrapper, which checks for disposal
		// first.
		IBase_SpecChannel_CheckConsistency();
	}


	public IBase_SpecChannel Clone()
	{
		CheckDataModelDisposed();

		// Always returns null after the disposal check.
		return null;
	}

	public bool IBase_SpecChannel_Compare(IBase_SpecChannel @ref, eParameterKind kind = eParameterKind.eParamKindAllKinds)
	{
		CheckDataModelDisposed();

		var result = Compare(@ref, kind);

		return result;
	}

	bool IBase_SpecChannel.Compare(IBase_SpecChannel @ref, eParameterKind kind)
	{
		return this.IBase_SpecChannel_Compare(@ref, kind);
	}

	public IndexedDictionary<object> desc
	{
		get
		{
			CheckDataModelDisposed();
			IndexedDictionary<object> result = this.mDescCollection;

			return result;
		}
	}

	/// <summary>
	/// A DBNull script yields null. Any other value is converted to a string and evaluated; an
	/// exception there is logged and also yields null.
	/// </summary>
	public object EvaluateScript(object script)
	{
		CheckDataModelDisposed();

		object result;

		if (!Information.IsDBNull(script))
		{
			try
			{
				var t = Conversions.ToString(script);
				result = this.EvaluateRawScript(ref t);
			}
			catch (Exception ex)
			{
				log.Error("(" + script + "): Error while evaluating the script!", ex);
				result = null;
			}
		}
		else
		{
			result = null;
		}

		return result;
	}

	public IBase_GuiChannel Gui
	{
		get
		{
			CheckDataModelDisposed();

			return this;
		}
	}

	string IBase_SpecChannel.id
	{
		get
		{
			CheckDataModelDisposed();

			return this.m_Id;
		}
	}

	IBase_SpecModule IBase_SpecChannel.modul
	{
		get
		{
			CheckDataModelDisposed();

			return this.mModule;
		}
	}

	IndexedDictionary<IBase_SpecGroup> IBase_SpecChannel.groups
	{
		get
		{
			CheckDataModelDisposed();
			IndexedDictionary<IBase_SpecGroup> result;

			if (this.LoadGroups() == true)
			{
				result = this.mSpecGroups;
			}
			else
			{
				result = null;
			}

			return result;
		}
	}

	/// <summary>
	/// Searches mGuiBlocks linearly by database_idx, resetting b after each non-matching block so
	/// that null after the loop means not found. A missing block is read from the Blocks table by
	/// IDX, configured with this channel and added under its id, and the recordset is then closed.
	/// mGuiBlocks must not be null.
	/// </summary>
	private CBase_Block CreateBlock(int BlockIdx)
	{
		CBase_Block b = null;

		foreach (CBase_Block blk in (IEnumerable<IBase_GuiBlock>)this.mGuiBlocks)
		{
			b = blk;
			if (b.database_idx == BlockIdx)
			{
				break;
			}
			b = null;
		}

		if (b == null)
		{
			b = new CBase_Block();

			var _desc = this.mModule.database().Execute("select * from Blocks where IDX=" + Conversions.ToString(BlockIdx));
			b.Config(this, _desc);
			this.mGuiBlocks.Add(b, b.id);

			_desc.Close();
			_desc = null;
		}

		return b;
	}

	bool IBase_SpecChannel.scriptAccess
	{
		get
		{
			CheckDataModelDisposed();
			return this.mScriptAccess;
		}
	}

	public void IBase_SpecChannel_UpdateDependencies()
	{
		CheckDataModelDisposed();

		this.UpdateDependencies();
	}

	void IBase_SpecChannel.UpdateDependencies()
	{
		this.IBase_SpecChannel_UpdateDependencies();
	}

	/// <summary>
	/// kind is a flag mask: a parameter is included when its kind shares any bit with it. Each
	/// included value is stored under the parameter's full path. The result is empty when the
	/// groups cannot be loaded.
	/// </summary>
	public IndexedDictionary<string> GetModelData(eParameterKind kind)
	{
		CheckDataModelDisposed();

		var data = new IndexedDictionary<string>();

		if (this.LoadGroups() == true)
		foreach (IBase_SpecGroup group in (IEnumerable<IBase_SpecGroup>)mSpecGroups)
		{
			foreach (IBase_SpecParameter parameter in (IEnumerable<IBase_SpecParameter>)group.parameters)
			{
				if ((parameter.kind & kind) != 0)
				{

					var fullpath = parameter.GetFullPath();
					data.Add(parameter.realvalueForStorage, fullpath);
				}
			}
		}
		return data;
	}

	#endregion

	#region IDisposable Support

	public bool IsDisposed { get { return this._IsDisposed; } }
	private StaSynchronizationContext _SyncContext;
	private static readonly ILog log = LogManager.GetLogger(typeof(CBase_Channel));

	private void CheckDataModelDisposed()
	{
		// Throws ObjectDisposedException once Dispose(true) has completed.
		if (this._IsDisposed == true)
		{
			throw new ObjectDisposedException("Datamodel is disposed!");
		}
	}

	/// <summary>
	/// Only the disposing path releases anything. The flag is set after Unload, so if Unload
	/// throws, the channel is not marked disposed.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (this._IsDisposed == false)
		{
			if (disposing == true)
			{
				this.Unload();
				this._IsDisposed = true;
			}
		}
	}

	public void Dispose()
	{
		Dispose(true);
		// Prevents a finalizer from running for this object again after the explicit release.
		GC.SuppressFinalize(this);
	}

	#endregion
}

}
