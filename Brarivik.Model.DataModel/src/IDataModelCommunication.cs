/*
 * Reads or writes a module's model data, with rw choosing the direction, and reports progress and
 * completion through callbacks. It also switches online or offline and waits for or cancels jobs
 * by id.
 */
using System;
using System.Windows;

using System.Runtime.InteropServices;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IDataModelCommunication
    {
        string ReadWriteModel(string invokeId, IBase_SpecModule commDataModel, object dataModel, eParameterKind kind, bool rw, Action<int, bool> progress, Action<string, tJobArgs4> finishedAction);

        void GoOnline();
        void GoOffline();
        Boolean WaitJobFinished(String jobId);

        void CancelJob(String jobId);
    }
}
