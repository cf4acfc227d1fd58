/*
 * Builds WPF DataTemplates for DevExpress grid cells from a device node's parameter, registers
 * them in a control's resources under the node's Id, and returns that Id as the lookup key.
 * CreateEditor is the entry point: it reuses or replaces an existing resource and resolves the
 * parameter. Parameters that are not editable or not set go to the read-only template; the rest
 * get a checkbox, combo box or text editor chosen from the parameter's edit type and spec. Each
 * template binds IsEnabled one-way to Data.IsEnabled, and CreateEditor stores the control in a
 * shared static field before building.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using log4net;
using Brarivik.Model.DataModel;
using Brarivik.Model.Ui.Grid.Models;
using Brarivik.Model.Ui.Common.Enums;


namespace Brarivik.Model.Ui.Grid.Helpers
{
    internal static class EditorsHelper
    {
        // ============================================================================================================================
        #region Constants, statics, members and constructor

        private static readonly ILog log = LogManager.GetLogger(typeof(EditorsHelper));

        // Helper field so we can handle control scope inside this static class
        private static FrameworkElement _control;

        #endregion

        // ============================================================================================================================
        #region Methods

        /// <summary>
        /// Returns a datatemplate which is a combobox of a given device node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        private static DataTemplate CreateComboTemplate(DeviceNode node)
        {
            // The path is resolved against the cell's data context, so Data.IsEnabled reaches the
            // row object's IsEnabled, and OneWay keeps the editor from writing it back.
            var enabledBinding = new Binding("Data.IsEnabled")
            {
                Mode = BindingMode.OneWay
            };

            DataTemplate template = new DataTemplate();
            // The element is named PART_Editor so the DevExpress grid treats it as the cell editor
            // and binds its edit value to the cell.
            template.VisualTree = new FrameworkElementFactory(typeof(ComboBoxEdit), "PART_Editor");
            template.VisualTree.SetValue(ComboBoxEdit.IsTextEditableProperty, false);
            template.VisualTree.SetValue(ComboBoxEdit.ImmediatePopupProperty, true);
            template.VisualTree.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            var editValues = new List<string>();

            IBase_GuiParameter parameter;


            ENodeType type = node.NodeType;

            // A grouped parameter contributes the parameter it initializes, a plain parameter is
            // the data item itself, and any other node type throws.
            switch (type)
            {
                case ENodeType.GroupedParameter:

                    IBase_GuiParameter tmp = (node.DataItem as GroupedParameter)?.ParameterToInitialize;

                    // Throws when the data item is not a GroupedParameter or has no parameter to
                    // initialize.
                    if (tmp == null)
                    {
                        throw new InvalidDataException("Node does not contain a grouped parameter!");
                    }
                    parameter = tmp;
                    break;

                case ENodeType.Parameter:

                    parameter = node.DataItem as IBase_GuiParameter;
                    break;
                default:
                    throw new ArgumentException("node", "Invalid overgiven node! It must be a parameter or a grouped parameter.");
            }

            if (parameter == null)
            {
                throw new InvalidDataException("Parameter is null!");
            }

            // add new combox options
            foreach (string item in (IEnumerable<string>)parameter.editValues)
            {
               // editValues is cast to a sequence of strings and copied into a new list, and that
               // one list becomes the items source for every combo box the template creates.
               editValues.Add(Convert.ToString(item));
            }

            template.VisualTree.SetValue(ComboBoxEdit.ItemsSourceProperty, editValues);
            template.VisualTree.SetBinding(UIElement.IsEnabledProperty, enabledBinding);

            return template;
        }


        /// <summary>
        /// Returns a datatemplate which is a textedit of a given device node.
        /// 
        /// Enables a few UI features like MaxLength, DisplayFormat etc.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        private static DataTemplate CreateTextEditTemplate(DeviceNode node)
        {
            var enabledBinding = new Binding("Data.IsEnabled")
            {
                Mode = BindingMode.OneWay
            };


            // Stays null for node types not listed below, which then fail the null check that
            // follows.
            IBase_GuiParameter parameter = null;

            switch (node.NodeType)
            {
                case ENodeType.Channel:
                case ENodeType.Collection:
                case ENodeType.GroupedChannel:
                    throw new ArgumentOutOfRangeException("node", "Node type not supported!");

                case ENodeType.GroupedParameter:
                    parameter = (node.DataItem as GroupedParameter)?.ParameterToInitialize;
                    break;

                case ENodeType.Parameter:
                    parameter = node.DataItem as IBase_GuiParameter;
                    break;
            }

            if (parameter == null)
            {
                throw new ArgumentOutOfRangeException("node", "DataItem invalid in node!");
            }

            string subType = string.Empty;

            // The spec lookup can yield DBNull when the subType entry is absent, so only a real
            // value is read. Upper-casing makes the match below case-insensitive, so "Multiline"
            // also selects the memo editor.
            if (!DBNull.Value.Equals(parameter.Spec.desc("subType", false)))
            {
                subType = Convert.ToString(parameter.Spec.desc("subType", false));
                subType = subType.ToUpper();
            }

            DataTemplate template;

            if (subType == "MULTILINE")
            {
                // Multi-line values get a MemoEdit that wraps text and aligns to the top. It is
                // not named PART_Editor and is given a two-way Data.Value binding here instead.
                template = new DataTemplate(typeof(MemoEdit));
                template.VisualTree = new FrameworkElementFactory(typeof(MemoEdit));
                template.VisualTree.SetValue(TextEditBase.TextWrappingProperty, TextWrapping.Wrap);
                template.VisualTree.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
                template.VisualTree.SetBinding(UIElement.IsEnabledProperty, enabledBinding);

                Binding b = new Binding("Data.Value")
                {
                    Mode = BindingMode.TwoWay
                };

                template.VisualTree.SetValue(BaseEdit.EditValueProperty, b);
                // Delayed posting commits the edit value after a 150 ms delay rather than on every
                // keystroke.
                template.VisualTree.SetValue(BaseEdit.EditValuePostModeProperty, PostMode.Delayed);
                template.VisualTree.SetValue(BaseEdit.EditValuePostDelayProperty, 150);
            }
            else
            {
                template = new DataTemplate();
                template.VisualTree = new FrameworkElementFactory(typeof(TextEdit), "PART_Editor");
                // The display format appends the parameter unit, so with unit "mV" a value of 12
                // is shown as "12 mV" while the edit value stays 12.
                template.VisualTree.SetValue(TextEditBase.DisplayFormatStringProperty, "{0} " + parameter.unit);
                template.VisualTree.SetValue(TextEditBase.AcceptsReturnProperty, false);
                template.VisualTree.SetValue(TextEditBase.TextWrappingProperty, TextWrapping.NoWrap);
                template.VisualTree.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
                template.VisualTree.SetBinding(UIElement.IsEnabledProperty, enabledBinding);
                template.VisualTree.SetValue(TextEditBase.SelectAllOnGotFocusProperty, true);

                template.VisualTree.SetValue(BaseEdit.EditValuePostModeProperty, PostMode.Delayed);
                template.VisualTree.SetValue(BaseEdit.EditValuePostDelayProperty, 150);
            }

            return template;
        }

        private static DataTemplate CreateCheckBoxTemplate()
        {
            // Named PART_Editor like the other editors, the checkbox is left-aligned with a 5-unit
            // left margin and vertically centred.
            var template = new DataTemplate
            {
                VisualTree = new FrameworkElementFactory(typeof(CheckEdit), "PART_Editor")
            };

            template.VisualTree.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 0, 0, 0));
            template.VisualTree.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            template.VisualTree.SetValue(System.Windows.Controls.Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Left);
            template.VisualTree.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            var enabledBinding = new Binding("Data.IsEnabled")
            {
                Mode = BindingMode.OneWay
            };

            template.VisualTree.SetBinding(UIElement.IsEnabledProperty, enabledBinding);

            return template;
        }




        /// <summary>
        /// Builds the read-only display used for parameters that cannot be edited: a disabled
        /// TextEdit that shows Data.Value one-way. It returns node.Id as the resource key and keeps
        /// any template already stored under that key.
        /// </summary>
        public static string CreateChannelGroupTemplate(FrameworkElement control, DeviceNode node)
        {
            var template = new DataTemplate();
            template.VisualTree = new FrameworkElementFactory(typeof(TextEdit), "PART_Editor");
            template.VisualTree.SetValue(UIElement.IsEnabledProperty, false);

            var valueBinding = new Binding("Data.Value")
            {
                Mode = BindingMode.OneWay
            };

            var enabledBinding = new Binding("Data.IsEnabled")
            {
                Mode = BindingMode.OneWay
            };


            template.VisualTree.SetBinding(TextEditBase.TextProperty, valueBinding);
            template.VisualTree.SetBinding(UIElement.IsEnabledProperty, enabledBinding);
            template.VisualTree.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);

            // For GUI parameters the value is shown in italics with the unit appended, for example
            // "3 s" for value 3 and unit "s".
            if (node.DataItem is IBase_GuiParameter)
            {
                var guiParam = node.DataItem as IBase_GuiParameter;
                template.VisualTree.SetValue(BaseEdit.DisplayFormatStringProperty, "{0} " + guiParam.unit);
                template.VisualTree.SetValue(TextEditBase.FontStyleProperty, FontStyles.Italic);
            }

            // Adds only when the key is free, so a template already stored under this Id stays in
            // place.
            if (!control.Resources.Contains(node.Id))
            {
                control.Resources.Add(node.Id, template);
            }

            return node.Id;
        }




        /// <summary>
        /// Creates a datatemplate which is a possible editor for the data of the given node.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        public static string CreateEditor(FrameworkElement control, DeviceNode node, bool forceCreation)
        {
            // already exist the requested template?
            if (control.Resources.Contains(node.Id))
            {
                // Without forcing, the cached template is reused and its key returned. Forcing
                // removes it so that a fresh template is built and added below.
                if (forceCreation == false)
                {
                    // return new id for GetReadOnlyTemplate
                    return node.Id;
                }
                else
                {
                    control.Resources.Remove(node.Id);
                }
            }

            IBase_GuiParameter parameter;

            // Uses the same parameter resolution as the template builders, but unsupported node
            // types raise NotSupportedException here.
            switch (node.NodeType)
            {
                case ENodeType.GroupedParameter:
                    parameter = (node.DataItem as GroupedParameter)?.ParameterToInitialize;
                    break;

                case ENodeType.Parameter:
                    parameter = node.DataItem as IBase_GuiParameter;
                    break;

                default:
                    throw new NotSupportedException("Invalid overgiven device node!");
            }


            if (parameter == null)
            {
                throw new ArgumentOutOfRangeException("node", "DataItem invalid in node!");
            }

            DataTemplate resultTemplate = null;

            // Kept in the static field, so the control is shared state across calls and holds
            // whatever the latest caller passed.
            _control = control;

            // A parameter that is not editable, or whose config state is anything but SET, gets
            // the read-only display template instead of an editor.
            if (!parameter.editable || parameter.configState != eParameterConfigState.SET)
            {
                return CreateChannelGroupTemplate(_control, node);
            }


            switch (parameter.editType)
            {
                // Combobox
                case eEditType.enumeration:

                    // A two-entry enumeration becomes a checkbox only when the spec has a
                    // non-empty displayformat. For example, two values with displayformat
                    // "checkBox" upper-case to "CHECKBOX" and yield a checkbox with empty content,
                    // while an empty displayformat or three values yield a combo box.
                    if (((Dictionary<string, string>)parameter.editValues).Count == 2)
                    {
                        bool isCheckboxType = false;

                        // desc may return DBNull for a missing entry, so the string cast is done
                        // only after this check.
                        if (!DBNull.Value.Equals(parameter.Spec.desc("displayformat", false)))
                        {
                            if ((string)parameter.Spec.desc("displayformat", false) != string.Empty)
                            {
                                isCheckboxType = true;
                            }
                        }

                        if (isCheckboxType)
                        {
                            string desc = ((string)parameter.Spec.desc("displayformat", false)).ToUpper();

                            if (desc == "CHECKBOX" || desc == "CHECKBOXINV")
                            {
                                resultTemplate = CreateCheckBoxTemplate();
                                resultTemplate.VisualTree.SetValue(CheckEdit.ContentProperty, string.Empty);
                            }
                            else
                            {
                                // Any other non-empty displayformat is only logged, and
                                // resultTemplate stays null in that case.
                                log.Warn("Invalid displayformat when creating an editor for current node!");
                                log.Warn("Parameter: " + parameter.name);
                            }
                        }
                        else
                        {
                            resultTemplate = CreateComboTemplate(node);
                        }
                    }
                    else
                    {
                        resultTemplate = CreateComboTemplate(node);
                    }
                    break;

                // Textfield
                case eEditType.MultiLine:
                case eEditType.standard:

                    // The spec "type" is looked up with its second argument true only when the
                    // module's model version index is above zero. The result is then upper-cased,
                    // so "float" matches "FLOAT".
                    string type = parameter.Spec.desc("type", (parameter.Spec.group.channel.modul.Base.GetModelVersionIndex() > 0)).ToString().ToUpper();

                    // Every listed type goes to the same text editor builder, which chooses a memo
                    // or single-line editor from the subType, and any unlisted type throws
                    // NotImplementedException.
                    switch (type)
                    {
                        case "INT":
                        case "FLOAT":
                            resultTemplate = CreateTextEditTemplate(node);
                            break;

                        case "STRING":
                        case "MUTLILINE":
                            resultTemplate = CreateTextEditTemplate(node);
                            break;

                        default:
                            throw new NotImplementedException("Data type " + type + " not implemented!");
                    }
                    break;
            }

            // The earlier check either returned or removed any entry under this Id, so the new
            // template is stored here and its Id is returned for the template selector to find.
            if (!control.Resources.Contains(node.Id))
            {
                control.Resources.Add(node.Id, resultTemplate);
            }

            return node.Id;
        }
        #endregion
    }
}
