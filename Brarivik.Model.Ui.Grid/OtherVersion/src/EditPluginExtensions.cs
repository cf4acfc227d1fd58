using System.Collections.Generic;
using Brarivik.Model.DataModel;
using System;

namespace Brarivik.Model.Ui.Grid
{
    public class ParameterValue : Attribute
    {
        public ParameterValue()
        {
            // The default version is 1.0 whenever the attribute omits it.
            this.Version = 1d;
        }
        /// <summary>
        /// Version of the parameter.
        /// </summary>
        public double Version;
    }
    /// <summary>
    /// Extensions to get the Arguments
    /// </summary>
    public static class EditPluginExtensions
    {
        /// <summary>
        /// Get All the Arguments
        /// </summary>
        /// <param name="parameter">The Parameter</param>
        /// <param name="resultArguments">Resulting arguments</param>
        /// <returns>The Plug in Name</returns>
        public static string GetArguments(this IBase_GuiParameter parameter, out Dictionary<string, string> resultArguments)
        {
            string argumentString = string.Empty;
            // The plugin name is upper-cased and the whole argument string is lower-cased, so both
            // keys and values reach editors in lower case, whatever case the source used.
            string plugin = parameter.EditPlugin(ref argumentString).ToUpper();

            List<string> argumentList = new List<string>(argumentString.Split(',')).ConvertAll(x => x.ToLower());
            Dictionary<string, string> tmpResultArguments = new Dictionary<string, string>();
            foreach (string argumentItem in argumentList)
            {
                // Only items with exactly one '=' are kept. Items with no '=' or with several,
                // such as "a=b=c", are dropped without notice, so a value cannot itself contain
                // '=' or ','.
                string[] argumentContent = argumentItem.Split('=');
                if (argumentContent.Length == 2)
                {
                    // Add throws ArgumentException when the same key appears twice, for example
                    // "min=1,MIN=2", because both are lower-cased to "min".
                    tmpResultArguments.Add(argumentContent[0].Trim(), argumentContent[1].Trim());
                }
            }

            // The out dictionary is assigned only after parsing finishes, so when an exception is
            // thrown the caller never sees a partly filled result.
            resultArguments = tmpResultArguments;

            return plugin;
        }
        public static object GetArgumentValue(this IBase_GuiParameter parameter, string valueOrScript)
        {
            // Text without a script signature is returned unchanged as a string. Anything that
            // matches, even plain text containing "item", is passed to the group's script
            // evaluator.
            if (!ArgumentParser.VerifyContainsScript(valueOrScript)) return valueOrScript;
            else return parameter.Spec.group.EvaluateScript(valueOrScript);
                
        }

        /// <summary>
        /// Get All the Arguments
        /// </summary>
        /// <param name="parameter">The Parameter</param>
        /// <param name="resultArguments">Resulting arguments</param>
        /// <returns>The Plug in Name</returns>
        public static string GetArguments(this IBase_SpecParameter parameter, out Dictionary<string, string> resultArguments)
        {
            // This cast yields null if the spec parameter does not also implement
            // IBase_GuiParameter, and the call then fails on dereference.
            return GetArguments(parameter as IBase_GuiParameter, out resultArguments);
        }

        public static Type ConvertToCtsType(this IBase_GuiParameter parameter)
        {
            Type newType = null;
            // desc is expected to return a non-null value for both "Type" and "SubType", because
            // ToString is called on each result.
            string parName = parameter.Spec.desc("Type").ToString();
            string subType = parameter.Spec.desc("SubType").ToString();
            // bitCount stays 0, so the fallback branches below always reach their default case and
            // throw for any unlisted INT subtype.
            int bitCount = 0;
            var minValue = parameter.Min;

            
            switch (parName.ToUpper())
            {
                case "INT":
                    switch (subType.ToUpper())
                    {
                        case "U8":
                            newType = typeof(byte);
                            break;
                        case "U16":
                        // The REVERSEMAPPING variants share the storage type of their plain
                        // counterparts.
                        case "U16 REVERSEMAPPING":
                            newType = typeof(UInt16);
                            break;
                        case "U24":
                            // There is no 24-bit CLR type, so U24 widens to UInt32 and S24 to
                            // Int32.
                            newType = typeof(UInt32);
                            break;
                        case "U32":
                        case "U32 REVERSEMAPPING":
                            newType = typeof(UInt32);
                            break;
                        case "S24":
                        case "S32":
                            newType = typeof(Int32);
                            break;
                        default:
                            // The casting of Min to int chooses between the signed and unsigned
                            // tables. This cast throws if Min is not a boxed int.
                            if (((int)minValue) < 0)
                            {
                                switch (bitCount)
                                {
                                    case 8: newType = typeof(sbyte); break;
                                    case 16: newType = typeof(Int16); break;
                                    case 24:
                                    case 32: newType = typeof(Int32); break;
                                    default:
                                        throw new NotImplementedException("Invalid signed integer type!");
                                }
                            }
                            else
                            {
                                switch (bitCount)
                                {
                                    case 8: newType = typeof(byte); break;
                                    case 16: newType = typeof(UInt16); break;
                                    case 24: newType = typeof(UInt32); break;
                                    default:
                                        throw new NotImplementedException("Invalid unsigned integer type!");
                                }
                            }
                            break;
                    }
                    break;
                case "ENUM":
                    // In all cases, the selected index is returned.
                    newType = typeof(System.Byte);
                    break;
                case "STRING":
                    {
                        if (subType.ToUpper() == "HARTDATE")
                        {
                            newType = typeof(DateTime);
                        }
                        else
                        {
                            newType = typeof(string);
                        }
                    }
                    break;
                case "FLOAT":
                    {
                        switch (subType.ToUpper())
                        {
                            case "RND2":
                                // RND2 floats are held as Int16 rather than double.
                                newType = typeof(Int16);
                                break;
                            default:
                                newType = typeof(double);
                                break;
                        }
                        break;
                    }
                // Unknown type names return null, and callers must handle a null Type.
                default:
                    break;
            }
            return newType;
        }

        /// <summary>
        /// Converts a variable type to CTS (Common Type System) variable
        /// </summary>
        /// <returns>CTS variable</returns>
        public static Type ConvertToCtsType(this IBase_SpecParameter parameter)
        {
            return ConvertToCtsType(parameter as IBase_GuiParameter);
        }
    }
    /// <summary>
    /// The core control interface for displaying variables.
    /// </summary>
    public interface IParameterControl
    {
        /// <summary>
        /// Initialize the component , parameter and argument
        /// </summary>
        /// <returns><c>true</c> if this instance init the specified parameter; otherwise, <c>false</c>.</returns>
        /// <param name="parameter">Parameter. New parameter</param>
        /// <param name="arguments">Parameter Arguments</param>
        bool Init(IBase_GuiParameter parameter, Dictionary<string, string> arguments);


        /// <summary>
        /// Gets the name of the plug in.
        /// </summary>
        /// <returns>The plug in name.</returns>
        string GetPluginName();


        /// <summary>
        /// Gets or sets the minimum.
        /// </summary>
        /// <value>The minimum.</value>
        object Min { get; set; }

        /// <summary>
        /// Gets or sets the maximum.
        /// </summary>
        /// <value>The max.</value>
        object Max { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        object Value { get; set; }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        string Unit { get; set; }

        bool IsLocked { get; set; }


        /// <summary>
        /// Cleans up.
        /// </summary>
        void CleanUp();

    }  // IParameterControl
}
