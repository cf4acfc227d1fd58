/*
 * Describes one DTM function by id, name and description, and builds the frame's UiFunction and
 * CommandFunction objects from it. Each builder passes enabled unchanged and the negation of
 * visible as the fourth constructor argument, so visible = true passes false. The optional
 * argument lists are copied into FdtList<FunctionArgumentDescription>; a null list stays null.
 */
using System.Collections.Generic;
using System.Linq;
using Fdt;
using Fdt.Dtm.Functions;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    public struct DtmFunction
    {
        public DtmFunction(int id, string name, string description)
        {
            Id = id;
            Name = name;
            Description = description;
        }

        public int Id { get; }

        public string Name { get; }

        public string Description { get; }

        /// <summary>
        /// When parameters is null the Parameters property is not assigned, so it keeps the
        /// UiFunction's own default.
        /// </summary>
        public UiFunction CreateNewUiFunction(bool enabled = true, bool visible = true, FdtList<FunctionArgumentDescription> parameters = null)
        {
            return parameters != null
                ? new UiFunction(Id, Name, enabled, !visible) { Descriptor = Description, Parameters = parameters }
                : new UiFunction(Id, Name, enabled, !visible) { Descriptor = Description };
        }

        /// <summary>
        /// Sets an application id but no parameter list.
        /// </summary>
        public UiFunction CreateNewUiFunction(ApplicationId applicationId, bool enabled = true, bool visible = true)
        {
            return new UiFunction(Id, Name, enabled, !visible) { ApplicationId = applicationId, Descriptor = Description };
        }

        public CommandFunction CreateNewCommandFunction(bool enabled = true, bool visible = true)
        {
            // Passes null for the input arguments, the result arguments and the application id, so
            // all three remain null on the command function.
            return CreateNewCommandFunction(null, null, null, enabled, visible);
        }

        public CommandFunction CreateNewCommandFunction(IEnumerable<ExecutableFunctionArgumentDescription> inputParameters = null, IEnumerable<ExecutableFunctionArgumentDescription> resultParameters = null, ApplicationId? applicationId = null, bool enabled = true, bool visible = true)
        {
            return new CommandFunction(Id, Name, enabled, !visible)
            {
                ApplicationId = applicationId,
                Descriptor = Description,
                InputArguments = ToFunctionArgumentDescriptionList(inputParameters),
                OutputArguments = ToFunctionArgumentDescriptionList(resultParameters),
            };
        }

        /// <summary>
        /// Returns null for a null source; otherwise it copies every element into a new list, and
        /// Cast throws InvalidCastException for an element that is not a
        /// FunctionArgumentDescription.
        /// </summary>
        private static FdtList<FunctionArgumentDescription> ToFunctionArgumentDescriptionList(IEnumerable<ExecutableFunctionArgumentDescription> source)
        {
            if (source == null)
            {
                return null;
            }

            FdtList<FunctionArgumentDescription> list = new FdtList<FunctionArgumentDescription>();
            list.AddRange(source.Cast<FunctionArgumentDescription>());
            return list;
        }

        /// <summary>
        /// Same conversion for static argument descriptions.
        /// </summary>
        private static FdtList<FunctionArgumentDescription> ToFunctionArgumentDescriptionList(IEnumerable<StaticFunctionArgumentDescription> source)
        {
            if (source == null)
            {
                return null;
            }

            FdtList<FunctionArgumentDescription> list = new FdtList<FunctionArgumentDescription>();
            list.AddRange(source.Cast<FunctionArgumentDescription>());
            return list;
        }
    }
}
