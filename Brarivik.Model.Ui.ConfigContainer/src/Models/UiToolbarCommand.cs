using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using log4net;
using Brarivik.Model.Ui.Common.Enums;

namespace Brarivik.Model.Ui.ConfigContainer.Models
{
  /// <summary>
  /// Toolbar item model bound by the bar templates. It is its own ICommand: the delegates always
  /// receive this command, never the binding parameter.
  /// </summary>
  public class UiToolbarCommand : DependencyObject, ICommand, INotifyPropertyChanged
  {
    #region " -- Member Variables --"

    /// <summary>
    /// Logger
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(UiToolbarCommand));

    private Action<object> _actionToExecute;
    private Func<object, bool> _actionCanExecute;
    private readonly ECommandAction _commandAction;
    private readonly int _customCommandId;

    /// <summary>
    /// Indicates if the current item is visible.
    /// </summary>
    private bool _isVisible;
    /// <summary>
    /// Sets or returns the content of the UiToolbarCommand.
    /// </summary>
    private object _content;

    #endregion

    #region " -- Dependency Properties --"

    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(UiToolbarCommand), new PropertyMetadata(""));
    /// <summary>
    /// The metadata default is one collection shared by every instance. Each constructor assigns
    /// its own collection so sub-items never leak between commands.
    /// </summary>
    public static readonly DependencyProperty SubItemsProperty = DependencyProperty.Register("SubItems", typeof(IEnumerable<UiToolbarCommand>), typeof(UiToolbarCommand), new PropertyMetadata(new ObservableCollection<UiToolbarCommand>()));
    public static readonly DependencyProperty HintProperty = DependencyProperty.Register("Hint", typeof(string), typeof(UiToolbarCommand), new PropertyMetadata(""));
    /// <summary>
    /// Glyphs are frozen when assigned, so one image can be shared between templates and threads.
    /// Freeze throws for a source that cannot be frozen.
    /// </summary>
    public static readonly DependencyProperty LargeGlyphProperty = DependencyProperty.Register("LargeGlyph", typeof(ImageSource), typeof(UiToolbarCommand), new PropertyMetadata(default(ImageSource), OnGlyphPropertyChanged));
    public static readonly DependencyProperty SmallGlyphProperty = DependencyProperty.Register("SmallGlyph", typeof(ImageSource), typeof(UiToolbarCommand), new PropertyMetadata(default(ImageSource), OnGlyphPropertyChanged));
    /// <summary>
    /// The metadata default is false, but every constructor enables the command unless told
    /// otherwise.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(UiToolbarCommand), new PropertyMetadata(false));
    public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(UiToolbarCommand), new PropertyMetadata(false));
    public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(int), typeof(UiToolbarCommand), new PropertyMetadata(20));


    #endregion

    #region " -- Properties --"
    /// <summary>
    /// Gets the BarItemType.
    /// </summary>
    public EBarItemType BarItemType { get; }
    /// <summary>
    /// Gets or sets caption of the bar item.
    /// </summary>
    public string Caption
    {
      get { return (string)GetValue(CaptionProperty); }
      set { SetValue(CaptionProperty, value); }
    }
    /// <summary>
    /// Gets or sets the sub item of this item. If no sub item is available, it's a top level command.
    /// </summary>
    public ObservableCollection<UiToolbarCommand> SubItems
    {
      get { return (ObservableCollection<UiToolbarCommand>)GetValue(SubItemsProperty); }
      set { SetValue(SubItemsProperty, value); }
    }
    /// <summary>
    /// Sets or returns the content (menu button options).
    /// </summary>
    public object Content
    {
      // A plain field: bindings are not told when it changes.
      get { return _content; }
      set { _content = value; }
    }
    /// <summary>
    /// Returns the command.
    /// </summary>
    public object Tag { get { return this; } }
    /// <summary>
    /// Returns the command action that should be executed.
    /// </summary>
    public ECommandAction CommandAction { get { return _commandAction; } }
    /// <summary>
    /// Gets the custom command id.
    /// </summary>
    public int CustomCommandID { get { return _customCommandId; } }
    /// <summary>
    /// Indicates if the bar item is enabled.
    /// </summary>
    public bool IsEnabled
    {
      get { return (bool)GetValue(IsEnabledProperty); }
      set
      {
        // Notifies and requeries only on a real change, so assigning the same value again causes
        // no refresh.
        if ((bool)GetValue(IsEnabledProperty) != value)
        {
          SetValue(IsEnabledProperty, value);
          NotifyPropertyChanged(nameof(IsEnabled));
          RaiseCanExecuteChanged();
        }
      }
    }
    /// <summary>
    /// Indicates if the bar item is visible.
    /// </summary>
    public bool IsVisible
    {
      get { return _isVisible; }
      set
      {
        // Not a dependency property: only PropertyChanged tells bindings about a change.
        if (value != _isVisible)
        {
          _isVisible = value;
          NotifyPropertyChanged(nameof(IsVisible));
          RaiseCanExecuteChanged();
        }
      }
    }
    /// <summary>
    /// Indicates if the bar item is checked.
    /// </summary>
    public bool IsChecked
    {
      get { return (bool)GetValue(IsCheckedProperty); }
      set
      {
        if ((bool)GetValue(IsCheckedProperty) != value)
        {
          SetValue(IsCheckedProperty, value);
          NotifyPropertyChanged(nameof(IsChecked));
          RaiseCanExecuteChanged();
        }
      }
    }
    /// <summary>
    /// Sets or gets the hint text of the bar item.
    /// </summary>
    public string Hint
    {
      get { return (string)GetValue(HintProperty); }
      set { SetValue(HintProperty, value); }
    }
    /// <summary>
    /// Gets or sets the large glyph (image) of the bar item.
    /// </summary>
    public ImageSource LargeGlyph
    {
      get { return (ImageSource)GetValue(LargeGlyphProperty); }
      set { SetValue(LargeGlyphProperty, value); }
    }
    /// <summary>
    /// Gets or sets the small glyph (image) of the bar item.
    /// </summary>
    public ImageSource SmallGlyph
    {
      get { return (ImageSource)GetValue(SmallGlyphProperty); }
      set { SetValue(SmallGlyphProperty, value); }
    }
    /// <summary>
    /// Sets or returns the width of the image.
    /// </summary>
    public int Width
    {
      get { return (int)GetValue(WidthProperty); }
      set { SetValue(WidthProperty, value); }
    }

    #endregion

    /// <summary>
    /// Constructor for internal commands.
    /// </summary>
    /// <param name="onExecuteAction"></param>
    /// <param name="onCanExecuteAction"></param>
    /// <param name="commandAction"></param>
    /// <param name="barItemType"></param>
    /// <param name="isVisible"></param>
    /// <param name="isEnabled"></param>
    /// <param name="isChecked"></param>
    public UiToolbarCommand(Action<object> onExecuteAction, Func<object, bool> onCanExecuteAction, ECommandAction commandAction, EBarItemType barItemType, bool isVisible = true, bool isEnabled = true, bool isChecked = false)
    {
      // This constructor accepts null delegates. CanExecute then falls back to IsEnabled, and
      // Execute only logs a warning.
      SubItems = new ObservableCollection<UiToolbarCommand>();
      _actionToExecute = onExecuteAction;
      _actionCanExecute = onCanExecuteAction;
      _commandAction = commandAction;
      this.BarItemType = barItemType;

      IsVisible = isVisible;
      IsEnabled = isEnabled;
      IsChecked = isChecked;

    }

    /// <summary>
    /// Constructor for customer commands.
    /// </summary>
    /// <param name="onExecuteAction"></param>
    /// <param name="onCanExecuteAction"></param>
    /// <param name="customCommandId"></param>
    /// <param name="barItemType"></param>
    /// <param name="isVisible"></param>
    /// <param name="isEnabled"></param>
    /// <param name="isChecked"></param>
    public UiToolbarCommand(Action<object> onExecuteAction, Func<object, bool> onCanExecuteAction, int customCommandId,
      EBarItemType barItemType, bool isVisible = true, bool isEnabled = true, bool isChecked = false)
    {
      this.SubItems = new ObservableCollection<UiToolbarCommand>();
      this._actionToExecute = onExecuteAction ?? throw new ArgumentNullException(nameof(onExecuteAction), "Invalid action method to execute!");
      this._actionCanExecute = onCanExecuteAction ?? throw new ArgumentNullException(nameof(onCanExecuteAction), "Invalid action function to determine if action is allowed to execute!");
      // UiCommandsCount marks a custom command, and CustomCommandID tells custom commands apart.
      // Internal commands keep an id of zero.
      this._commandAction = ECommandAction.UiCommandsCount;
      this._customCommandId = customCommandId;
      this.BarItemType = barItemType;

      this.IsVisible = isVisible;
      this.IsEnabled = isEnabled;
      this.IsChecked = isChecked;
    }

    /// <summary>
    /// Constructor for customer commands.
    /// </summary>
    /// <param name="command"></param>
    /// <param name="customCommandId"></param>
    /// <param name="barItemType"></param>
    /// <param name="isVisible"></param>
    /// <param name="isEnabled"></param>
    /// <param name="isChecked"></param>
    public UiToolbarCommand(ICommand command, int customCommandId, EBarItemType barItemType, bool isVisible = true, bool isEnabled = true, bool isChecked = false)
    {
      if (command == null)
      {
        throw new ArgumentNullException(nameof(command), "Invalid command interface!");
      }

      this.SubItems = new ObservableCollection<UiToolbarCommand>();
      // The wrapped command receives this toolbar command as its parameter.
      this._actionToExecute = command.Execute;
      this._actionCanExecute = command.CanExecute;
      this._commandAction = ECommandAction.UiCommandsCount;
      this._customCommandId = customCommandId;
      this.BarItemType = barItemType;

      this.IsVisible = isVisible;
      this.IsEnabled = isEnabled;
      this.IsChecked = isChecked;
    }

    /// <summary>
    /// Sets or overwrite the default action. NOTE: This can come in handy if you overwrite the default action to use the internal trigger handler.
    /// </summary>
    /// <param name="onExecuteAction"></param>
    /// <param name="onCanExecuteAction"></param>
    public void SetAction(Action<object> onExecuteAction, Func<object, bool> onCanExecuteAction)
    {
      // Both delegates are required. Replacing them does not raise CanExecuteChanged, so bound
      // controls keep their last state until something requeries.
      _actionToExecute = onExecuteAction ?? throw new ArgumentNullException(nameof(onExecuteAction), "Invalid action method to execute!");
      _actionCanExecute = onCanExecuteAction ?? throw new ArgumentNullException(nameof(onCanExecuteAction), "Invalid action function to determine if action is allowed to execute!");
    }

    /// <summary>
    /// Called then the glyph propert is changed.
    /// </summary>
    private static void OnGlyphPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      ((UiToolbarCommand)d).OnGlyphChanged(e);
    }

    /// <summary>
    /// Called then glyph property is changed.
    /// </summary>
    private void OnGlyphChanged(DependencyPropertyChangedEventArgs e)
    {
      (e.NewValue as ImageSource)?.Freeze();
    }
    #region " -- ICommand Members --"

    public virtual bool CanExecute(object parameter)
    {
      if (_actionCanExecute == null)
      {
        // Without a can-execute delegate, the enabled flag decides.
        return (bool)this.GetValue(IsEnabledProperty);
      }

      // The parameter is ignored and the delegate always gets this command.
      return _actionCanExecute(this);
    }

    public event EventHandler CanExecuteChanged;

    public void RaiseCanExecuteChanged()
    {
      // Raised synchronously on the caller's thread.
      CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public virtual void Execute(object parameter)
    {
      if (_actionToExecute == null)
      {
        log.Warn($"Action of DtmControlCommand '{Caption}' is null!");
        return;
      }

      _actionToExecute(this);
    }

    #endregion

    #region " -- INotifyPropertyChanged Members --"

    public event PropertyChangedEventHandler PropertyChanged;

    private void NotifyPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion
  }
}
