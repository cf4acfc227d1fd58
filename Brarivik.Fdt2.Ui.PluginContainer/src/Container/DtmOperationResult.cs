using System;

namespace Brarivik.Fdt2.Ui.PluginContainer.Container
{
    //
    // Summary:
    //     Converts the returned value of a method of fdt interface DtmOperations in a minimized
    //     representation.
    public class DtmOperationResult
    {
        //
        // Summary:
        //     Default Constructor of the class.
        //    
        public DtmOperationResult()
            : this(ResultState.Undefined, null)
        { }
        //
        // Summary:
        //     Constructor, which initializes the various properties.
        //
        // Parameters:
        //   state:
        //     The state of the result.
        //
        //   stateMessage:
        //     The state message of the result.
        //
        //   invokeId:
        //     The invoke id. If not given, an empty Guid is used.
        public DtmOperationResult(
            ResultState state,
            string stateMessage = null,
            string invokeId = null)
        {
            // State is kept as given, so the parameterless constructor yields Undefined, which
            // Success treats as a failure because it ranks above Error.
            this.State = state;
            // Null and empty messages both become string.Empty, so StateMessage is never null.
            this.StateMessage = string.IsNullOrEmpty(stateMessage) ? string.Empty : stateMessage;
            // Only null falls back to the empty Guid string; an empty invokeId is kept as given.
            this.InvokeId = invokeId == null ? Guid.Empty.ToString() : invokeId;
        }

        //
        // Summary:
        //     Gets if the result is successful. If the state is ResultState.Error or worse, the value will be false
        public bool Success => (int)State < (int)ResultState.Error;
        //
        // Summary:
        //     Gets the state of the result. If it is successful or not.
        //    
        public ResultState State { get; }
        //
        // Summary:
        //     Gets the state message of the result.
        //    
        public string StateMessage { get; }
        //
        // Summary:
        //     Gets or sets the invoke id. 
        //     The id is used to identify the method in the Eventhandler from the ContainerCommunication
        //     class and the SyncCallback delegate.
        public string InvokeId { get; set; }
    }
    //
    // Summary:
    //     Contains the result state of a method from fdt interface DtmOperations.
    public enum ResultState
    {
        //
        // Summary:
        //     The result of the method was successful without exceptions.
        Success = 0,
        //
        // Summary:
        //     The result of the method was successful but has some information to share.
        Info = 1,
        //
        // Summary:
        //     The result of the method was successful but has some warnings to share.
        Warn = 2,
        //
        // Summary:
        //     The result of the method hasn't been successfully executed and has some errors.
        Error = 3,
        //
        // Summary:
        //     The result of the method hasn't been successfully executed and has some fatal
        //     errors.
        Fatal = 4,
        //
        // Summary:
        //     The result of the method doesn't contain a state. Should be never used!
        Undefined = 5
    }
}
