using DevExpress.Xpf.Docking;

namespace Brarivik.Model.Ui.ConfigContainer.Models
{
  /// <summary>
  /// Implements the IMVVMDockingProperties interface for the binding of the DockLayoutManager's DocumentGroup properties.
  /// </summary>
  internal class DocumentPanelMvvm : DocumentPanel, IMVVMDockingProperties
  {
    /// <summary>
    /// Sets or gets the target docking group object.
    /// </summary>
    public string TargetName
    {
      // The panel always targets the group named DocumentGroupPanels. Assigning another target
      // throws.
      get => "DocumentGroupPanels";
      set => throw new System.NotImplementedException();
    }
  }
}
