/*
 * Implements IInstanceData by running each request as a DtmOperation on the component's operation
 * thread. The operations are created without a completion callback, so each Begin method registers
 * the caller's callback on the operation's wait handle instead. The data info operation yields an
 * empty DataInfo, and the read and write operations yield null. The Cancel and End methods cast
 * the IAsyncResult back to the operation type their Begin method created.
 */
using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.DataAccess;

namespace Brarivik.Fdt2.Dtm.Infrastructure
{
    public class InstanceData : IInstanceData
    {
        private readonly IDtmComponent _dtmComponent;

        public InstanceData(IDtmComponent dtmComponent)
        {
            _dtmComponent = dtmComponent;
        }

        /// <summary>
        /// The registration fires once (executeOnlyOnce is true) and has no timeout, so the
        /// callback runs on a thread-pool thread as soon as the operation's handle is signalled. A
        /// null callback registers nothing.
        /// </summary>
        private static void InvokeCallbackOnCompletion(IAsyncResult asyncResult, AsyncCallback callback)
        {
            if (callback == null) return;

            System.Threading.ThreadPool.RegisterWaitForSingleObject(asyncResult.AsyncWaitHandle,
                (state, timedOut) => callback(asyncResult), null, System.Threading.Timeout.Infinite, true);
        }

        public IAsyncResult BeginGetDataInfo(ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            // Created without a callback or asyncState, which is why InvokeCallbackOnCompletion
            // follows the Start call.
            DtmOperation<DataInfo> operation = new DtmOperation<DataInfo>("IInstanceData.BeginGetDataInfo",
                (context, cancellationToken) =>
                {
                    return new DataInfo();
                });
            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.OperationThread);
            InvokeCallbackOnCompletion(operation, callback);
            return operation;
        }

        /// <summary>
        /// Throws ArgumentNullException for null, and InvalidCastException for a result that did
        /// not come from BeginGetDataInfo.
        /// </summary>
        public void CancelGetDataInfo(IAsyncResult asyncResult)
        {
            if (asyncResult == null) throw new ArgumentNullException(nameof(asyncResult));

            ((DtmOperation<DataInfo>)asyncResult).Cancel();
        }

        public DataInfo EndGetDataInfo(IAsyncResult asyncResult)
        {
            if (asyncResult == null) throw new ArgumentNullException(nameof(asyncResult));

            // GetResult waits for the operation and returns its DataInfo, here always a new empty
            // instance.
            return ((DtmOperation<DataInfo>)asyncResult).GetResult();
        }

        /// <summary>
        /// The readRequests, progress and asyncState arguments are not passed to the operation,
        /// which completes with a null list.
        /// </summary>
        public IAsyncResult BeginRead(FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState)
        {
            DtmOperation<FdtList<ResponseInfo>> operation = new DtmOperation<FdtList<ResponseInfo>>("IInstanceData.BeginRead",
                (context, cancellationToken) =>
                {
                    return null;
                });
            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.OperationThread);
            InvokeCallbackOnCompletion(operation, callback);
            return operation;
        }

        public void CancelRead(IAsyncResult asyncResult)
        {
            if (asyncResult == null) throw new ArgumentNullException(nameof(asyncResult));

            ((DtmOperation<FdtList<ResponseInfo>>)asyncResult).Cancel();
        }

        /// <summary>
        /// Returns the operation's result, which is null for operations from BeginRead.
        /// </summary>
        public FdtList<ResponseInfo> EndRead(IAsyncResult asyncResult)
        {
            if (asyncResult == null) throw new ArgumentNullException(nameof(asyncResult));

            return ((DtmOperation<FdtList<ResponseInfo>>)asyncResult).GetResult();
        }

        /// <summary>
        /// Like BeginRead, the requests are not used and the result is null.
        /// </summary>
        public IAsyncResult BeginWrite(FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState)
        {
            DtmOperation<FdtList<ResponseInfo>> operation = new DtmOperation<FdtList<ResponseInfo>>("IInstanceData.BeginWrite",
                (context, cancellationToken) =>
                {
                    return null;
                });
            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.OperationThread);
            InvokeCallbackOnCompletion(operation, callback);
            return operation;
        }

        public void CancelWrite(IAsyncResult asyncResult)
        {
            if (asyncResult == null) throw new ArgumentNullException(nameof(asyncResult));

            ((DtmOperation<FdtList<ResponseInfo>>)asyncResult).Cancel();
        }

        public FdtList<ResponseInfo> EndWrite(IAsyncResult asyncResult)
        {
            if (asyncResult == null) throw new ArgumentNullException(nameof(asyncResult));

            return ((DtmOperation<FdtList<ResponseInfo>>)asyncResult).GetResult();
        }

        public event DataInfoChangedEventHandler DataInfoChanged;

        /// <summary>
        /// Forwards the changed ids to subscribers, with this component's DtmSystemTag as the
        /// sender argument.
        /// </summary>
        private void OnDataInfoChanged(FdtList<IdReference> changedaccessbiledata)
        {
            DataInfoChanged?.Invoke(_dtmComponent.RuntimeInformation.DtmSystemTag, changedaccessbiledata);
        }

        /// <summary>
        /// Always reports Invalid.
        /// </summary>
        public ModificationInDtm ModifiedInDtm => ModificationInDtm.Invalid;

        public event ModifiedInDtmChangedEventHandler ModifiedInDtmChanged;

        public event DataInfoChangedEventHandler DataValueChanged;
    }
}
