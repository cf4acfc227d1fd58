// Stand-in for the FDT 2 framework assembly (namespace Fdt, not served): base data types, lists and exceptions.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Fdt
{
    /// <summary>Base of every FDT data type: can check its own content.</summary>
    [DataContract]
    public abstract class FdtDatatype
    {
        public virtual void Verify()
        {
        }
    }

    [DataContract]
    public abstract class FdtDatatype<T> : FdtDatatype where T : FdtDatatype<T>
    {
    }

    /// <summary>The list type the FDT interfaces pass around.</summary>
    [CollectionDataContract]
    public class FdtList<T> : List<T>
    {
        public FdtList()
        {
        }

        public FdtList(IEnumerable<T> items) : base(items)
        {
        }

        public FdtList(params T[] items) : base(items)
        {
        }
    }

    /// <summary>Progress of a running operation, in percent, with an optional text.</summary>
    public class ProgressInfo
    {
        public ProgressInfo(int percent)
        {
            Percent = percent;
        }

        public int Percent { get; }

        public string Message { get; set; }
    }

    /// <summary>Progress with an intermediate result.</summary>
    public class ProgressInfo<T> : ProgressInfo
    {
        public ProgressInfo(int percent, T intermediateResult) : base(percent)
        {
            IntermediateResult = intermediateResult;
        }

        public T IntermediateResult { get; }
    }

    public delegate void ProgressCallback(ProgressInfo progressInfo, object asyncState);

    public delegate void ProgressCallback<T>(ProgressInfo<T> progressInfo, object asyncState);

    /// <summary>Names one data item of a DTM.</summary>
    [DataContract]
    public class IdReference : FdtDatatype
    {
        public IdReference(string id)
        {
            Id = id;
        }

        [DataMember]
        public string Id { get; set; }
    }

    public class FdtException : Exception
    {
        public FdtException() { }
        public FdtException(string message) : base(message) { }
        public FdtException(string message, Exception inner) : base(message, inner) { }
    }

    public class FdtOperationFailedException : FdtException
    {
        public FdtOperationFailedException() { }
        public FdtOperationFailedException(string message) : base(message) { }
        public FdtOperationFailedException(string message, Exception inner) : base(message, inner) { }
    }

    public class FdtOperationCancelledException : FdtException
    {
        public FdtOperationCancelledException() : base("The operation was cancelled.") { }
        public FdtOperationCancelledException(string message) : base(message) { }
    }

    public class FdtCancelFailedException : FdtException
    {
        public FdtCancelFailedException(string message) : base(message) { }
    }

    public class FdtConnectionAbortedException : FdtException
    {
        public FdtConnectionAbortedException(string message) : base(message) { }
    }

    public class FdtInvalidValueException : FdtException
    {
        public FdtInvalidValueException(string message) : base(message) { }
    }

    public class FdtInvalidArgumentException : FdtException
    {
        public FdtInvalidArgumentException(string message) : base(message) { }
    }

    public class FdtInvalidStateException : FdtException
    {
        public FdtInvalidStateException(string message) : base(message) { }
    }

    public class FdtInvalidReferenceException : FdtException
    {
        public FdtInvalidReferenceException(string message) : base(message) { }
    }

    public class FdtInvalidDataObjectException : FdtException
    {
        public FdtInvalidDataObjectException(string message) : base(message) { }
    }

    public class FdtConfigurationErrorException : FdtException
    {
        public FdtConfigurationErrorException() : base("Invalid configuration.") { }
        public FdtConfigurationErrorException(string message) : base(message) { }
    }

    public class VerifyException : FdtException
    {
        public VerifyException(string message) : base(message) { }
    }
}
