using System;
using Brarivik.Model.Ui.Common.Enums;

namespace Brarivik.Model.Ui.ConfigContainer.Models
{
  /// <summary>
  /// Describes a requested context change. Handlers set Cancel to refuse it, and its starting value
  /// comes from the isCanceled argument.
  /// </summary>
  public class DtmControlContextChangeEventArgs : EventArgs
  {
    /// <summary>
    /// Returns the new context.
    /// </summary>
    public EDtmControlContext Context { get; }
    /// <summary>
    /// Returns the object to the new context.
    /// </summary>
    public object NewContextObj { get; }
    /// <summary>
    /// Returns the name of the block.
    /// </summary>
    public string Block { get; }
    /// <summary>
    /// Sets or returns if the changes are canceled.
    /// </summary>
    public bool Cancel { get; set; }

    public DtmControlContextChangeEventArgs(EDtmControlContext context, object newContext, bool isCanceled, string block)
    {
      Context = context;
      NewContextObj = newContext;
      Cancel = isCanceled;
      Block = block;
    }
  }
}
