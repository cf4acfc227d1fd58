/*
 * Holds one shared text value through a lazily created single instance.
 */
namespace Brarivik.Model.Ui.ConfigContainer.Helpers
{
  internal class ProcessContentHelper
  {
    private static ProcessContentHelper _instance;

    public static ProcessContentHelper Instance => _instance ?? (_instance = new ProcessContentHelper());

    public string Text { set; get; }
  }
}
