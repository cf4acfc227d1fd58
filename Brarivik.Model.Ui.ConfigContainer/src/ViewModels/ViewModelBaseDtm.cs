namespace Brarivik.Model.Ui.ConfigContainer.ViewModels {
    using System;
    using System.Windows;
    using System.Runtime.CompilerServices;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Brarivik.Model.Ui.ConfigContainer.Models;
    using DataModel;
    using DataModel.Resources;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using IdentArea;
    using log4net;
    using Common.Enums;
    using System.Globalization;

    /// <summary>
    /// ViewModel for the DTM-Control
    /// </summary>
    internal class ViewModelBaseDtm : Brarivik.Model.Ui.BaseViewModel.BaseViewModel, IDisposable {
        #region fields
        protected const string ALL_PARAMS = "ALL";
        protected IResourceServer _resourceServer;
        protected IViewIdentArea _viewIdent;
        protected IBase_SpecModule _module;
        protected ObservableCollection<DocumentPanelMvvm> _documentPanels;
        protected string _pathToResourceDb;
        protected string _rootPath;
        protected ObservableCollection<AccessLevel> _userLevels;
        protected AccessLevel _selectedUserLevel;
        protected string _password;
        protected string _passwordCaption;
        protected string _errorMessageLogin;
        protected bool _onLanguageChangedEventSubscribed;
        protected bool _showLoadingContent;
        protected bool _isToolbarEnabled;
        protected string _isIdentAreaCollapsedCaption;
        private bool _identAreaCollapsed;
        private string _userCaption;
        private string _userLevel;
        private string _displayContext;

        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelBaseDtm));

        /// <summary>
        /// Dependency property of the toolbar items
        /// </summary>
        public static readonly DependencyProperty ToolbarItemsProperty = DependencyProperty.Register("ToolbarItems", typeof(ObservableCollection<UiToolbarCommand>), typeof(ViewModelContainer), new PropertyMetadata(null));
        #endregion

        #region cTor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="identArea">Ident area</param>
        public ViewModelBaseDtm(IViewIdentArea identArea) : this() {
            // A null ident area falls back to the stub, so the writes below and in Module never
            // meet null. The ident fields then start empty.
            _viewIdent = identArea ?? new ViewModelIdentStub();
            _viewIdent.ModuleType = string.Empty;
            _viewIdent.ModuleDescription = string.Empty;
            _viewIdent.ModulePictureURI = string.Empty;
            _viewIdent.LabelPreliminaryVersion = string.Empty;
            // Only this constructor creates the toolbar collection. After the parameterless one
            // alone, ToolbarItems returns null until something sets the property.
            SetValue(ToolbarItemsProperty, new ObservableCollection<UiToolbarCommand>());
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewModelBaseDtm() {
            _isToolbarEnabled = true;
            _viewIdent = new ViewModelIdentStub();
            _documentPanels = new ObservableCollection<DocumentPanelMvvm>();
            _password = string.Empty;
            _userLevels = new ObservableCollection<AccessLevel>();
        }
        #endregion

        #region properties
        /// <summary>
        /// Documents to display inside of the DTM
        /// </summary>
        public ObservableCollection<DocumentPanelMvvm> DocumentPanels {
            get {
                return _documentPanels;
            }
        }

        /// <summary>
        /// Are the toolbar button enabled?
        /// </summary>
        public bool IsToolbarEnabled {
            get {
                return _isToolbarEnabled;
            }
            set {
                SetProperty(ref _isToolbarEnabled, value);
            }
        }

        /// <summary>
        /// Data model module
        /// </summary>
        public IBase_SpecModule Module {
            get { return _module; }
            set {
                // Setting the same module, or null twice, is a no-op. This avoids re-reading
                // identity data and raising "Module" again.
                if ((_module == null && value == null) || (_module != null && _module.Equals(value)))
                    return;

                // Detach from the outgoing module before replacing it. Otherwise that module keeps
                // this view model alive and still pushes its language changes here.
                if (_module != null && _onLanguageChangedEventSubscribed) {
                    _module.Gui.OnLanguageChanged -= OnLanguageChangedByModule;
                    _onLanguageChangedEventSubscribed = false;
                }

                _module = value;

                if (_module != null) {
                    // The new module must provide Gui and fdtDeviceTypeInformation.version, or
                    // these reads throw.
                    _viewIdent.ModulePictureURI = _module.Gui.image;
                    _viewIdent.ModuleType = _module.fdtDeviceTypeInformation.version.name;
                    _viewIdent.ModuleDescription = _module.Gui.description;

                    // Applies the new module's language at once, because the event below only
                    // reports later changes. A language other than German or English throws here,
                    // before the subscription, so _module stays assigned but unsubscribed and
                    // "Module" is not notified.
                    OnLanguageChangedByModule(_module.Gui);

                    // The flag keeps a single subscription per module. Dispose checks the same
                    // flag, so it must stay in step with the handler.
                    if (!_onLanguageChangedEventSubscribed) {
                        _module.Gui.OnLanguageChanged += OnLanguageChangedByModule;
                        _onLanguageChangedEventSubscribed = true;
                    }
                }

                NotifyPropertyChanged("Module");
            }
        }

        /// <summary>
        /// List of possible user levels
        /// </summary>
        public ObservableCollection<AccessLevel> UserLevels {
            get {
                return _userLevels;
            }
        }

        /// <summary>
        /// Selected user level
        /// </summary>
        public AccessLevel SelectedUserLevel {
            get {
                return _selectedUserLevel;
            }
            set {
                SetProperty(ref _selectedUserLevel, value);
            }
        }

        /// <summary>
        /// Password caption
        /// </summary>
        public string PasswordCaption {
            get {
                return _passwordCaption;
            }
            set {
                SetProperty(ref _passwordCaption, value);
            }
        }

        /// <summary>
        /// Password
        /// </summary>
        public string Password {
            get {
                return _password;
            }
            set {
                SetProperty(ref _password, value);
            }
        }

        /// <summary>
        /// User caption
        /// </summary>
        public string UserCaption {
            get {
                return _userCaption;
            }
            set {
                SetProperty(ref _userCaption, value);
            }
        }

        /// <summary>
        /// User level caption
        /// </summary>
        public string UserLevel {
            get {
                return _userLevel;
            }
            set {
                SetProperty(ref _userLevel, value);
            }
        }

        /// <summary>
        /// Ident area collapsed
        /// </summary>
        public bool IdentAreaCollapsed {
            get {
                return _identAreaCollapsed;
            }
            set {
                // Needs SetupResourceServer to have run first, because _resourceServer is used
                // here. The caption is set before the flag so bindings never show a stale text.
                // Collapsed shows the expand caption and expanded shows the collapse caption.
                IsIdentAreaCollapsedCaption = value ? _resourceServer.GetText("IDS_IDENT_AREA_EXPAND_CAPTION") : _resourceServer.GetText("IDS_IDENT_AREA_COLLAPSE_CAPTION");
                SetProperty(ref _identAreaCollapsed, value);
            }
        }

        /// <summary>
        /// Content of the expands / collapse ident area
        /// </summary>
        public string IsIdentAreaCollapsedCaption {
            get {
                return _isIdentAreaCollapsedCaption;
            }
            set {
                SetProperty(ref _isIdentAreaCollapsedCaption, value);
            }
        }

        /// <summary>
        /// Error message during login
        /// </summary>
        public string ErrorMessageLogin {
            get {
                return _errorMessageLogin;
            }
            set {
                SetProperty(ref _errorMessageLogin, value);
            }
        }

        /// <summary>
        /// Display the loading content
        /// </summary>
        public bool ShowLoadingContent {
            get {
                return _showLoadingContent;
            }
            set {
                SetProperty(ref _showLoadingContent, value);
            }
        }

        /// <summary>
        /// Content for the context displayed on the DTM
        /// </summary>
        public string DisplayContextString {
            get {
                return _displayContext;
            }
            set {
                SetProperty(ref _displayContext, value);
            }
        }

        /// <summary>
        /// Toolbar items
        /// </summary>
        public ObservableCollection<UiToolbarCommand> ToolbarItems {
            get {
                return (ObservableCollection<UiToolbarCommand>)GetValue(ToolbarItemsProperty);
            }
        }
        #endregion

        #region functions
        /// <summary>
        /// Language changed by module
        /// </summary>
        /// <param name="module">GUI module</param>
        protected void OnLanguageChangedByModule(IBase_GuiModule module) {
            // GERMAN maps to de-DE and ENGLISH to en-US. Any other code throws, including when
            // called from the module's language event.
            switch ((long)module.GetLanguage()) {
                case (long)gui.t_Language.GERMAN:
                    SetLanguage(new CultureInfo("de-DE"));
                    break;

                case (long)gui.t_Language.ENGLISH:
                    SetLanguage(new CultureInfo("en-US"));
                    break;

                default:
                    throw new ArgumentOutOfRangeException("module", "Invalid set language code by data model!");
            }
        }

        /// <summary>
        /// Setup resource server
        /// </summary>
        /// <param name="eventHandler">Event handler for missing resource ID</param>
        protected void SetupResourceServer(EventHandler<ResourceIsMissingArgs> eventHandler) {
            // The server is created once, and the handler is attached only on that first call.
            // Later handlers are ignored, but the current _language is applied on every call.
            if (_resourceServer == null) {
                _resourceServer = new ResourceServer(_pathToResourceDb, _language);
                _resourceServer.OnResourceIsMissing += eventHandler;
            }
            _resourceServer.SetLanguage(_language);
        }

        /// <summary>
        /// Display preliminary version
        /// </summary>
        /// <param name="enable">Enable or disable</param>
        /// <param name="additionalText">Text which is put before the 'Preliminary version' text</param>
        public void SetDisplayPreliminaryVersion(bool enable, string additionalText) {
            if (_resourceServer == null)
                throw new InvalidOperationException("Resource server is not initialized yet!");

            // Example: enable with "Beta" gives "Beta " followed by the preliminary text.
            // Disabling leaves only additionalText, so pass an empty string to clear the label.
            if (enable)
                _viewIdent.LabelPreliminaryVersion = additionalText + " " + _resourceServer.GetText("IDS_PRELIMINARY_VERSION");
            else
                _viewIdent.LabelPreliminaryVersion = additionalText;
        }

        #region dispose

        // Track whether Dispose has been called.
        private bool _isDisposed = false;
        protected virtual void Dispose(bool isDisposing) {
            // Repeated calls do nothing after the first full cleanup. Cleanup runs only when
            // isDisposing is true.
            if (isDisposing && !_isDisposed) {
                if (_module != null && _onLanguageChangedEventSubscribed) {
                    _module.Gui.OnLanguageChanged -= OnLanguageChangedByModule;
                    _onLanguageChangedEventSubscribed = false;
                }

                (_resourceServer as IDisposable)?.Dispose();

                _isDisposed = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose() {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Add a seperator item
        /// </summary>
        /// <param name="length">Length of the seperator</param>
        /// <returns>True at succeed, false otherwise</returns>
        public bool AddSeparatorItem(int length = 10) {
            // The width comes from a caption of spaces, so length 10 gives ten spaces. A negative
            // length throws from the string constructor. Because the action is NONE, separators
            // never count in the custom-ID checks.
            ToolbarItems.Add(new UiToolbarCommand(null, null, ECommandAction.NONE, EBarItemType.SEPERATOR, true, false, false) {
                Caption = new string(' ', length)
            });

            return true;
        }

        /// <summary>
        /// Add a custom image and execute button
        /// </summary>
        /// <param name="itemType">Item type</param>
        /// <param name="image">Image</param>
        /// <param name="caption">Caption</param>
        /// <param name="onExecuteAction">On execute action</param>
        /// <param name="onCanExecuteAction">Enable or disable state</param>
        /// <param name="customCommandId">Custom command ID</param>
        /// <param name="isVisible">Is item visible?</param>
        /// <param name="isEnabled">Is item enabled?</param>
        /// <param name="isChecked">Is item checked?</param>
        /// <returns>True at succeed, false otherwise</returns>
        public bool AddCustomToolbarItem(EBarItemType itemType, ImageSource image, string caption, Action<object> onExecuteAction, Func<object, bool> onCanExecuteAction, int customCommandId, bool isVisible = true, bool isEnabled = true, bool isChecked = false) {
            if (string.IsNullOrEmpty(caption))
                throw new ArgumentOutOfRangeException("caption");
            if (onExecuteAction == null)
                throw new ArgumentNullException("onExecuteAction");
            if (onCanExecuteAction == null)
                throw new ArgumentNullException("onCanExecuteAction");

            // IDs must be unique only among CUSTOM items. A duplicate is logged and refused with
            // false, and the existing item is kept. An empty or null caption throws
            // ArgumentOutOfRangeException, but image may be null.
            if (ToolbarItems.Any(x => x.CommandAction == ECommandAction.CUSTOM && x.CustomCommandID == customCommandId)) {
                log.Warn("Custom toolbar item '" + caption + "' not added!");
                return false;
            }

            ToolbarItems.Add(new UiToolbarCommand(onExecuteAction, onCanExecuteAction, customCommandId, itemType, isVisible, isEnabled, isChecked) {
                Caption = caption,
                SmallGlyph = image,
                LargeGlyph = image
            });

            return true;
        }

        /// <summary>
        /// Add a custom image and execute button
        /// </summary>
        /// <param name="itemType">Item type</param>
        /// <param name="image">Image</param>
        /// <param name="caption">Caption</param>
        /// <param name="command">Command which should be executed</param>
        /// <param name="customCommandId">Custom command ID</param>
        /// <param name="isVisible">Is item visible?</param>
        /// <param name="isEnabled">Is item enabled?</param>
        /// <param name="isChecked">Is item checked?</param>
        /// <returns>True at succeed, false otherwise</returns>
        public bool AddCustomToolbarItem(EBarItemType itemType, ImageSource image, string caption, ICommand command, int customCommandId, bool isVisible = true, bool isEnabled = true, bool isChecked = false) {
            if (string.IsNullOrEmpty(caption))
                throw new ArgumentOutOfRangeException(nameof(caption));
            if (command == null)
                throw new ArgumentNullException(nameof(command), "Invalid command!");

            // Same uniqueness rule as the delegate overload. A duplicate ID returns false and
            // keeps the first item.
            if (ToolbarItems.Any(x => x.CommandAction == ECommandAction.CUSTOM && x.CustomCommandID == customCommandId)) {
                log.Warn("Custom toolbar item '" + caption + "' not added!");
                return false;
            }

            ToolbarItems.Add(new UiToolbarCommand(command, customCommandId, itemType, isVisible, isEnabled, isChecked) {
                Caption = caption,
                SmallGlyph = image,
                LargeGlyph = image
            });

            return true;
        }

        /// <summary>
        /// Clear toolbar
        /// </summary>
        protected void ClearToolbar() {
            // sub commands implementation workaround
            foreach (var c in ToolbarItems.Where(x => x.SubItems.Count > 0)) {
                c.SubItems.Clear();     // clear content
                c.SubItems = null;      // remove container
            }

            ToolbarItems.Clear();
        }

        /// <summary>
        /// Get custom toolbar item
        /// </summary>
        /// <param name="customId">Custom command ID</param>
        /// <returns>Toolbar item</returns>
        public UiToolbarCommand GetCustomToolbarItem(int customId) {
            try {
                // Matches on CustomCommandID alone, without the CUSTOM check used by add and
                // remove, and the first match wins. Returns null when no item carries the ID.
                return ToolbarItems.ToList().Find(x => x.CustomCommandID == customId);
            } catch (Exception) {
                log.Warn("Custom toolbar item not found!");
                return null;
            }
        }

        /// <summary>
        /// Remove a custom image and execute button
        /// </summary>
        /// <param name="customCommandId">Custom command ID</param>
        /// <returns>True at succeed, false otherwise</returns>
        public bool RemoveCustomToolbarItem(int customCommandId) {
            try {
                // The snapshot has the same order as ToolbarItems, so its index addresses the same
                // item in RemoveAt. Only the first matching item is removed.
                var index = ToolbarItems.ToList().FindIndex(x => x.CommandAction == ECommandAction.CUSTOM && x.CustomCommandID == customCommandId);

                // An unknown ID is not an error; the caller just gets false.
                if (index == -1)
                    return false;

                ToolbarItems.RemoveAt(index);

                return true;
            } catch (Exception e) {
                log.Error("Error while removing toolbar item!", e);
                return false;
            }
        }
        #endregion
    }
}
