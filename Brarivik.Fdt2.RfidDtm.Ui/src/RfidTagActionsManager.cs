using Fdt.Dtm.CommonComponent.Infrastructure;
using log4net;
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Fdt2.Ui.ConfigContainer;
using Brarivik.Fdt2.Ui.Messages;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    /// <summary>
    /// Class to handle all RFID tag actions like reading or writing of RFID tags.
    /// </summary>
    /// <remarks>For simplification, this class has long member methods.</remarks>
    internal class RfidTagActionsManager : IDisposable
    {
        /// <summary>
        /// Compile time logger object.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(RfidTagActionsManager));

        /// <summary>
        /// View proxy for RFID tag actions.
        /// </summary>
        private readonly IFeatureRfidTagActions _tagActions;

        /// <summary>
        /// View proxy for the basic UI buttons at the bottom of the UI.
        /// </summary>
        private readonly IBasicUiButtons _basicButtons;

        /// <summary>
        /// View proxy for the logging area at the bottom of the UI.
        /// </summary>
        private readonly IFeatureLogView _logView;

        /// <summary>
        /// Interface to communicate with the RFID DTM over FDT.
        /// </summary>
        private readonly IRfidCommunication _communication;

        /// <summary>
        /// Resource server interface to the resource database.
        /// </summary>
        private readonly IResourceServer _resources;


        /// <summary>
        /// Kind of RFID tag action currently handled (mainly useful for access commands).
        /// </summary>
		private enum EAction
        {
            /// <summary>
            /// Read or Write decides which evaluation a 0x01 password-check answer gets.
            /// </summary>
            Read,
            Write
        }

        /// <summary>
        /// Structure to temporarily store the EPC id and action to realize correct writing.
        /// </summary>
        private struct EpcAction
        {
            /// <summary>
            /// EPC id of the tag to handle.
            /// </summary>
            public byte[] Epc;

            /// <summary>
            /// Data to write if requested.
            /// </summary>
            public byte[] Data;

            /// <summary>
            /// Action the handle for the provided EPC id.
            /// </summary>
            public EAction Action;

            /// <summary>
            /// Memory location to handle.
            /// </summary>
            public EIcMemoryLocation Memory;
        }

        /// <summary>
        /// Holds information about currently updated EPC tag.
        /// </summary>
        private EpcAction _actionReadWriteTag;

        /// <summary>
        /// This is set once Dispose has run, so a second call does nothing.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Consturctor initializing the action manager for RFID tags.
        /// </summary>
        /// <param name="communication">Interface to communicate with the RFID DTM.</param>
        /// <param name="tagActionsView">View proxy handling the RFID tag actions.</param>
        /// <param name="resources">Resource server interface for localization.</param>
        /// <param name="basicButtons">View proxy of the basic buttons at the bottom of the UI.</param>
        /// <param name="logView">View proxy of the logging area at the bottom of the UI.</param>
        public RfidTagActionsManager(IRfidCommunication communication,
                                     IFeatureRfidTagActions tagActionsView,
                                     IResourceServer resources,
                                     IBasicUiButtons basicButtons,
                                     IFeatureLogView logView)
        {
            log.Debug("Initialization of RFID tag actions manager..");

            // Check for valid instance of TRFID communication.
            this._communication = communication ?? throw new ArgumentNullException(nameof(communication), "RFID communicator must be set!");

            // Check for valid instance of resource server.
            this._resources = resources ?? throw new ArgumentNullException(nameof(resources), "Resource server must be set!");

            // Check for valid instance of RFID tag UI.
            this._basicButtons = basicButtons ?? throw new ArgumentNullException(nameof(basicButtons), "Basic buttons view must be set!");

            // Check for valid instance of RFID tag UI.
            this._tagActions = tagActionsView ?? throw new ArgumentNullException(nameof(tagActionsView), "Tag actions view must be set!");

            // Check for valid instance of log UI.
            this._logView = logView ?? throw new ArgumentNullException(nameof(logView), "Log view must be set!");

            // Register events for read/write tag memory events.
            this._tagActions.OnReadTagMemory += this.BasicControl_OnReadTAGMemory;
            this._tagActions.OnWriteTagMemory += this.BasicControl_OnWriteTAGMemory;
            this._tagActions.OnWriteIncrementTagMemory += this.BasicControl_OnWriteIncrementTAGMemory;
            this._tagActions.OnWriteDecrementTagMemory += this.BasicControl_OnWriteDecrementTAGMemory;
        }

        /// <summary>
        /// Asynchronous method that reads tag memory data.
        /// </summary>
        /// <param name="countBlocks">Count of memory blocks to read from tag's memory.</param>
        /// <param name="tagType">RFID tag's type along with frequency and IFC.</param>
        /// <param name="startBlock">Start block position for reading operation of tag's memory</param>
        /// <param name="epc">EPC id of the tag to read data from.</param>
        /// <returns>True if memory reading operation requested successfully (not answered), otherwise false.</returns>
        private async Task<Boolean> ReadTagAsync(Byte countBlocks, Byte tagType, Byte startBlock, Byte[] epc)
        {
            log.Debug("Reading data from RFID tag " + epc.ToHexHumanString() + "...");

            // Store current EPC handled
            this._actionReadWriteTag.Epc = epc;
            // The stored EPC and action tell the response evaluation which tag to update. Every
            // request overwrites them, so only one request may be outstanding at a time.
            this._actionReadWriteTag.Action = EAction.Read;

            // Request layout is block count, tag type, start block, then the EPC from index 3, so
            // a 12-byte EPC gives 15 bytes. Here the start block is a block number, not doubled as
            // in command 0x88.
            var requestData = new byte[3 + epc.Length];
            requestData[0] = countBlocks;
            requestData[1] = tagType;
            requestData[2] = startBlock;
            // EPC stored right behind read function request data
            Array.Copy(epc, 0, requestData, 3, epc.Length);
            var response = await this._communication.SendRequestAsync(new CommandRequestMessage(0x83, requestData), false);

            // A null response returns false without changing any tag state.
            if (response == null)
            {
                return false;
            }

            // Convert received data into tag data set
            switch (response.CommandNumber)
            {
                // Only a 0x41 answer yields true. Any other command number, 0x83 included, ends
                // with false.
                case 0x41:
                    {
                        this._tagActions.SetStatusMessage(this._actionReadWriteTag.Epc, this._resources.GetText("IDS_RFID_INFO_TAG_FOUND"));
                        await this._communication.ParseTagData(response);
                        return true;
                    }

                case 0x83:
                    {
                        // The same one-byte data array is passed here, and only when an EPC was
                        // given.
                        if (this._actionReadWriteTag.Epc.Length != 0 && !this.EvaluateResponseReadMemory(this._actionReadWriteTag.Epc, (byte)response.ErrorNumber, new byte[1]))
                        {
                            this._logView.AddLog(ELogType.ERROR, this._resources.GetText("IDS_RFID_ERROR_UPDATE_READ_RESPONSE_MEMORY") + " (" + this._actionReadWriteTag.Epc.ToHexHumanString() + ")");
                        }

                        // Handle possible polling operation responses
                        await this._communication.HandlePollingOperationAsync(response);
                        break;
                    }
            }

            return false;
        }

        /// <summary>
        /// Asynchronous method that reads tag memory data from the UI.
        /// </summary>
        /// <param name="countBlocks">Amount of memory blocks to read.</param>
        /// <param name="tagType">RFID tag's type along with frequency and IFC.</param>
        /// <param name="startBlock">Start block position for reading operation of tag's memory.</param>
        /// <param name="memBank">Memory bank to handle for read operation.</param>
        /// <param name="epc">EPC id of the tag to read data from.</param>
        /// <param name="password">Access password.</param>
        /// <returns>True if memory reading operation requested successfully (not answered), otherwise false.</returns>
        private async Task<Boolean> ReadTagPasswordAsync(Byte countBlocks, Byte tagType, Byte startBlock, Byte memBank, Byte[] epc, Byte[] password)
        {
            try
            {
                log.Debug("Reading RFID tag password " + epc.ToHexHumanString() + "...");

                // Store current EPC handled
                this._actionReadWriteTag.Epc = epc;
                this._actionReadWriteTag.Action = EAction.Read;

                var passwordLength = 0;
                if (password == null)
                {
                    passwordLength = 0;
                }
                else if (password.Length == 4)
                {
                    // Six bytes cover the subcommand 0x01, the length byte 0x04 and the four
                    // password bytes. A password of any length other than four is left out, and
                    // the request is sent without a password check.
                    passwordLength = 6;
                }

                // Prepare request with tag type, tag id and password check (optional)
                var requestData = new byte[7 + passwordLength + epc.Length];
                // Request layout is tag type, EPC length, EPC, the optional password block, then
                // 0x10, address, 0x00, bank and byte count. A 12-byte EPC with a password gives 7
                // + 6 + 12 = 25 bytes. epc must not be null.
                requestData[0] = tagType;
                requestData[1] = (Byte)epc.Length;
                for (var i = 0; i < epc.Length; i++)
                {
                    requestData[2 + i] = epc[i];
                }

                if (passwordLength == 6)
                {
                    requestData[2 + epc.Length] = 0x01;           // subcommand password check and read tag
                    requestData[3 + epc.Length] = 0x04;           // 4 bytes of password
                    for (var i = 0; i < 4; i++)
                    {
                        if (password != null) requestData[4 + epc.Length + i] = password[i];
                    }
                }

                // The data subcommand follows the password block, or follows the EPC directly when
                // no password is sent.
                requestData[2 + epc.Length + passwordLength] = 0x10;           // subcommand data check and read tag data
                // The start address is given in bytes, two per block: start block 3 becomes
                // address 6. The Byte cast keeps only the low eight bits, so start blocks from 128
                // upward wrap around.
                requestData[3 + epc.Length + passwordLength] = (Byte)(startBlock * 2);   // start address in bytes
                requestData[4 + epc.Length + passwordLength] = 0x00;
                requestData[5 + epc.Length + passwordLength] = memBank;       // memory bank
                // The length is given in bytes as well: 6 blocks become 12 bytes. Block counts
                // from 128 upward wrap the same way.
                requestData[6 + epc.Length + passwordLength] = (Byte)(countBlocks * 2); // number of bytes
                var response = await this._communication.SendRequestAsync(new CommandRequestMessage(0x88, requestData), false);
                return this.HandleReadWriteTagPassword(response);
            }
            catch (Exception ex)
            {
                // Any exception while building or sending the request is logged here and reported
                // as false, so it doesn't reach the event handler.
                this._logView.AddLog(ELogType.ERROR, "Error calc ReadTagPassword: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Asynchronous method that is writing tag memory with the provided data.
        /// </summary>
        /// <param name="countBlocks">Count of data blocks to write.</param>
        /// <param name="tagType">RFID tag's type along with frequency and IFC.</param>
        /// <param name="startBlock">Start block position of tag's memory to write date to.</param>
        /// <param name="memoryBank">Memory bank to handle for write operation.</param>
        /// <param name="epc">EPC id of the tag to write.</param>
        /// <param name="data">Data to write in tag's memory.</param>
        /// <param name="password">Access password.</param>
        /// <returns>True if memory write command successfully sent, otherwise false.</returns>
        private async Task<Boolean> WriteTagPassword(Byte countBlocks, Byte tagType, Byte startBlock, Byte memoryBank, Byte[] epc, Byte[] data, Byte[] password)
        {
            try
            {
                // Store current EPC handled
                this._actionReadWriteTag.Epc = epc;
                this._actionReadWriteTag.Action = EAction.Write;
                // The data is kept so that a successful UII write can become the tag's new EPC id
                // in HandleReadWriteTagPassword.
                this._actionReadWriteTag.Data = data;

                var passwordLength = 0;
                if (password == null)
                {
                    passwordLength = 0;
                }
                else if (password.Length == 4)
                {
                    passwordLength = 6;
                }

                // This uses the same layout as the read request, with 0x11 and the data appended.
                // A 12-byte EPC, a password and 8 data bytes give 7 + 6 + 12 + 8 = 33 bytes.
                // Neither epc nor data may be null.
                var requestData = new byte[7 + passwordLength + epc.Length + data.Length];
                requestData[0] = tagType;
                requestData[1] = (Byte)epc.Length;
                for (var i = 0; i < epc.Length; i++)
                {
                    requestData[2 + i] = epc[i];
                }

                if (passwordLength == 6)
                {
                    requestData[2 + epc.Length] = 0x01;           // subcommand password check
                    requestData[3 + epc.Length] = 0x04;           // 4 bytes of password
                    for (var i = 0; i < 4; i++)
                    {
                        if (password != null) requestData[4 + epc.Length + i] = password[i];
                    }
                }

                // Append command specific data to request data
                requestData[2 + epc.Length + passwordLength] = 0x11;           // subcommand write tag data
                requestData[3 + epc.Length + passwordLength] = (Byte)(startBlock * 2);   // start address in bytes
                requestData[4 + epc.Length + passwordLength] = 0x00;
                requestData[5 + epc.Length + passwordLength] = memoryBank;       // memory bank
                requestData[6 + epc.Length + passwordLength] = (Byte)(countBlocks * 2); // number of bytes

                for (var i = 0; i < data.Length; i++)
                {
                    requestData[7 + epc.Length + passwordLength + i] = data[i];
                }

                var response = await this._communication.SendRequestAsync(new CommandRequestMessage(0x88, requestData), false);
                return this.HandleReadWriteTagPassword(response);
            }
            catch (Exception ex)
            {
                this._logView.AddLog(ELogType.ERROR, "Error calc ReadTagPassword: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Evaluate the provided response status code for a read memory request.
        /// </summary>
        /// <param name="epc">EPC id of the tag to read data from.</param>
        /// <param name="responseStatus">Response status code from the tag.</param>
        /// <param name="data">Data read from the tag.</param>
        /// <returns>True if tag's memory was successfully read, otherwise false.</returns>
        public bool EvaluateResponseReadMemory(byte[] epc, byte responseStatus, byte[] data)
        {
            // Directly return if provided EPC-id isn't in list of known EPC-ids
            var tags = this._tagActions.RfidTags.Where(x => x.EpcEquals(epc)).ToList();
            if (!tags.Any())
            {
                return false;
            }

            log.Debug(string.Format("Evaluating response of read memory action (response 0x{0:x2}...", responseStatus));
            var result = false;
            // Several listed tags can share an EPC. Each one is updated, and the returned result
            // is that of the last tag.
            foreach (var tag in tags)
            {
                switch (responseStatus)
                {
                    // Codes 0x24 and 0x83 only set the message. The codes below also set
                    // TagOperationsActive to false.
                    case 0x24:
                    case 0x83:
                        // Error read tag memory
                        tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_READ");
                        result = false;
                        break;

                    case 0x27:
                        // Error read tag memory because of invalid memory adress
                        tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_READ_INVALID_ADR");

                        // Disable next tag operations
                        this._tagActions.TagOperationsActive = false;
                        result = false;
                        break;

                    case 0x35:
                        // Error read tag memory because of invalid data
                        tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_READ_INVALID_DATA");

                        // Disable next tag operations
                        this._tagActions.TagOperationsActive = false;
                        result = false;
                        break;

                    case 0x82:
                        // Error read tag memory because of wrong tag type
                        tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_READ_WRONG_TRANSPONDER");

                        // Disable next tag operations
                        this._tagActions.TagOperationsActive = false;
                        result = false;
                        break;

                    default:
                        tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_READ_NO_ERROR");

                        // Check response status data length. Abort if data is empty.
                        if (data == null || data.Length == 0)
                        {
                            // This returns at once, so any tags after this one keep their previous
                            // Data and message.
                            return true;
                        }

                        // Check if tag's content has block size or bigger size
                        if (data.Length > (tag.TIDProperties.WordLength * 2))
                        {
                            // too big, reduce to block size
                            var strLen = tag.TIDProperties.WordLength * 2;
                            var newData = new byte[strLen];
                            for (var i = 0; i < strLen; i++)
                            {
                                newData[i] = data[i];
                            }

                            tag.TIDProperties.Data = string.Empty;
                            // Data is stored as uppercase hex with no separators: {0x0A, 0xFF}
                            // becomes "0AFF".
                            foreach (var byteItem in newData)
                            {
                                tag.TIDProperties.Data += $"{byteItem:X2}";
                            }
                        }
                        else
                        {
                            tag.TIDProperties.Data = string.Empty;
                            foreach (var byteItem in data)
                            {
                                tag.TIDProperties.Data += $"{byteItem:X2}";
                            }
                        }

                        result = true;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Evaluate the provided response status code for a write memory request.
        /// </summary>
        /// <param name="epc">EPC id of the tag to write.</param>
        /// <param name="responseStatus">Response status code from the tag.</param>
        /// <returns>True if writing of tag's memory was successfully, otherwise false.</returns>
        private bool EvaluateResponseWriteMemory(byte[] epc, byte responseStatus)
        {
            // Directly return if provided EPC-id isn't in list of known EPC-ids
            var tag = this._tagActions.RfidTags.ToList().Find(x => x.EpcEquals(epc));
            if (tag == null)
            {
                return false;
            }

            log.Debug(string.Format("Evaluating response of write memory action (response 0x{0:x2}...", responseStatus));
            switch (responseStatus)
            {
                case 0x24:
                case 0x83:
                    // 0x24 shows the read error text, and 0x83 shows the write failure text.
                    tag.TIDProperties.ErrorReadWrite = this._resources.GetText((responseStatus == 0x24) ? "IDS_RFID_BASIC_ERROR_READ" : "IDS_RFID_BASIC_ERROR_WRITE_MEMORY_FAILED");
                    return false;

                case 0x25:
                    tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_WRITE_READ_ONLY");

                    // Disable next tag operations
                    this._tagActions.TagOperationsActive = false;
                    return false;

                case 0x26:
                    tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_WRITE_VERIFY_ERROR");

                    // Disable next tag operations
                    this._tagActions.TagOperationsActive = false;
                    return false;

                case 0x27:
                    tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_WRITE_INVALID_ADR");

                    // Disable next tag operations
                    this._tagActions.TagOperationsActive = false;
                    return false;

                case 0x28:
                    tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_WRITE_INVALID_DATA");

                    // Disable next tag operations
                    this._tagActions.TagOperationsActive = false;
                    return false;

                case 0x35: // store failed
                    tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_WRITE_CMD_REFUSED");

                    // Disable next tag operations
                    this._tagActions.TagOperationsActive = false;
                    return false;

                case 0x82:
                    tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_WRITE_CARDTYPE");

                    // Disable next tag operations
                    this._tagActions.TagOperationsActive = false;
                    return false;

                // Every code not listed here counts as a successful write.
                default:
                    tag.TIDProperties.ErrorReadWrite = this._resources.GetText("IDS_RFID_BASIC_ERROR_WRITE_NO_ERROR");
                    return true;
            }
        }

        /// <summary>
        /// Converts a tag's memory operation event to a tag's bank number.
        /// </summary>
        /// <param name="memoryLocation">Tag's UII, Memory, User, TID, ECM-Section</param>
        /// <returns>Tag's memory bank number according to DC2 interface spec.</returns>
        private Byte GetBankFromEvent(EIcMemoryLocation memoryLocation)
        {
            // Bank numbers run from 0 to 3, and locations that share a bank map to the same
            // number. Any unmapped location gives 0xFF.
            switch (memoryLocation)
            {
                case EIcMemoryLocation.MEMORY_LOCATION_MEMORY:
                case EIcMemoryLocation.MEMORY_LOCATION_RESERVED:
                    return 0;
                case EIcMemoryLocation.MEMORY_LOCATION_UII:
                case EIcMemoryLocation.MEMORY_LOCATION_ECP:
                    return 1;
                case EIcMemoryLocation.MEMORY_LOCATION_TID:
                    return 2;
                case EIcMemoryLocation.MEMORY_LOCATION_USER:
                    return 3;
                default:
                    return 0xFF; // FDT_IC_NO_PASSWORD;
            }
        }

        /// <summary>
        /// Check provided response code if a write memory operation was successfully
        /// completed.
        /// </summary>
        /// <param name="errorNumber">Response code from RFID tag write request.</param>
        /// <returns>True if write command operation was successfully completed.</returns>
        private Boolean CheckWriteAccessResponseCode(Int32 errorNumber)
        {
            // These are the same codes that EvaluateResponseWriteMemory treats as failures. Keep
            // both lists in step.
            switch (errorNumber)
            {
                // Command not expected here
                case 0x24:

                // Tag is read only
                case 0x25:

                // Verify error
                case 0x26:

                // Invalid parameter
                case 0x27:

                // Error while writing
                case 0x28:

                // Not transponder
                case 0x35:

                // Wrong tag type
                case 0x82:

                // Wrong TID
                case 0x83:

                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Handle a read or write tag password response.
        /// </summary>
        /// <param name="response">Response message buffer from RFID tag read request.</param>
        /// <returns>True if response buffer could be successfully handled and parsed, otherwise false.</returns>
        private Boolean HandleReadWriteTagPassword(CommandResponseMessage response)
        {
            // Only answers to command 0x88 are evaluated here.
            if (response == null || response.CommandNumber != 0x88)
            {
                return false;
            }

            // Epc was set by the request that led to this response. An empty EPC can't be matched
            // to any listed tag.
            if (this._actionReadWriteTag.Epc.Length == 0)
            {
                this._logView.AddLog(ELogType.WARN, this._resources.GetText("IDS_RFID_ERROR_INVALID_EPC_LENGTH"));
                return false;
            }

            if (response.Buffer.Length < 1)
            {
                this._logView.AddLog(ELogType.WARN, this._resources.GetText("IDS_RFID_ERROR_TOO_LITTLE_DATA_RECEIVED"));
                return false;
            }

            // The first buffer byte echoes the subcommand of the request: 0x01 for the password
            // check, 0x10 for read data and 0x11 for write data.
            switch (response.Buffer[0])
            {
                case 0x01:
                    switch (this._actionReadWriteTag.Action)
                    {
                        case EAction.Read:
                            // A one-byte array is passed as data, so a status without error writes
                            // that byte's hex into the tag's Data, trimmed to WordLength.
                            var result = this.EvaluateResponseReadMemory(this._actionReadWriteTag.Epc, (byte)response.ErrorNumber, new byte[1]);
                            if (!result)
                            {
                                this._logView.AddLog(ELogType.ERROR, this._resources.GetText("IDS_RFID_ERROR_UPDATE_READ_RESPONSE_MEMORY") + " (" + this._actionReadWriteTag.Epc.ToHexHumanString() + ")");
                            }

                            return result;

                        case EAction.Write:
                            result = this.EvaluateResponseWriteMemory(this._actionReadWriteTag.Epc, (byte)response.ErrorNumber);
                            if (!result)
                            {
                                this._logView.AddLog(ELogType.ERROR, this._resources.GetText("IDS_RFID_ERROR_UPDATE_WRITE_RESPONSE_MEMORY") + " (" + this._actionReadWriteTag.Epc.ToHexHumanString() + ")");
                            }

                            return result;

                        default:
                            return false;
                    }

                case 0x10:
                    // Read data starts at the third buffer byte, so at least three bytes are
                    // needed for one data byte. For example, buffer {0x10, x, 0xAB, 0xCD} yields
                    // {0xAB, 0xCD}.
                    if (response.Buffer.Length < 3)
                    {
                        // If the status message can't be set for this EPC, the text goes to the
                        // log area instead.
                        if (!this._tagActions.SetStatusMessage(this._actionReadWriteTag.Epc, this._resources.GetText("IDS_RFID_ERROR_TOO_LITTLE_DATA_RECEIVED_EXECUTE")))
                        {
                            this._logView.AddLog(ELogType.ERROR, this._resources.GetText("IDS_RFID_ERROR_TOO_LITTLE_DATA_RECEIVED_EXECUTE"));
                        }

                        return false;
                    }

                    var res = this.EvaluateResponseReadMemory(this._actionReadWriteTag.Epc, (byte)response.ErrorNumber, response.Buffer.Skip(2).ToArray());
                    if (!res)
                    {
                        this._logView.AddLog(ELogType.ERROR, this._resources.GetText("IDS_RFID_ERROR_UPDATE_READ_RESPONSE_MEMORY") + " (" + this._actionReadWriteTag.Epc.ToHexHumanString() + ")");
                    }

                    return res;

                case 0x11:
                    if (!this.EvaluateResponseWriteMemory(this._actionReadWriteTag.Epc, (byte)response.ErrorNumber))
                    {
                        if (!this._tagActions.SetStatusMessage(this._actionReadWriteTag.Epc, this._resources.GetText("IDS_RFID_ERROR_UPDATE_WRITE_RESPONSE_MEMORY") ?? ""))
                        {
                            this._logView.AddLog(ELogType.ERROR, this._resources.GetText("IDS_RFID_ERROR_UPDATE_WRITE_RESPONSE_MEMORY") + " (" + this._actionReadWriteTag.Epc.ToHexHumanString() + ")");
                        }

                        return false;
                    }

                    // if UII changed .. update EPC id
                    if (this._actionReadWriteTag.Action == EAction.Write & this._actionReadWriteTag.Memory == EIcMemoryLocation.MEMORY_LOCATION_UII)
                    {
                        // Check response code of write memory access
                        if (this.CheckWriteAccessResponseCode(response.ErrorNumber))
                        {
                            // The new EPC id is the first 12 bytes of the written data. Shorter
                            // data is taken whole.
                            if (this._actionReadWriteTag.Data.Length >= 12)
                            {
                                this._tagActions.UpdateRfidEpcId(this._actionReadWriteTag.Epc, this._actionReadWriteTag.Data.Take(12).ToArray());
                            }
                            else
                            {
                                this._tagActions.UpdateRfidEpcId(this._actionReadWriteTag.Epc, this._actionReadWriteTag.Data);
                            }

                            return true;
                        }

                        res = this.EvaluateResponseWriteMemory(this._actionReadWriteTag.Epc, (byte)response.ErrorNumber);
                        log.Error("Error updating new given EPC id to existing tag object!");
                        return res;
                    }

                    // Writes to any other memory location, or answers to reads, keep the EPC id
                    // unchanged.
                    return true;

                default:
                    if (response.Buffer.Length >= 1)
                    {
                        this._logView.AddLog(ELogType.ERROR, this._resources.GetText("IDS_RFID_ERROR_NOT_TAG_FUNCTION_NOT_SUPPORTED") + ": " + response.Buffer[0].ToHexString(2));
                    }
                    else
                    {
                        this._logView.AddLog(ELogType.ERROR, this._resources.GetText("IDS_RFID_ERROR_NOT_TAG_FUNCTION_NOT_SUPPORTED"));
                    }

                    return false;
            }
        }

        /// <summary>
        /// Event processor handling a read memory event from the UI.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event with tag's specific option for reading memory.</param>
        private async void BasicControl_OnReadTAGMemory(object sender, TagActionRequestEventArgs e)
        {
            // The handler runs only while the button is marked connected. That mark is cleared
            // after the request, so each enable allows one operation.
            if (!this._basicButtons.GetButtonStatus(ERfidBasicButton.READ_TAG_MEMORY, ERfidBasicButtonProperty.BUTTON_CONNECTED))
            {
                return;
            }

            // When the tag's manufacturer and model are unknown, its identity data is read first.
            // The await keeps this request and the memory request below from overwriting each
            // other's _actionReadWriteTag.
            if (!e.IsKnownManufactorAndModel)
            {
                // Read tag's TID
                await this.ReadTagAsync(2, 0x10, 128, e.EPC);
            }

            // Read at least six blocks of tag's UII
            if (e.MemoryLocation == EIcMemoryLocation.MEMORY_LOCATION_UII & e.BlockSize < 6)
            {
                // A UII read asks for at least six blocks (12 bytes), which is the same length
                // taken as the EPC id after a UII write.
                await this.ReadTagPasswordAsync(6, e.TagType, e.StartBlock, this.GetBankFromEvent(e.MemoryLocation), e.EPC, e.PasswordUsage ? e.Password : null);
            }
            else
            {
                await this.ReadTagPasswordAsync(e.BlockSize, e.TagType, e.StartBlock, this.GetBankFromEvent(e.MemoryLocation), e.EPC, e.PasswordUsage ? e.Password : null);
            }

            // Disable read button
            this._basicButtons.SetButtonStatus(ERfidBasicButton.READ_TAG_MEMORY, ERfidBasicButtonProperty.BUTTON_CONNECTED, false);
        }

        /// <summary>
        /// Event processor handling a write memory event from the UI.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event with tag's specific option for writing memory.</param>
        private async void BasicControl_OnWriteTAGMemory(object sender, TagActionRequestEventArgs e)
        {
            // Because this handler is async void, an exception escaping the await is raised on the
            // caller's synchronization context instead of being returned.
            await this.WriteTagMemory(ERfidBasicButton.WRITE_TAG_MEMORY, e);
        }

        /// <summary>
        /// Event processor handling an increment write memory event from the UI.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event with tag's specific option for writing memory.</param>
        private async void BasicControl_OnWriteIncrementTAGMemory(object sender, TagActionRequestEventArgs e)
        {
            await this.WriteTagMemory(ERfidBasicButton.WRITE_INCREMENT_TAG_MEMORY, e);
        }

        /// <summary>
        /// Event processor handling a decrement write memory event from the UI.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event with tag's specific option for writing memory.</param>
        private async void BasicControl_OnWriteDecrementTAGMemory(object sender, TagActionRequestEventArgs e)
        {
            await this.WriteTagMemory(ERfidBasicButton.WRITE_DECREMENT_TAG_MEMORY, e);
        }

        /// <summary>
        /// Asynchronous method that is writing tag's memory with the provided data.
        /// </summary>
        /// <param name="button">GUI button which caused the write request.</param>
        /// <param name="e">Parameter to pass tag's specific information for the write request.</param>
        private async Task WriteTagMemory(ERfidBasicButton button, TagActionRequestEventArgs e)
        {
            // The same one-operation-per-enable rule applies to all three write buttons.
            if (!this._basicButtons.GetButtonStatus(button, ERfidBasicButtonProperty.BUTTON_CONNECTED))
            {
                return;
            }

            if (!e.PasswordUsage)
            {
                // Memory must be set before the request is sent, because the response handler
                // checks it to decide whether the written data replaces the EPC id.
                this._actionReadWriteTag.Memory = e.MemoryLocation;
                await this.WriteTagPassword(e.BlockSize, e.TagType, e.StartBlock, this.GetBankFromEvent(e.MemoryLocation), e.EPC, e.Data, null);
            }
            else
            {
                this._actionReadWriteTag.Memory = e.MemoryLocation;
                await this.WriteTagPassword(e.BlockSize, e.TagType, e.StartBlock, this.GetBankFromEvent(e.MemoryLocation), e.EPC, e.Data, e.Password);
            }

            // Disable write button
            this._basicButtons.SetButtonStatus(button, ERfidBasicButtonProperty.BUTTON_CONNECTED, false);
        }

        /// <summary>
        /// Free all objects which are bound to the API for RFID tag actions.
        /// </summary>
        /// <param name="isDisposing">True if called from dispose, otherwise called via destructor.</param>
        private void Dispose(Boolean isDisposing)
        {
            // Only the explicit Dispose path releases anything, and the flag makes repeated calls
            // do nothing. The resource server given to the constructor is disposed too, so it must
            // not be used elsewhere afterwards.
            if (!isDisposing || this._isDisposed)
            {
                return;
            }

            // This must remove exactly the handlers subscribed in the constructor, or the view
            // keeps this instance alive and keeps calling it.
            this._tagActions.OnReadTagMemory -= this.BasicControl_OnReadTAGMemory;
            this._tagActions.OnWriteTagMemory -= this.BasicControl_OnWriteTAGMemory;
            this._tagActions.OnWriteIncrementTagMemory -= this.BasicControl_OnWriteIncrementTAGMemory;
            this._tagActions.OnWriteDecrementTagMemory -= this.BasicControl_OnWriteDecrementTAGMemory;

            ((IDisposable)this._resources)?.Dispose();

            this._isDisposed = true;
        }

        /// <summary>
        /// Free all objects which are bound to the API for RFID tag actions.
        /// Calls a dispose method by hand (for figuring some missing stuff in the UI architecture).
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
