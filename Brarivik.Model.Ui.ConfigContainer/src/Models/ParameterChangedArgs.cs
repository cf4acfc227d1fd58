/*
 * Event data carrying the GUI parameter that a user changed.
 */
using System;
using Brarivik.Model.DataModel;

namespace Brarivik.Model.Ui.ConfigContainer.Models
{
  public class ParameterChangedArgs : EventArgs
  {
    /// <summary>
    /// Gets or sets the guiParameter.
    /// </summary>
    public IBase_GuiParameter Parameter { get; set; }

    public ParameterChangedArgs(IBase_GuiParameter parameter)
    {
      // Construction rejects null with ArgumentNullException, while the public setter does not
      // check for null.
      Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
    }
  }
}
