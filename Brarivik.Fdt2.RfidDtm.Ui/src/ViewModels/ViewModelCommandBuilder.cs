/*
 * Supplies the header and toolbar caption for the command-builder view. Both texts come from the
 * resource server passed to Initialize, so they stay null until that call.
 */
namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
  using System;
  using System.Windows;

  using log4net;
   
  using Brarivik.Fdt2.RfidDtm.Ui.Helpers;
  using Brarivik.Model.DataModel.Resources;
  using Brarivik.Model.Ui.BaseViewModel;

  internal class ViewModelCommandBuilder : BaseViewModel, IViewModelHeader
  {
    // ReSharper disable once UnusedMember.Local
    private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelCommandBuilder));

    private string _mainToolbarCaption;
    private string _viewModelHeader;
    private IResourceServer _resourceServer;

    public string MainToolbarCaption
    {
      get => _mainToolbarCaption;

      set => SetProperty(ref _mainToolbarCaption, value);
    }

    public ViewModelCommandBuilder()
    {
      // The calling thread's UI culture is passed to SetLanguage at construction, before
      // Initialize loads any text.
      SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
    }
    public void Initialize(IResourceServer resourceServer)
    {
      // A null resource server throws here, before either text is looked up.
      _resourceServer = resourceServer ?? throw new ArgumentNullException(nameof(resourceServer));

      MainToolbarCaption = _resourceServer.GetText("IDS_RFID_BASIC_TOOLBAR_CAPTION_COMMAND_BUILDER");
      Header = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_COMMAND_BUILDER");
    }

    public void CleanUp()
    {
    }

    public string Header
    {
      get => _viewModelHeader;
      set => SetProperty(ref _viewModelHeader, value);
    }
  }
}
