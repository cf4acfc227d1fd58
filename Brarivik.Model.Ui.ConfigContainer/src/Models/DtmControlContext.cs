using Brarivik.Model.Ui.Common.Enums;

namespace Brarivik.Model.Ui.ConfigContainer.Models
{
  /// <summary>
  /// Snapshot of a control's context, display mode, context object and block name. All values are
  /// fixed at construction.
  /// </summary>
  public class DtmControlContext
  {
    /// <summary>
    /// Returns the display mode.
    /// </summary>
    public EGridMode DisplayMode { get; }
    /// <summary>
    /// Returns the context.
    /// </summary>
    public EDtmControlContext Context { get; }
    /// <summary>
    /// Returns the name of the block.
    /// </summary>
    public string Block { get; }
    /// <summary>
    /// Returns the context object.
    /// </summary>
    public object ContextObject { get; }

    public DtmControlContext(EDtmControlContext context, EGridMode displayMode, object contextObject, string block)
    {
      Context = context;
      DisplayMode = displayMode;
      ContextObject = contextObject;
      Block = block;
    }
  }
}
