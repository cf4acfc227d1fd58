using System;
using System.Windows.Input;
using Brarivik.Model.Ui.Common.Enums;

namespace Brarivik.Fdt2.RfidDtm.Ui.Models
{
  /// <summary>
  /// A toolbar command of the RFID test screen: the DTM control's toolbar command, keyed by an
  /// RFID command action and an RFID item type. Executing it hands this command to its action.
  /// </summary>
  public class UiToolbarCommand : Brarivik.Model.Ui.ConfigContainer.Models.UiToolbarCommand
  {
    private readonly ERfidBasicCommandAction _commandAction;
    private readonly int _customCommandId;

    /// <summary>
    /// Gets the item type.
    /// </summary>
    public ERfidItemType ItemType { get; }

    /// <summary>
    /// Gets the RFID command action; Custom for commands made with a custom id.
    /// </summary>
    public new ERfidBasicCommandAction CommandAction => _commandAction;

    /// <summary>
    /// Gets the custom command id (0 for commands made with an action).
    /// </summary>
    public new int CustomCommandID => _customCommandId;

    public UiToolbarCommand(Action<object> onExecuteAction, Func<object, bool> onCanExecuteAction, ERfidBasicCommandAction commandAction, ERfidItemType itemType, bool isVisible = true, bool isEnabled = true, bool isChecked = false)
      : base(onExecuteAction, onCanExecuteAction, ECommandAction.CUSTOM, ToBarItemType(itemType), isVisible, isEnabled, isChecked)
    {
      _commandAction = commandAction;
      ItemType = itemType;
    }

    /// <summary>
    /// A command with a custom id (its action is Custom); no can-execute function means it follows IsEnabled.
    /// </summary>
    public UiToolbarCommand(Action<object> actionHandler, Func<object, bool> canExecute, int parameter,
      ERfidItemType type, bool isVisible = true, bool isEnabled = true, bool isChecked = false)
      : this(actionHandler, canExecute, ERfidBasicCommandAction.Custom, type, isVisible, isEnabled, isChecked)
    {
      _customCommandId = parameter;
    }

    public UiToolbarCommand(ICommand command, int customCommandId, ERfidItemType itemType, bool isVisible = true, bool isEnabled = true, bool isChecked = false)
      : this((command ?? throw new ArgumentNullException(nameof(command), "Invalid command interface!")).Execute, command.CanExecute, customCommandId, itemType, isVisible, isEnabled, isChecked)
    {
    }

    private static EBarItemType ToBarItemType(ERfidItemType itemType)
    {
      switch (itemType)
      {
        case ERfidItemType.CheckButton:
        case ERfidItemType.SubCheckButton:
          return EBarItemType.Check;
        case ERfidItemType.Seperator:
          return EBarItemType.Separator;
        default:
          return EBarItemType.Button;
      }
    }
  }
}
