using System;
using System.Collections.ObjectModel;
using System.Security;
using System.Windows.Media;
using Brarivik.Model.DataModel;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Models;
using Brarivik.Model.Ui.ConfigContainer.Plugin;

namespace Brarivik.Model.Ui.ConfigContainer
{
  /// <summary>
  /// Contract for the parameter grid control: it hosts the toolbar items, builds either a grid or a
  /// self-contained container, and reports context changes, parameter edits and user level changes.
  /// A context change happens in two steps. OnRequestDtmControlContextChange must be raised first,
  /// and EnforceRequestedContextChange then applies the change unless a handler cancelled it.
  /// Custom toolbar ids must be non-zero and must differ from the internal ids. Looking up or
  /// removing an unknown id returns null or false, never an exception. BuildGrid expects Module to
  /// be prepared for the requested mode beforehand.
  /// </summary>
  public interface IDtmControl : IDisposable
  {
    #region " -- Properties --"

    /// <summary>
    /// Gets or sets the module to the grid.
    /// </summary>
    IBase_SpecModule Module { get; set; }
    /// <summary>
    /// Sets or returns a string to show below the grid (context, block, etc.)
    /// </summary>
    string DisplayContextString { get; set; }
    /// <summary>
    /// Indicates if the toolbar is enabled or not.
    /// </summary>
    bool IsToolbarEnabled { get; set; }
    /// <summary>
    /// Indicates if the ident area on the ccl state grid is collapsed.
    /// </summary>
    bool IdentAreaCollapsed { get; set; }
    /// <summary>
    /// Indicates if the ccl grid is in direct or channel-wise mode.
    /// </summary>
    bool GridIsInDirectMode { get; set; }
    /// <summary>
    /// Sets or returns the available toolbar items.
    /// </summary>
    ObservableCollection<UiToolbarCommand> ToolbarItems { get; }

    #endregion

    #region " -- Events --"

    /// <summary>
    /// Is raised, when a contextChange by user was requested (e.g. user clicked the 'channel per channel view' item in the toolbar).
    /// The control using this interface needs to handle this event in order to support the requested context change.
    /// </summary>
    event EventHandler<DtmControlContextChangeEventArgs> OnRequestDtmControlContextChange;
    /// <summary>
    /// Is raised, when a parameter has changed by the user.
    /// </summary>
    event EventHandler<ParameterChangedArgs> OnParameterChangedByUser;
    /// <summary>
    /// Is raised, when the userlevel has changed.
    /// </summary>
    event EventHandler<UserlevelArgs> OnUserLevelChanged;

    #endregion

    #region " -- Methods --"

    /// <summary>
    /// Adds a new item to the list of available toolbar commands.
    /// </summary>
    /// <param name="itemType">The type of the toolbar item.</param>
    /// <param name="image">Icon to show</param>
    /// <param name="caption">Display text.</param>
    /// <param name="onExecuteActionHandler">Function pointer to function called when item is clicked.</param>
    /// <param name="onCanExecuteAction">The action to determine if this UiCommands can execute or not.</param>
    /// <param name="customCommandId">A CustomCommandID. Must not equal any internal commandId or zero!</param>
    /// <param name="isVisible">Indicates if the item is visible or not.</param>
    /// <param name="isEnabled">Indicates if the item is enabled or not.</param>
    /// <param name="isChecked">Indicates if the item is checked or not.</param>
    bool AddCustomToolbarItem(EBarItemType itemType, ImageSource image, string caption, Action<object> onExecuteActionHandler, Func<object, bool> onCanExecuteAction, int customCommandId, bool isVisible = true, bool isEnabled = true, bool isChecked = false);

    /// <summary>
    /// Returns the toolbar item with given customId. If no or invalid customId is given or toolbar item not found, it returns null.
    /// </summary>
    /// <param name="customId"></param>
    /// <returns></returns>
    UiToolbarCommand GetCustomToolbarItem(int customId);

    /// <summary>
    /// Removes the custom toolbar item with given customId. If no or invalid customId is given or toolbar item not found, it returns false.
    /// </summary>
    /// <param name="customId"></param>
    /// <returns></returns>
    bool RemoveCustomToolbarItem(int customId);

    /// <summary>
    /// Builds the grid from the current module and sets the default context.
    /// </summary>
    /// <param name="mode">Sets the requested grid mode. Note that module must be prepared accordingly.</param>
    /// <param name="block"></param>
    /// <param name="actionHandler"></param>
    /// <param name="parameterAccessLevel">Minimum user level.</param>
    /// <param name="displayMainValues">True if the current process values should be shown (primary or maintenance processtags).</param>
    /// <param name="allowedKinds">Flag to control which kinds of parameters are allowed to be shown. This is necessary for the separation of service tools.</param>
    void BuildGrid(EGridMode mode, string block, Action<object> actionHandler, bool displayMainValues, int parameterAccessLevel, eParameterKind allowedKinds = eParameterKind.All);

    /// <summary>
    /// Builds the custom UserControl that handles all functionality itself (container mode). And sets the default context.
    /// </summary>
    /// <param name="control"></param>
    /// <param name="block"></param>
    /// <param name="actionHandler"></param>
    /// <param name="parameterAccessLevel">Minimum user level.</param>
    /// <param name="allowedKinds">Flag to control which kinds of parameters are allowed to be shown. This is necessary for the separation of service tools.</param>
    void BuildContainer(IContainerUi control, string block, Action<object> actionHandler, int parameterAccessLevel, eParameterKind allowedKinds = eParameterKind.All);

    /// <summary>
    /// Cleans up the dtm control, e.g. unsubscribe from events.
    /// </summary>
    void CleanUp();

    /// <summary>
    /// Compares the module with the given module.
    /// </summary>
    /// <param name="modelToCompare"></param>
    /// <param name="headerText"></param>
    /// <param name="displayCompareValues"></param>
    /// <returns></returns>
    bool CompareToModule(IBase_SpecModule modelToCompare, string headerText = "", bool displayCompareValues = true);
    /// <summary>
    /// Enforces a new context, that has been requested before. The OnRequestDtmControlContextChange event must be fired before calling this method.
    /// </summary>
    void EnforceRequestedContextChange();

    /// <summary>
    /// Returns the context of the dtmControl.
    /// </summary>
    DtmControlContext GetContext();

    /// <summary>
    /// Returns the current user level stored in the Svm settings
    /// </summary>
    /// <returns></returns>
    int GetUserAccessLevel();

    /// <summary>
    /// Initializes the required settings of the dtm control to access resources.
    /// </summary>
    void Initialize(string rootPath, string pathToCommonDtmResources);
    /// <summary>
    /// If subclassing, implements the components (Design-Time).
    /// </summary>
    void InitializeComponent();

    /// <summary>
    /// Sets the right context to the dtmControl.
    /// </summary>
    void SetContext(EDtmControlContext context);

    /// <summary>
    /// Enables or disables the developer help mode.
    /// </summary>
    /// <param name="enable"></param>
    void SetDeveloperHelpMode(bool enable);

    /// <summary>
    /// Changes the icon image of the given parameter.
    /// </summary>
    /// <param name="parameter"></param>
    /// <param name="image"></param>
    void SetParameterIcon(IBase_SpecParameter parameter, GridImages image);

    /// <summary>
    /// Enables or disables 'preliminary' mode. If enabled, a text will be added to the object description of each parameter.
    /// </summary>
    /// <param name="enable"></param>
    /// <param name="additionalText"></param>
    void SetPreliminaryVersion(bool enable, string additionalText);

    /// <summary>
    /// Sets the current user level.
    /// </summary>
    /// <param name="value"></param>
    void SetUserAccessLevel(int value);

    /// <summary>
    /// Shows or hides further information when reading or loading data.
    /// </summary>
    /// <param name="enable"></param>
    void ShowProcessingContent(bool enable);

    /// <summary>
    /// Export the module/data to an csv file.
    /// </summary>
    /// <param name="filename"></param>
    void ExportDataToCsv(string filename);

    #endregion
  }
}
