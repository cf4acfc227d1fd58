/*
 * Chooses the DataTemplate for a toolbar item. It maps the item's bar item type to a named
 * resource, which it looks up from the Bar that hosts the item.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Models;

namespace Brarivik.Model.Ui.ConfigContainer.Helpers
{
  /// <summary>
  /// Selects a DataTemplate for the current model.
  /// </summary>
  internal class BarItemTemplateSelector : DataTemplateSelector
  {
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      UiToolbarCommand model = item as UiToolbarCommand;
      // If the container is not a Bar, each case returns null instead of a template.
      Bar bar = container as Bar;
      // If the item is not a UiToolbarCommand, the model is null and matches no case, so it falls
      // through to the exception. Any bar item type without a case does the same.
      switch (model?.BarItemType)
      {
        case EBarItemType.Button:
          {
            // FindResource searches upward from the bar and throws if the key is absent. A
            // resource that is not a DataTemplate yields null.
            return bar?.FindResource("BarItemButtonTemplate") as DataTemplate;
          }
        case EBarItemType.Separator:
          {
            return bar?.FindResource("BarItemSeparatorTemplate") as DataTemplate;
          }
        case EBarItemType.Check:
          {
            return bar?.FindResource("BarItemCheckTemplate") as DataTemplate;
          }
        case EBarItemType.Label:
          {
            return bar?.FindResource("BarItemLabelTemplate") as DataTemplate;
          }
        case EBarItemType.BarSubItem:
          {
            return bar?.FindResource("BarItemSubTemplate") as DataTemplate;
          }
        case EBarItemType.BarSplitItem:
          {
            return bar?.FindResource("BarSplitItemTemplate") as DataTemplate;
          }
      }
      throw new NotImplementedException("DataTemplate for unknown type isn't implemented!");
    }
  }
}
