/*
 * Runs queued read and write jobs against a device, one job and one command at a time.
 * ReadWriteModel files a job and queues NextJob on an action queue. NextJob turns the job's
 * parameters into transactions, one per distinct command and request bytes, and for writes fills
 * their buffers from the parameter values. NextTransaction queues CallCommand for each transaction
 * in turn; CallCommand exchanges it through the TRFIDServer delegate, and OnTransactionResponse
 * queues the next step. When the list runs out or a step fails, JobFinished imports read
 * responses, calls the job's callback, records the result for WaitJobFinished and starts the next
 * job.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;
using log4net;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik;
using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Fdt2.RfidDtm.Communication
{
    /// <summary>
    /// The job list and the progress flags are plain fields. They are shared by the public methods,
    /// which run on the caller's thread, and by the steps posted to objMessageQueue.
    /// </summary>
    public class ClientCommunication : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ClientCommunication));

        /// <summary>
        /// Creates an empty job list and the action queue onto which job steps are posted.
        /// </summary>
        public ClientCommunication()
        {
            log.Trace("+++");

            m_Jobs = new IndexedDictionary<tJobArgs4>(true);
            objMessageQueue = new Common.ActionQueue.ActionQueue<object>(2);
        }

        /// <summary>
        /// True while a job runs or any job waits in m_Jobs. A job counts as queued until
        /// JobFinished removes it, which happens after its callback has returned.
        /// </summary>
        public bool IsRunning()
        {
            log.Trace("+++");
            bool retValue = false;
            if (m_jobsProcessing || m_Jobs.Count > 0)
                retValue = true;
            return retValue;
        }

        /// <summary>
        /// Bit of the job's kind mask that marks device parameters. ReadWriteModel tests it with a
        /// bitwise and, so any kind value with this bit set qualifies, e.g. 3 &amp; 2 = 2.
        /// </summary>
        private const int eParamKindDeviceParam = 2;
        /// <summary>
        /// Joined into the write check in ReadWriteModel with a non-short-circuit and. While it is
        /// false, that check never holds and inconsistent writes are queued like any other job.
        /// </summary>
        private const bool KeepConsistency = false;
        /// <summary>
        /// Jobs keyed by JobID in arrival order. Entry 0 is the running job, which stays in the
        /// list until JobFinished removes it after its callback.
        /// </summary>
        private IndexedDictionary<tJobArgs4> m_Jobs = null;
        private Common.ActionQueue.ActionQueue<object> objMessageQueue = null;
        private int mHARTRev = 0;
        private string mCfgChangeCount = null;
        /// <summary>
        /// Set by NextJob and cleared by JobFinished. While it is true NextJob returns at once, so
        /// only one job runs.
        /// </summary>
        private bool m_jobsProcessing = false;
        /// <summary>
        /// True from sending a transaction until its response is handled; NextTransaction does
        /// nothing while it is set.
        /// </summary>
        private bool m_transProcessing = false;
        /// <summary>
        /// Count of transactions started in the current job, so the running one sits at index
        /// m_transIndex - 1. NextJob and JobFinished reset it to 0.
        /// </summary>
        private int m_transIndex = 0;
        /// <summary>
        /// Transaction last handed to CallCommand; OnTransactionResponse stores read responses into
        /// it.
        /// </summary>
        private TransAction m_curTransaction = null;
        /// <summary>
        /// Job being processed, the same object as m_Jobs[0] while it runs; null between jobs.
        /// </summary>
        private tJobArgs4 m_curJob = null;
        /// <summary>
        /// Hex text of the device status from the latest response that carried data. Parameters
        /// flagged HARTStatus are imported from it instead of from their transaction's response.
        /// </summary>
        private string mHartStatus = null;
        private int mCmdRevision = 0;
        private int mNexRevision = 0;
        /// <summary>
        /// Id and result of the most recently finished job, set by JobFinished and polled by
        /// WaitJobFinished. Each finished job overwrites both.
        /// </summary>
        private string m_FinishedJobId = null;
        private bool m_FinishedJobState = false;
        /// <summary>
        /// Set by CancelJob for the running job and reset by NextJob when the next job starts.
        /// </summary>
        private bool m_CancelJob = false;

        /// <summary>
        /// Performs one request and response exchange with the device. The queued CallCommand
        /// action invokes it synchronously and hands the result to OnTransactionResponse.
        /// </summary>
        public Func<TRFIDTransactionRequest, TRFIDTransactionResponse> TRFIDServer;

        /// <summary>
        /// Model used for jobs whose object is an IndexedDictionary&lt;string&gt; of parameter ids;
        /// Dispose disposes its Base.
        /// </summary>
        public IBase_SpecModule mCommDataModel = null;

        // Runs read and write jobs
        public string ReadWriteModel(eParameterKind kind, object dataGUI, bool doWrite, Action<string, tJobArgs4> finishAction, string invokeId, Action<int, bool> progress)
        {
            // Returns invokeId once the job is queued and string.Empty when dataGUI is of an
            // unsupported type. Returns "ERROR" when building the job throws, for instance when
            // the object resolves to no module. The job itself runs later through NextJob and
            // reports through finishAction.
            log.Trace("+++");

            try
            {
                // Jobs carry their direction as "W" or "R"; later steps compare against these
                // exact letters.
                string rw = Conversions.ToString(Interaction.IIf(doWrite, "W", "R"));

                if (dataGUI is IndexedDictionary<string> || dataGUI is IBase_SpecParameter || dataGUI is IBase_SpecGroup || dataGUI is IBase_GuiBlock || 
                    dataGUI is IBase_SpecChannel || dataGUI is IBase_SpecModule)
                {
                    if (progress != null)
                    {
                        log.Debug("Down-/Upload");
                    }

                    // Create a new job for subsequent processing
                    var jobArgs = new tJobArgs4();
                    jobArgs.callback = finishAction;
                    jobArgs.JobID = invokeId;
                    // Kept as an int mask; AddTransaction ands each parameter's kind with it.
                    jobArgs.kind = (int)kind;
                    jobArgs.readwrite = rw;
                    jobArgs.progress = progress;
                    jobArgs.GUIobj = dataGUI;
                    // Resolves the module that owns the object. The checks and clearing below act
                    // on that whole module's model, not only on the parameters the job covers.
                    jobArgs.dataModel = (CBase_Module)GetModuleFromObject(jobArgs.GUIobj);
                    jobArgs.dataModel.Spec.CheckConsistency();
                    jobArgs.dataModel.Spec.UpdateDependencies();

                    // clear modified and unknown
                    jobArgs.dataModel.Gui.ClearModified(eParameterKind.eParamKindAllKinds);
                    jobArgs.dataModel.Gui.ClearUnknown(eParameterKind.eParamKindAllKinds);

                    {
                        var withBlock = jobArgs;
                        // Check whether consistent parameters are sent for a write job, otherwise finish job immediately 
                        if (Operators.CompareString(withBlock.readwrite, "W", false) == 0 & ((int)kind & eParamKindDeviceParam) > 0)
                        {
                            if (!withBlock.dataModel.Gui.consistent(eParameterKind.DeviceParam) & KeepConsistency)
                            {
                                log.Error("Inconsistent parameters!");
                                // The job is filed anyway so that the queued JobFinished(false)
                                // can report it through its callback.
                                m_Jobs.Add(jobArgs, jobArgs.JobID);
                                objMessageQueue.Enqueue((a0) =>
                                {
                                    JobFinished(Conversions.ToBoolean(a0));
                                }, false);
                                return string.Empty;
                            }
                        }
                    }

                    // Enqueue the newly initiated job
                    m_Jobs.Add(jobArgs, jobArgs.JobID);
                    objMessageQueue.Enqueue((a0) =>
                    {
                        NextJob();
                    }
                    , false);

                    // The id returned is the caller's invokeId, which WaitJobFinished and
                    // CancelJob take.
                    return jobArgs.JobID;
                }
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                // SetProjectError fills the VB Err object, so Err().Description below carries the
                // exception's message.
                ProjectData.SetProjectError(ex);
                string retValue;
                retValue = "ERROR";
                log.Debug("Error:" + Information.Err().Description);
                ProjectData.ClearProjectError();

                return retValue;
            }
        }

        private IBase_SpecModule GetModuleFromObject(object obj)
        {
            // Returns a pointer to the communication data model of the device,
            // using the given object to get to the instance in the GUI and from there
            // to the communication data model.

            log.Trace("+++");

            IBase_SpecModule retValue = null;

            // An IndexedDictionary<string> holds only parameter ids, so it maps to mCommDataModel.
            // The other cases walk up from a parameter, group, block or channel to its module. Any
            // other object yields null.
            if (obj is IndexedDictionary<string>)
            {
                retValue = mCommDataModel;
            }
            else if (obj is IBase_SpecModule)
            {
                retValue = (IBase_SpecModule)obj;
            }
            else if (obj is IBase_SpecChannel)
            {
                retValue = ((IBase_SpecChannel)obj).modul;
            }
            else if (obj is IBase_SpecGroup)
            {
                retValue = ((IBase_SpecGroup)obj).channel.modul;
            }
            else if (obj is IBase_GuiBlock)
            {
                retValue = (IBase_SpecModule)((IBase_GuiBlock)obj).channel.modul;
            }
            else if (obj is IBase_SpecParameter)
            {
                retValue = ((IBase_SpecParameter)obj).group.channel.modul;
            }

            return retValue;
        }

        private void JobFinished(bool success, string errorDesc = "")
        {
            // Is called from different threads (command response or oed_finished), therefore queue actions
            log.Trace("+++");

            // Progress is reported as complete, with the done flag, whether the job succeeded or
            // failed.
            if (m_curJob.progress != null)
            {
                m_curJob.progress(100, true);
            }

            // Reset so the next job's NextTransaction counts from its first transaction.
            m_transIndex = 0;

            // abort the queue if device does not respond at first connect.
            if (!success)
            {
                // On this path no responses are imported. errorDesc is set on m_curJob first, so
                // the callback, which is given m_Jobs[0], can read it, and the callback gets
                // "FAILED".
                Action<string, tJobArgs4> myfunction = m_Jobs[0].callback;
                m_curJob.errorDesc = errorDesc;
                myfunction.Invoke(Conversions.ToString(Interaction.IIf(success, (object)"SUCCESS", (object)"FAILED")), m_Jobs[0]);
                m_Jobs.RemoveAt(0);
                m_jobsProcessing = false;
                m_transProcessing = false;

                // Recorded before NextJob so that a WaitJobFinished poll sees this job's id and
                // result.
                m_FinishedJobId = m_curJob.JobID;
                m_FinishedJobState = success;

                m_curJob.Dispose();
                m_curJob = null;
                // NextJob may start the next queued job, so the block below, which would finish
                // it at once, is skipped.
                NextJob();
                return;
            }

            // Protection against early finished parameterdownload
            if ((m_curJob != null))
            {
                m_curJob.errorDesc = errorDesc;
                string strReadWrite = m_curJob.readwrite;
                // Both branches report through m_Jobs[0].callback, remove that entry, clear the
                // flags, record the result and start the next job. Only reads import responses
                // first.
                switch (strReadWrite ?? "")
                {
                    case "R":
                        {
                            // Imports the read responses into the parameters before the callback
                            // runs, so the callback sees the new values. CalcReadTransactions also
                            // empties CommTransactions.
                            if (success)
                            {
                                CalcReadTransactions(ref m_curJob.colHARTkeys);
                            }

                            //status anpassen
                            m_curJob.dataModel.Spec.UpdateDependencies();

                            // The callback still sees the job in m_Jobs; it is removed only
                            // afterwards.
                            m_Jobs[0].callback.Invoke(Conversions.ToString(Interaction.IIf(success, (object)"SUCCESS", (object)"FAILED")), m_Jobs[0]);
                            m_Jobs.RemoveAt(0);
                            m_jobsProcessing = false;
                            m_transProcessing = false;
                            m_FinishedJobId = m_curJob.JobID;
                            m_FinishedJobState = success;
                            m_curJob.Dispose();
                            m_curJob = null;
                            NextJob();




                            break;
                        }

                    case "W":
                        {
                            //Writecommand finished
                            m_Jobs[0].callback.Invoke(Conversions.ToString(Interaction.IIf(success, (object)"SUCCESS", (object)"FAILED")), m_Jobs[0]);
                            m_jobsProcessing = false;
                            m_transProcessing = false;
                            m_Jobs.RemoveAt(0);
                            m_FinishedJobId = m_curJob.JobID;
                            m_FinishedJobState = success;
                            m_curJob.Dispose();
                            m_curJob = null;
                            NextJob();

                            break;
                        }
                }
            }
            else
            {
                log.Error("m_curJob is nothing, success = " + success.ToString());
            }
        }

        private void NextTransaction()
        {
            // Process the transactions of the last job step by step
            log.Trace("+++");

            // dequeue until job is finished if m_cancel
            if (m_transProcessing == false)
            {
                // A cancelled job is finished as failed on the queue instead of sending more. The
                // false argument becomes JobFinished's success flag.
                if (m_CancelJob)
                {
                    objMessageQueue.Enqueue((a0) =>
                    {
                        JobFinished(Conversions.ToBoolean(a0));
                    }, false);
                    return;
                }

                try
                {
                    // Advances the 1-based position. With 3 transactions the sends happen at 1, 2
                    // and 3, and the call at 4 finishes the job; with none, the first call
                    // finishes it at once.
                    m_transIndex = m_transIndex + 1;
                    if (m_transIndex <= m_curJob.CommTransactions.Count)
                    {
                        m_transProcessing = true;

                        if (m_curJob.progress != null)
                        {
                            // Reports the share of transactions started so far, rounded by
                            // Convert.ToInt32: with 3 transactions this gives 33, 67 and 100
                            // percent.
                            m_curJob.progress.Invoke(Convert.ToInt32((m_transIndex / (double)m_curJob.CommTransactions.Count) * 100), false);
                        }

                        m_curTransaction = m_curJob.CommTransactions[m_transIndex - 1];
                        // The send runs as a queued action with the transaction as argument, and
                        // its response handler queues the next call of this method.
                        objMessageQueue.Enqueue(CallCommand, m_curTransaction);
                    }
                    else
                    {
                        // Finished
                        JobFinished(true);
                    }
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                    // Any error while picking the transaction fails the whole job with the
                    // exception message.
                    JobFinished(false, exc.Message);
                }
            }
        }

        /// <summary>
        /// Starts the first queued job unless a job is running: builds the job's transactions from
        /// its parameters (for a write, fills the write buffers) and sends the first one.
        /// </summary>
        private void NextJob()
        {
            log.Trace("+++");

            // Only one job runs at a time; a later call from JobFinished starts the next one.
            if (m_jobsProcessing || m_Jobs.Count == 0)
            {
                return;
            }

            m_curJob = m_Jobs[0];
            m_jobsProcessing = true;
            // Clears a cancel request left over from the previous job.
            m_CancelJob = false;
            m_transIndex = 0;
            try
            {
                // Builds CommTransactions and colHARTkeys from the job object. For a write,
                // CalcWriteTransactions then keeps only the transactions that have parameters to
                // send.
                CallAddTransactionForEachParameterInObject(m_curJob.GUIobj, ref m_curJob);
                if (Operators.CompareString(m_curJob.readwrite, "W", false) == 0)
                {
                    CalcWriteTransactions(ref m_curJob.colHARTkeys, ref m_curJob);
                }
            }
            catch (Exception exc)
            {
                log.Error("An error occured while building the transactions of job " + m_curJob.JobID, exc);
                // A failure while building fails the job with the exception message before any
                // command is sent.
                JobFinished(false, exc.Message);
                return;
            }

            NextTransaction();
        }

        /// <summary>
        /// Files a parameter under the transaction that carries it. The descriptors cmdRead/cmdWrite
        /// name the command, DataRead/DataWrite the request bytes (hex) sent with it; parameters
        /// without a command for this direction, or of another kind than the job's, are not
        /// transferred. Parameters with the same command and request bytes share one transaction,
        /// keyed "command:request", and are listed in colHARTkeys under "R"/"W" plus that key.
        /// </summary>
        private void AddTransaction(ref IBase_SpecParameter mpara, string readwrite, ref IndexedDictionary<IndexedDictionary<IBase_SpecParameter>> colHARTkeys, ref tJobArgs4 job)
        {
            log.Trace("+++");

            if (((int)mpara.kind & job.kind) == 0)
            {
                return;
            }

            bool isWrite = Operators.CompareString(readwrite, "W", false) == 0;
            string command = Conversions.ToString(helpers.TolerateNull(mpara.desc(isWrite ? "cmdWrite" : "cmdRead", true), ""));
            if (string.IsNullOrEmpty(command))
            {
                return;
            }

            string requestData = Conversions.ToString(helpers.TolerateNull(mpara.desc(isWrite ? "DataWrite" : "DataRead", true), ""));
            // Example: two parameters with cmdRead "3" and DataRead "" share the key "3:", one
            // transaction, and the colHARTkeys entry "R3:".
            string key = command + ":" + requestData;
            if (!job.CommTransactions.Contains(key))
            {
                var transaction = new TransAction();
                transaction.InvokedId = job.JobID;
                // The first parameter filed under a key becomes the transaction's Parameter. Its
                // direction alone later decides whether CalcReadTransactions and
                // CalcWriteTransactions keep the transaction.
                transaction.Parameter = mpara;
                transaction.Readwrite = readwrite;
                // Conversions.ToInteger throws on a command that is not a number, and the
                // exception reaches the caller.
                transaction.command = Conversions.ToInteger(command);
                transaction.Key = key;
                transaction.WriteBuffer = requestData;
                job.CommTransactions.Add(transaction, key);
            }

            IndexedDictionary<IBase_SpecParameter> parameters;
            if (colHARTkeys.Contains(readwrite + key))
            {
                parameters = colHARTkeys[readwrite + key];
            }
            else
            {
                parameters = new IndexedDictionary<IBase_SpecParameter>(true);
                colHARTkeys.Add(parameters, readwrite + key);
            }

            // Parameters are deduplicated by helpers.ObjPtr, so reaching the same parameter twice
            // files it once.
            string pointer = helpers.ObjPtr(mpara);
            if (!parameters.Contains(pointer))
            {
                parameters.Add(mpara, pointer);
            }

            // colWritePara marks the parameters this job will write; IsParaInWriteCol checks it so
            // that reads leave those values alone.
            if (isWrite && !job.colWritePara.Contains(pointer))
            {
                job.colWritePara.Add(pointer, pointer);
            }
        }

        private void CallCommand(object vArguments)
        {
            try
            {
                // The transaction is read through late binding. Its command becomes the one-byte
                // command, which throws for values above 255, and helpers.Str2Array turns its
                // WriteBuffer text into the request data.
                var request = new TRFIDTransactionRequest(Conversions.ToByte(NewLateBinding.LateGet(vArguments, null, "command", new object[] { }, null, null, null)));
                request.CommunicationData = helpers.Str2Array(Conversions.ToString(NewLateBinding.LateGet(vArguments, null, "WriteBuffer", new object[] { }, null, null, null)));

                // Blocks until the delegate returns. An unset delegate, or one that throws, fails
                // the job with "Communication error.".
                TRFIDTransactionResponse response = TRFIDServer(request);

                OnTransactionResponse(response);
            }
            catch (Exception exc)
            {
                log.Error("An error occured while CallCommand!", exc);
                JobFinished(false, "Communication error.");
            }
        }

        private void CalcReadTransactions(ref IndexedDictionary<IndexedDictionary<IBase_SpecParameter>> colHARTkeys)
        {
            try
            {
                int i;
                // Runs once per entry but always takes entry 0 and removes it at the end, so each
                // transaction is disposed and the list is empty afterwards.
                int lastIndex = m_curJob.CommTransactions.Count - 1;
                for (i = 0; i <= lastIndex; i++)
                {
                    Information.Err().Clear();
                    IBase_SpecParameter mpara;
                    var myTransaction = m_curJob.CommTransactions[0];
                    // Only transactions whose first parameter reads and whose response text is
                    // non-empty are imported. An empty or missing response leaves the parameters
                    // unchanged.
                    if ((myTransaction.Parameter.direction == eParameterDirection.eParameterDirectionRead | myTransaction.Parameter.direction == eParameterDirection.eParameterDirectionReadWrite) & Operators.CompareString(myTransaction.WriteBuffer, "", false) != 0)
                    {
                        if (Information.Err().Number != 0)
                        {
                            log.Error(Information.Err().Description);
                        }
                        else
                        {
                            // Every parameter filed under "R" plus the key is imported from the
                            // same response text.
                            IndexedDictionary<IBase_SpecParameter> Collection = colHARTkeys["R" + myTransaction.Key];
                            if (Collection != null)
                            {
                                foreach (IBase_SpecParameter currentMpara in Collection)
                                {
                                    mpara = currentMpara;
                                    // Parameters that a job in m_Jobs still lists for writing are
                                    // skipped, so a read does not overwrite values waiting to be
                                    // written.
                                    if (!IsParaInWriteCol(mpara))
                                    {
                                        Information.Err().Clear();
                                        if (Conversions.ToBoolean(mpara.desc("HARTStatus", true)))
                                        {
                                            // Parameters flagged HARTStatus take their bytes from
                                            // mHartStatus. DBstartRead and DBlengthRead pick the
                                            // slice, which is read little-endian.
                                            mpara.ImportFromHexStringMapByMemory(ref mHartStatus, 0, Conversions.ToInteger(mpara.desc("DBlengthRead", true)), Conversions.ToInteger(mpara.desc("DBstartRead", true)), eByteOrder.eLittleEndian);
                                        }
                                        else
                                        {
                                            mpara.ImportFromHexStringMapByMemory(ref myTransaction.WriteBuffer, 0, Conversions.ToInteger(mpara.desc("DBlengthRead", true)), Conversions.ToInteger(mpara.desc("DBstartRead", true)), eByteOrder.eLittleEndian);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                log.Error(string.Format("ERROR: key {0} in job.colHARTkeys nicht gefunden! {1}", myTransaction.Key, Information.Err().Description));
                            }
                        }
                    }
                    m_curJob.CommTransactions[0].Dispose();
                    m_curJob.CommTransactions.RemoveAt(0);
                }
            }
            catch (Exception exc)
            {
                // Any error stops the import of the remaining transactions but does not change the
                // result the job reports.
                log.Error("An error occured during calculation of read transactions!", exc);
            }
        }

        private bool IsParaInWriteCol(IBase_SpecParameter para)
        {
            log.Trace("+++");

            bool retValue = false;
            String objStrPointer = helpers.ObjPtr(para);
            int i;
            // Scans every job still in m_Jobs, the running one included. A match counts only when
            // that job's object resolves to the same module instance as the parameter.
            for (i = 0; (i <= m_Jobs.Count - 1); i++)
            {
                IndexedDictionary<string> writeParametersCollection = m_Jobs[i].colWritePara;
                if (ReferenceEquals(GetModuleFromObject(m_Jobs[i].GUIobj), para.group.channel.modul) && writeParametersCollection != null && writeParametersCollection.Contains(objStrPointer))
                {
                    retValue = true;
                    break;
                }
            }
            return retValue;
        }

        private void CalcWriteTransactions(ref IndexedDictionary<IndexedDictionary<IBase_SpecParameter>> colHARTkeys, ref tJobArgs4 job)
        {
            log.Trace("+++");

            string strOutput = String.Empty;
            string key;
            IndexedDictionary<IBase_SpecParameter> mparacol;
            IBase_SpecParameter mpara;
            TransAction transaction;
            string newWriteBuffer;
            // Runs once per initial entry, always taking entry 0. A transaction to send is removed
            // and added again at the end and the others are dropped, so the survivors keep their
            // order. Example: [A write with a Valid parameter, B read-only, C write with none]
            // becomes [B, C, A], then [C, A], then [A].
            for (var i = job.CommTransactions.Count - 1; i >= 0; i += -1)
            {
                if (job.CommTransactions.Count == 0)
                {
                    transaction = new TransAction();
                }
                else
                {
                    transaction = job.CommTransactions[0];
                }

                // The transaction's first parameter decides: write or read-write keeps it in play,
                // and anything else is disposed and removed below.
                if (transaction.Parameter.direction == eParameterDirection.eParameterDirectionWrite | transaction.Parameter.direction == eParameterDirection.eParameterDirectionReadWrite)
                {
                    strOutput = String.Empty;
                    key = transaction.Key;
                    // Export write serving parameters (= changed ones)
                    newWriteBuffer = (string)Interaction.IIf(mHARTRev == 7 & transaction.command == 38, (object)mCfgChangeCount, (object)transaction.WriteBuffer);
                    mparacol = colHARTkeys["W" + key];

                    if ((mparacol != null))
                    {
                        // export all config-state write parameters
                        foreach (IBase_SpecParameter currentMpara in mparacol)
                        {
                            mpara = currentMpara;
                            if ((int)mpara.Gui.configState == (int)eParameterConfigState.eParameterValid)
                            {
                                // An empty starting buffer receives nothing, yet the parameter
                                // still marks the transaction as one to send.
                                if (newWriteBuffer.Length > 0)
                                {
                                    try
                                    {
                                        mpara.ExportToHexStringMapByMemory(ref newWriteBuffer,
                                                0,
                                                Conversions.ToInteger(mpara.desc("DBlengthWrite", true)),
                                                Conversions.ToInteger(mpara.desc("DBstartWrite", true)),
                                                eByteOrder.eLittleEndian);
                                    }
                                    catch (Exception exc)
                                    {
                                        // A failed export is logged, and the remaining parameters
                                        // are still exported.
                                        log.Error(string.Format("export value of {0}:", mpara.id), exc);
                                    }
                                }

                                // strOutput only needs to be non-empty; it ends up as the id of
                                // the last matching parameter.
                                strOutput = mpara.id;
                            }
                        }

                        // export of unknown-state write values
                        foreach (IBase_SpecParameter currentMpara1 in mparacol)
                        {
                            mpara = currentMpara1;
                            // Valid parameters were exported in the first loop and Unknown ones
                            // follow here. Where byte ranges overlap, the Unknown value is written
                            // last and prevails.
                            if ((int)mpara.Gui.configState == (int)eParameterConfigState.Unknown)
                            {
                                if (newWriteBuffer.Length > 0)
                                {
                                    try
                                    {
                                        mpara.ExportToHexStringMapByMemory(ref newWriteBuffer,
                                                0,
                                                Conversions.ToInteger(mpara.desc("DBlengthWrite", true)),
                                                Conversions.ToInteger(mpara.desc("DBstartWrite", true)),
                                                eByteOrder.eLittleEndian);
                                    }
                                    catch (Exception exc)
                                    {
                                        log.Error(string.Format("Export value of {0}", mpara.id), exc);
                                    }
                                }

                                strOutput = mpara.id;
                            }
                        }
                    }
                    // Neue TransaktionsNr mit der exportierten Schreibinformation in die Liste schreiben

                    transaction.WriteBuffer = newWriteBuffer;

                    // removes old transaction from list of transactions
                    job.CommTransactions.RemoveAt(0);

                    // transaction where some parameters exported into writebuffer will be added to transaction list again.
                    // the unchanged one will not be added again.
                    if (Operators.CompareString(strOutput, string.Empty, false) != 0)
                    {
                        // Re-adding under the same key puts the transaction at the end of the
                        // list, behind the ones not yet visited.
                        job.CommTransactions.Add(transaction, key);
                    }
                }
                else
                {
                    // not a write transaction, so remove it
                    job.CommTransactions[0].Dispose();
                    job.CommTransactions.RemoveAt(0);
                }
            }
        }

        private void CallAddTransactionForEachParameterInObject(object obj, ref tJobArgs4 job)
        {
            // Analyses all parameters belonging to the passed structure and adds/sets the
            // corresponding transactions
            log.Trace("+++");

            // Objects matched by none of the cases below add no transactions.
            if (obj is IndexedDictionary<string>)
            {
                var hashtabelToCall = (IndexedDictionary<string>)obj;
                int i = 0;
                // It's a IndexedDictionary collection, crawl for items
                foreach (object objToCall in hashtabelToCall.Kvp)
                {
                    // Each entry's Key, read through late binding, is handled recursively. A
                    // string key goes to the id case below, and keys of other types go through the
                    // matching case or are ignored.
                    CallAddTransactionForEachParameterInObject(RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(objToCall, null, "Key", new object[] { }, null, null, null)), ref job);
                    i = i + 1;
                }
            }
            else if (obj is IBase_SpecParameter)
            {
                // A single parameter
                var mpara = (IBase_SpecParameter)obj;
                AddTransaction(ref mpara, job.readwrite, ref job.colHARTkeys, ref job);
            }
            else if (obj is string)
            {
                // A single id-string

                // this is 1 dimensional string
                try
                {
                    // The id has the form channel;group;parameter. For example "c1;g2;p3" selects
                    // channels["c1"].groups["g2"].parameters["p3"] of the running job's model.
                    string[] strArr = Strings.Split(Conversions.ToString(obj), ";");

                    IndexedDictionary<string> guiData = (IndexedDictionary<string>)job.GUIobj;
                    IBase_SpecParameter mpara = m_curJob.dataModel.Spec.channels[strArr[0]].groups[strArr[1]].parameters[strArr[2]];

                    if (Operators.CompareString(m_curJob.readwrite, "W", false) == 0)
                    {
                        // For a write, the value to send is the dictionary entry stored under the
                        // full id string.
                        mpara.realvalueForStorage = guiData[Conversions.ToString(obj)];
                    }

                    AddTransaction(ref mpara, job.readwrite, ref job.colHARTkeys, ref job);
                }
                catch (Exception exc)
                {
                    // A malformed or unknown id, or a failing conversion, is logged and only that
                    // entry is skipped; the job goes on.
                    log.Error(exc);
                }
            }
            else if (obj is IBase_SpecGroup)
            {
                // A specific group
                IBase_SpecGroup mgrp = (IBase_SpecGroup)obj;
                foreach (var objPara in mgrp.parameters)
                {
                    IBase_SpecParameter mpara = objPara;
                    AddTransaction(ref mpara, job.readwrite, ref job.colHARTkeys, ref job);
                }
            }
            else if (obj is IBase_GuiBlock)
            {
                // A specific block
                IBase_GuiBlock mspb = (IBase_GuiBlock)obj;
                foreach (var mgrp in mspb.groups)
                {
                    foreach (var objPara in mgrp.parameters)
                    {
                        IBase_SpecParameter mpara = objPara;
                        AddTransaction(ref mpara, job.readwrite, ref job.colHARTkeys, ref job);
                    }
                }
            }
            else if (obj is IBase_SpecChannel)
            {
                // A specific channel
                var xmpc = (IBase_SpecChannel)obj;
                foreach (var objGroup in xmpc.groups)
                {
                    foreach (var objPara in objGroup.parameters)
                    {
                        IBase_SpecParameter mpara = objPara;
                        AddTransaction(ref mpara, job.readwrite, ref job.colHARTkeys, ref job);
                    }
                }
            }
            else if (obj is IBase_SpecModule)
            {
                // A specific module
                var myChannel = (IBase_SpecModule)obj;

                // iterate channels
                foreach (var objChannel in myChannel.channels)
                {
                    // iterate parameter
                    foreach (var objGroup in objChannel.groups)
                    {
                        foreach (var objPara in objGroup.parameters)
                        {
                            IBase_SpecParameter mpara = objPara;
                            AddTransaction(ref mpara, job.readwrite, ref job.colHARTkeys, ref job);
                        }
                    }
                }
            }
        }

        private void OnTransactionResponse(TRFIDTransactionResponse responseRaw)
        {
            // Is called from backgroundworker
            log.Trace("+++");

            string responseResult = "";

            TRFIDTransactionResponse transactionResponse = responseRaw;
            TransAction myTransaction = m_curTransaction;

            // A missing response, missing data or zero bytes all give an empty result, which
            // CalcReadTransactions treats as nothing to import.
            if (transactionResponse == null)
            {
                responseResult = "";
            }
            else if (transactionResponse.CommunicationData == null)
            {
                responseResult = "";
            }
            else if (transactionResponse.CommunicationData.Count() == 0)
            {
                responseResult = "";
            }
            else
            {
                if (transactionResponse.Status != null)
                {
                    // Only responses that carry data update mHartStatus; otherwise the previous
                    // status stays.
                    mHartStatus = helpers.Hex2(transactionResponse.Status.DeviceStatus);
                }

                var retdata2 = transactionResponse.CommunicationData;

                // Builds uppercase hex with two digits per byte, padding single digits: bytes 0x01
                // and 0xAB give "01AB".
                for (int i = Information.LBound((Array)retdata2, 1); i <= Information.UBound((Array)retdata2, 1); i++)
                {
                    responseResult = Conversions.ToString(responseResult + Interaction.IIf(Strings.Len(Conversion.Hex(retdata2[i])) == 1, "0", "") + Conversion.Hex(retdata2[i]));
                }
            }

            // Only read transactions keep the response; write transactions keep the buffer they
            // sent.
            if (Operators.CompareString(myTransaction.Readwrite, "R", false) == 0)
            {
                myTransaction.WriteBuffer = responseResult;
            }
            // The flag must be cleared before queuing, since NextTransaction does nothing while it
            // is set.
            m_transProcessing = false;

            objMessageQueue.Enqueue((a0) =>
            {
                NextTransaction();
            }, "");
        }

        private bool OnTransactionVerifyResponse(TRFIDTransactionResponse responseRaw, ref string errorText)
        {
            log.Trace("+++");

            bool retValue;
            string responseResult = string.Empty;
            TRFIDTransactionResponse transactionResponse = responseRaw;

            // Returns false without a response.
            if (responseRaw == null)
                retValue = false;

            else
            {
                byte[] retdata2 = transactionResponse.CommunicationData;

                if (retdata2 != null)
                {
                    for (int i = Information.LBound(retdata2, 1); i <= Information.UBound(retdata2, 1); i++)
                    {
                        responseResult = responseResult + Conversions.ToString(Interaction.IIf(Strings.Len(Conversion.Hex(retdata2[i])) == 1, "0", "")) + Conversion.Hex(retdata2[i]);
                    }
                }

                // Verify FDTdeviceTypeId, FDTsubDeviceTypeId, FDTmanufacturerId
                var tmpFDTsubDeviceType = (VariantType)Conversions.ToInteger(m_curJob.dataModel.Spec.desc["FDTsubDeviceType"].ToString());

                var tmpFDTdeviceTypeId = (VariantType)Conversions.ToInteger(m_curJob.dataModel.Spec.desc["FDTdeviceTypeId"].ToString());
                int manufacturerTypeId = Conversions.ToInteger(m_curJob.dataModel.Spec.desc["FDTmanufacturerId"].ToString());
                bool strippedInfo = Operators.CompareString(tmpFDTsubDeviceType.ToString(), "0", false) != 0 & Operators.CompareString(tmpFDTdeviceTypeId.ToString(), "0", false) != 0;
                // An empty hex result, from a response without data, gives false.
                if (string.IsNullOrEmpty(responseResult))
                {
                    retValue = false;
                }
                else
                {
                    // Reads a 16-bit value from the second and third response bytes, low byte
                    // first. For "00123456" it takes "34" and then "12" and parses &H3412, which
                    // is 13330.
                    var usedFDTdeviceTypeId = Conversions.ToLong("&H" + Strings.Mid(responseResult, 5, 2) + Strings.Mid(responseResult, 3, 2));
                    // On a mismatch with both device type ids, with strippedInfo false, the result
                    // is true only if the supportedCommandRev descriptor converts to a number.
                    // Otherwise any non-empty response is accepted.
                    if ((int)tmpFDTsubDeviceType != usedFDTdeviceTypeId & (int)tmpFDTdeviceTypeId != usedFDTdeviceTypeId & strippedInfo == false)
                    {
                        try
                        {
                            var testCommandRev = Conversions.ToLong(m_curJob.dataModel.Spec.desc["supportedCommandRev"]);
                            retValue = true;
                        }
                        catch (Exception exc)
                        {
                            log.Error(exc);
                            retValue = false;
                        }
                    }
                    else
                    {
                        retValue = true;
                    }
                }
            }

            return retValue;
        }

        public bool WaitJobFinished(string jobId)
        {
            bool retValue;
            log.Trace("+++");

            // Polls every 50 ms without a time limit. It returns when this job id is reported
            // finished, when the job is neither queued nor running any more (a later job has
            // finished after it), or when jobId is "ERROR", the value ReadWriteModel returns on an
            // exception.
            do
                Thread.Sleep(50);
            while (Operators.CompareString(jobId, m_FinishedJobId, false) != 0 & Operators.CompareString(jobId, "ERROR", false) != 0 & (m_Jobs.Contains(jobId) | (m_curJob is tJobArgs4 job && job.JobID == jobId)));

            // Passing "ERROR", or an id whose finish a later job has already overwritten, returns
            // false.
            if (Operators.CompareString(jobId, m_FinishedJobId, false) == 0)
            {
                retValue = m_FinishedJobState;
            }
            else
            {
                retValue = false;
            }

            return retValue;
        }

        public void CancelJob(string jobId)
        {
            log.Trace("+++");

            // Only the running job can be cancelled. An id that is only queued is ignored, as is
            // any id while no job runs. Enqueued actions are discarded, and the flag is read by
            // NextTransaction.
            if (m_curJob is tJobArgs4 job && Operators.CompareString(job.JobID, jobId, false) == 0)
            {
                m_CancelJob = true;
                // If a command is in flight, its response handler queues NextTransaction, which
                // sees the flag and queues JobFinished(false). The callback then gets "FAILED",
                // and WaitJobFinished returns false.
                objMessageQueue.CancelEnqueuedActions();
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // Dient zur Erkennung redundanter Aufrufe.

        protected virtual void Dispose(bool disposing)
        {
            // Disposes the data model's Base and the action queue only once; later calls just set
            // disposedValue again.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (mCommDataModel != null)
                    {
                        mCommDataModel.Base.Dispose();
                    }
                    objMessageQueue.Dispose();
                }
            }
            disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
