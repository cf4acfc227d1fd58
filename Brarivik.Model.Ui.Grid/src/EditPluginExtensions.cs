/*
 * Extension methods that turn a parameter's data-model description into what a grid editor needs.
 * They give the edit plugin name with its key=value arguments. They give argument values that are
 * either literal text or scripts evaluated in the parameter's group. They also give the .NET type
 * for the Type, SubType and bitlength descriptors. Each spec-parameter overload casts with "as"
 * and delegates to the GUI-parameter version.
 */
using System;
using System.Collections.Generic;
using Brarivik.Model.DataModel;

namespace Brarivik.Model.Ui.Grid
{
    public static class EditPluginExtensions
    {
        /// <summary>
        /// EditPlugin writes the raw argument text through the ref variable and returns the plugin
        /// name, which is upper-cased. The whole argument text is lower-cased, values included. It
        /// is split on commas, then each piece on '='. Pieces without exactly one '=' are dropped,
        /// and both sides are trimmed. For example, "Min=0, Max=10,Readonly" gives {min: 0, max:
        /// 10}.
        /// </summary>
        public static string GetArguments(this IBase_GuiParameter parameter, out Dictionary<string, string> resultArguments)
        {
            string arguments = string.Empty;
            string pluginName = parameter.EditPlugin(ref arguments).ToUpper();
            var argList = new List<string>(arguments.Split(',')).ConvertAll(x => x.ToLower());
            var argTuples = new Dictionary<string, string>();
            foreach (var iArg in argList)
            {
                var argParts = iArg.Split('=');
                if (argParts.Length == 2)
                {
                    // Dictionary.Add throws ArgumentException if the same key appears twice in the
                    // argument text.
                    argTuples.Add(argParts[0].Trim(), argParts[1].Trim());
                }
            }
            resultArguments = argTuples;
            return pluginName;
        }

        /// <summary>
        /// Text that matches none of ArgumentParser's script patterns comes back unchanged as a
        /// string. Anything else goes to the group's script evaluator, so the result type depends
        /// on that evaluator.
        /// </summary>
        public static object GetArgumentValue(this IBase_GuiParameter parameter, string valueOrScript)
        {
            if (!ArgumentParser.VerifyContainsScript(valueOrScript))
            {
                return valueOrScript;
            }

            return parameter.Spec.group.EvaluateScript(valueOrScript);
        }

        public static string GetArguments(this IBase_SpecParameter parameter, out Dictionary<string, string> resultArguments) =>
            GetArguments(parameter as IBase_GuiParameter, out resultArguments);

        public static Type ConvertToCtsType(this IBase_GuiParameter parameter)
        {
            Type returnType = null;
            // Both descriptors are read as text and compared upper-cased, so their case in the
            // description does not matter.
            var paramType = parameter.Spec.desc("Type", false).ToString();
            var paramSubType = parameter.Spec.desc("SubType", false).ToString();
            // Bit length of the parameter (32 when the description has none), as the data model reads it.
            var bitLength = parameter.Spec.desc("bitlength", false);
            int paramSize = bitLength == null || bitLength is DBNull ? 32 : Convert.ToInt32(bitLength);
            object paramMin = parameter.Min;

            switch (paramType.ToUpper())
            {
                case "INT":
                    switch (paramSubType.ToUpper())
                    {
                        case "U8":
                            returnType = typeof(byte);
                            break;
                        case "U16":
                            returnType = typeof(ushort);
                            break;
                        // 24-bit subtypes have no exact .NET type, so they widen to the 32-bit
                        // type of the same signedness.
                        case "U24":
                            returnType = typeof(uint);
                            break;
                        case "S24":
                            returnType = typeof(int);
                            break;
                        case "U32":
                            returnType = typeof(uint);
                            break;
                        case "S32":
                            returnType = typeof(int);
                            break;
                        // Reverse-mapping variants use the same storage type as their plain
                        // subtype.
                        case "U16 REVERSEMAPPING":
                            returnType = typeof(ushort);
                            break;
                        case "U32 REVERSEMAPPING":
                            returnType = typeof(uint);
                            break;
                        default:
                            // Min is unboxed only here, for subtypes not named above. The explicit
                            // cast needs Min to hold a boxed int; otherwise it throws
                            // InvalidCastException. A negative minimum selects a signed type sized
                            // by bitLength.
                            if ((System.Int32)paramMin < 0)
                            {
                                // For example, bitlength 16 with Min -5 gives short. Both 24 and
                                // 32 give int, and any other size throws.
                                switch (paramSize)
                                {
                                    case 8:
                                        returnType = typeof(sbyte);
                                        break;
                                    case 16:
                                        returnType = typeof(short);
                                        break;
                                    case 24:
                                    case 32:
                                        returnType = typeof(int);
                                        break;
                                    default:
                                        throw new System.NotImplementedException("Invalid signed integer type!");
                                }
                            }
                            else
                            {
                                // Only 8, 16 and 24 bits are mapped here, with 24 widening to
                                // uint; other sizes throw.
                                switch (paramSize)
                                {
                                    case 8:
                                        returnType = typeof(byte);
                                        break;
                                    case 16:
                                        returnType = typeof(ushort);
                                        break;
                                    case 24:
                                        returnType = typeof(uint);
                                        break;
                                    default:
                                        throw new System.NotImplementedException("Invalid unsigned integer type!");
                                }
                            }
                            break;
                    }
                    break;
                case "ENUM":
                    returnType = typeof(byte);
                    break;
                case "STRING":
                    // HARTDATE strings map to DateTime; every other string subtype stays string.
                    if (paramSubType.ToUpper() == "HARTDATE") returnType = typeof(System.DateTime);
                    else returnType = typeof(string);
                    break;
                case "FLOAT":
                    // RND2 floats map to Int16; other float subtypes map to double.
                    if (paramSubType.ToUpper() == "RND2")
                    {
                        returnType = typeof(System.Int16);
                    }
                    else
                    {
                        returnType = typeof(double);
                    } 
                    break;
            }

            // A Type other than INT, ENUM, STRING or FLOAT leaves returnType null.
            return returnType;
        }

        public static Type ConvertToCtsType(this IBase_SpecParameter parameter) =>
            ConvertToCtsType(parameter as IBase_GuiParameter);
    }
}
