/*
 * Turns each gateway operation into one MTXP request frame built by the frame converter, sends it
 * through the wrapped adapter, and returns the data of the reply frame. Nearly every operation
 * comes as a blocking method and an async twin that follow the same steps, and both paths share
 * the one adapter and converter. Object reads and writes put an eight-byte header in front of the
 * frame's parameter: the object uid, the instance and a count or length. Entering privileged mode
 * takes two round trips, because the gateway's current time is read first and then mixed into the
 * login payload.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;
using Brarivik.Protocols.Mtxp.Connector.Extensions;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.FrameConverter;
using Version = System.Version;

namespace Brarivik.Protocols.Mtxp.Connector
{
    /// <summary>
    /// base class for communication with brarivik mtxp slaves
    /// </summary>
    public class GenericMtxpConnector<TAdapterclass> : MtxpConnector where TAdapterclass: Adapter.ComAdapterBase
    {
        /// <summary>
        /// Transport that all frames and raw blocks pass through; it is set once in the constructor
        /// and every call goes through this one instance.
        /// </summary>
        private readonly TAdapterclass _adapter;
        /// <summary>
        /// Builds outgoing frames from a numeric service id and a parameter array; the reply frame
        /// comes back from the adapter, not from this converter.
        /// </summary>
        private readonly MtxpFrameConverter _mtxpFrameConverter = new MtxpFrameConverter();

        /// <summary>
        /// constructor for usage with an adapter
        /// </summary>
        public GenericMtxpConnector(TAdapterclass aAdapter)
        {
            _adapter = aAdapter;
        }

        public override void Connect()
        {
            _adapter.Connect();
        }

        public override void Disconnect()
        {
            _adapter.Disconnect();
        }

        /// <summary>
        /// All four values go to the adapter unchanged, so the meaning of the -1 defaults is set by
        /// the adapter.
        /// </summary>
        public override void ChangeTimings(MtxpTimings timingSetting = MtxpTimings.Default, int readTimeout = -1, int writeTimeout = -1, int connectTimeout = -1)
        {
            _adapter.ChangeTimings(timingSetting, readTimeout, writeTimeout, connectTimeout);
        }

        public override void SwitchAsyncMode(bool inAsyncMode = false)
        {
            _adapter.SwitchAsyncMode(inAsyncMode);
        }

        public override IList<uint> GetModuleList()
        {
            var byteResult = CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetModuleIdList);
            // The reply is cut into four-byte chunks and each chunk is read as a big-endian id;
            // for example bytes 00 00 01 02 give the id 258.
            return byteResult.PacketizeAndSelect(4, b => b.ConvertBigEndianToUInt32());
        }

        public override async Task<IList<uint>> GetModuleListAsync()
        {
            var byteResult = await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetModuleIdList);
            return byteResult.PacketizeAndSelect(4, b => b.ConvertBigEndianToUInt32());
        }

        public override string GetGatewayVersionString()
        {
            return CallMtxpServiceAndReceiveStringAndTrim(MtxpServiceId.GetGatewayVersionString);
        }

        public override async Task<string> GetGatewayVersionStringAsync()
        {
            return await CallMtxpServiceAndReceiveStringAndTrimAsync(MtxpServiceId.GetGatewayVersionString);
        }

        public override string GetGatewayIdString()
        {
            return CallMtxpServiceAndReceiveStringAndTrim(MtxpServiceId.GetGatewayIdString);
        }

        public override async Task<string> GetGatewayIdStringAsync()
        {
            return await CallMtxpServiceAndReceiveStringAndTrimAsync(MtxpServiceId.GetGatewayIdString);
        }

        public override byte[] GetProcessInData()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetModuleInputList);
        }

        public override async Task<byte[]> GetProcessInDataAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetModuleInputList);
        }

        public override byte[] GetProcessOutData()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetModuleOutputList);
        }

        public override async Task<byte[]> GetProcessOutDataAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetModuleOutputList);
        }

        public override void SetProcessOutData(byte[] aParam)
        {
            CallMtxpServiceAndSendByteArray(MtxpServiceId.SetModuleOutputList, aParam);
        }

        public override async Task SetProcessOutDataAsync(byte[] aParam)
        {
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.SetModuleOutputList, aParam);
        }

        public override byte[] GetParameterData()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetCompleteParamList);
        }

        public override async Task<byte[]> GetParameterDataAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetCompleteParamList);
        }

        public override void SetParameterData(byte[] aParam)
        {
            CallMtxpServiceAndSendByteArray(MtxpServiceId.SetCompleteParamList, aParam);
        }

        public override async Task SetParameterDataAsync(byte[] aParam)
        {
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.SetCompleteParamList, aParam);
        }

        public override byte[] GetDiagData()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetCompleteDiagList);
        }

        public override async Task<byte[]> GetDiagDataAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetCompleteDiagList);
        }

        public override byte[] GetGatewayVersion()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetGatewayVersion);
        }

        public override async Task<byte[]> GetGatewayVersionAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetGatewayVersion);
        }

        public override string GetGatewayBootFunctionIdString()
        {
            return CallMtxpServiceAndReceiveStringAndTrim(MtxpServiceId.GetGatewayBootFunctionIdString);
        }

        public override async Task<string> GetGatewayBootFunctionIdStringAsync()
        {
            return await CallMtxpServiceAndReceiveStringAndTrimAsync(MtxpServiceId.GetGatewayBootFunctionIdString);
        }

        public override byte[] GetGatewayBootVersion()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetGatewayBootVersion);
        }

        public override async Task<byte[]> GetGatewayBootVersionAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetGatewayBootVersion);
        }

        public override byte[] GetStationAddress()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetGatewayAddress);
        }

        public override async Task<byte[]> GetStationAddressAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetGatewayAddress);
        }

        public override void SetStationAddress(byte[] aAddress)
        {
            CallMtxpServiceAndSendByteArray(MtxpServiceId.SetGatewayAddress, aAddress);
        }

        public override async Task SetStationAddressAsync(byte[] aAddress)
        {
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.SetGatewayAddress, aAddress);
        }

        public override uint GetGatewayId()
        {
            // The reply bytes are read as one big-endian unsigned 32-bit value.
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetGatewayId).ConvertBigEndianToUInt32();
        }

        public override async Task<uint> GetGatewayIdAsync()
        {
            return (await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetGatewayId)).ConvertBigEndianToUInt32();
        }

        public override IEnumerable<MtxpGatewayError> GetGatewayErrorList()
        {
            var byteResult = CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetGatewayErrorList);
            return MtxpGatewayError.ConvertFromByteArray(byteResult);
        }

        public override async Task<IEnumerable<MtxpGatewayError>> GetGatewayErrorListAsync()
        {
            var byteResult = await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetGatewayErrorList);
            return MtxpGatewayError.ConvertFromByteArray(byteResult);
        }

        public override byte GetGatewayOperationMode()
        {
            // FirstOrDefault yields 0 when the gateway replies with no data, so an empty reply
            // cannot be told apart from mode 0.
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetGatewayOperatingMode).FirstOrDefault();
        }

        public override async Task<byte> GetGatewayOperationModeAsync()
        {
            return (await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetGatewayOperatingMode)).FirstOrDefault();
        }

        public override void SetGatewayOperationMode(byte aMode)
        {
            // The mode travels as a one-byte parameter.
            CallMtxpServiceAndSendByteArray(MtxpServiceId.SetGatewayOperatingMode, new [] { aMode });
        }

        public override async Task SetGatewayOperationModeAsync(byte aMode)
        {
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.SetGatewayOperatingMode, new[] { aMode });
        }

        public override void ExecHardwareReset()
        {
            // The reset request has an empty parameter; the reply data is discarded.
            CallMtxpServiceAndSendByteArray(MtxpServiceId.ExecHardwareReset, new byte[0]);
        }

        public override async Task ExecHardwareResetAsync()
        {
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.ExecHardwareReset, new byte[0]);
        }

        public override uint GetGatewayTime()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetGatewayCurrentSystemTime).ConvertBigEndianToUInt32();
        }

        public override async Task<uint> GetGatewayTimeAsync()
        {
            return (await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetGatewayCurrentSystemTime)).ConvertBigEndianToUInt32();
        }

        public override byte[] GetModuleSWRev()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetModuleSwRev);
        }

        public override async Task<byte[]> GetModuleSWRevAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetModuleSwRev);
        }

        public override byte[] GetModuleTyp()
        {
            return CallMtxpServiceAndReceiveByteArray(MtxpServiceId.GetModuleTyp);
        }

        public override async Task<byte[]> GetModuleTypAsync()
        {
            return await CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId.GetModuleTyp);
        }

        public override Version GetArgeeKernelVersion()
        {
            var retVal = GetObj(0x490000, 1, 1);
            if (retVal == null || retVal.Length < 4)
                throw new BrarivikException("could not retrieve argee kernel version");

            return new Version(retVal[3], retVal[2], retVal[1], retVal[0]);
        }

        public override string GetProfinetName()
        {
            // The whole reply is decoded as ASCII; unlike GetArgeeTitle, no NUL bytes are trimmed
            // here.
            var retVal = GetObj(0x2D0001, 0, 1);
            return Encoding.ASCII.GetString(retVal);
        }

        public override void SetProfinetName(string aProfinetName)
        {
            // A NUL terminator is added, so the length in the object header is the name length
            // plus one; a five-character name sends six data bytes.
            SetObj(0x2D0001, 0, Encoding.ASCII.GetBytes(aProfinetName + '\0'));
        }

        public override async Task<string> GetProfinetNameAsync()
        {
            var data = await GetObjAsync(0x2D0001, 0, 1); 
            return Encoding.ASCII.GetString(data);
        }

        public override async Task SetProfinetNameAsync(string aProfinetName)
        {
            await SetObjAsync(0x2D0001, 0, Encoding.ASCII.GetBytes(aProfinetName + '\0'));
        }

        public override bool GetDhcpClientIsActive()
        {
            // Any reply that is not exactly four bytes counts as inactive. Otherwise the bytes are
            // read as an Int32 in host byte order, and only the value 2 means the client is
            // active.
            var retVal = GetObj(0x060002, 0, 1);
            if (retVal == null || retVal.Length != 4)
                return false;

            return (BitConverter.ToInt32(retVal, 0) == 2);
        }

        public override void SetArgeeLockbit(bool aLockBit)
        {
            // Read-modify-write: the whole object is fetched, only bit 0 of byte 15 is changed,
            // and the full buffer is written back, so all other bytes keep the values just read. A
            // reply shorter than 16 bytes stops the call before anything is written.
            var retVal = GetObj(0x1C0010, 0, 1);
            if (retVal == null || retVal.Length < 16)
                throw new Exception("Error while setting argee lockbit");

            if (aLockBit)
                retVal[15] = (byte)(retVal[15] | 0x01);
            else
                retVal[15] = (byte)(retVal[15] & 0xFE);

            SetObj(0x1C0010, 0, retVal);
        }

        public override bool GetArgeeLockbit()
        {
            var retVal = GetObj(0x1C0010, 0, 1);
            if (retVal == null || retVal.Length < 16)
                throw new Exception("Error while getting argee lockbit");

            // True when bit 0 of byte 15 is set; the other bits of that byte are ignored.
            return (retVal[15] & 0x01)>0;
        }

        public override string GetArgeeTitle()
        {
            // An empty or null reply gives an empty string; otherwise trailing NUL padding is
            // stripped, while leading NULs would remain.
            var retVal = GetObj(0x490011, 0, 1);
            if (retVal == null || !retVal.Any())
                return string.Empty;

            return Encoding.ASCII.GetString(retVal).TrimEnd((char) 0);
        }

        public override void EnterPrivilegedMode(string aClientDescription)
        {
            // The time read here is fed into the scrambled payload, so this round trip must finish
            // before the login request is built.
            var currentTime = GetGatewayTime();

            var scrambledData = ScramblePrivilegedClientAndTime(aClientDescription, currentTime);
            CallMtxpServiceAndSendByteArray(MtxpServiceId.EnterPrivilegedMode, scrambledData.ToArray());
        }

        public override async Task EnterPrivilegedModeAsync(string aClientDescription)
        {
            var currentTime = await GetGatewayTimeAsync();

            var scrambledData = ScramblePrivilegedClientAndTime(aClientDescription, currentTime);
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.EnterPrivilegedMode, scrambledData);
        }

        public override string GetPrivilegedName()
        {
            return CallMtxpServiceAndReceiveStringAndTrim(MtxpServiceId.GetPrivilegedName);
        }

        public override async Task<string> GetPrivilegedNameAsync()
        {
            return await CallMtxpServiceAndReceiveStringAndTrimAsync(MtxpServiceId.GetPrivilegedName);
        }

        /// <summary>
        /// Generic escape hatch: any service id with a caller-supplied parameter, returning the
        /// reply data unchanged.
        /// </summary>
        public override byte[] DoService(MtxpServiceId aService, byte[] aParameter)
        {
            return CallMtxpServiceAndSendByteArray(aService, aParameter);
        }

        public override async Task<byte[]> DoServiceAsync(MtxpServiceId aService, byte[] aParameter)
        {
            return await CallMtxpServiceAndSendByteArrayAsync(aService, aParameter);
        }

        /// <summary>
        /// Builds the start parameter from the image length as four bytes in host byte order. An
        /// address of -1 leaves the parameter at those four bytes; any other address appends four
        /// more bytes, and only then is the optional prefix added. A prefix passed together with -1
        /// is silently dropped.
        /// </summary>
        public override async Task DownloadImageStartAsync(int aAdress, uint aLength, byte[] aPrefix = null)
        {
            List<byte> param = new List<byte>();
            
            param.AddRange(BitConverter.GetBytes(aLength));
            
            if (aAdress != -1)
            {
                param.AddRange(BitConverter.GetBytes(aAdress));

                //prefix only with an address given
                if (aPrefix != null)
                    param.AddRange(aPrefix);
            }

            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.DownloadImageStart, param.ToArray());
        }

        public override async Task DownloadImageBlockAsync(byte[] aBlock)
        {
            // Each block is sent as the whole parameter of one DownloadImage request.
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.DownloadImage, aBlock);
        }

        public override async Task DownloadImageEndAsync()
        {
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.DownloadImageEnd, new byte[0]);
        }

        /// <summary>
        /// The header's count field carries the number of items requested, not a byte count.
        /// </summary>
        public override byte[] GetObj(uint uid, ushort instance, ushort count)
        {
            var retVal= GetGomBuffer(uid, instance, count);
            return CallMtxpServiceAndSendByteArray(MtxpServiceId.SrvObjGet, retVal.ToArray());
        }

        public override async Task<byte[]> GetObjAsync(uint uid, ushort instance, ushort count)
        {
            var retVal = GetGomBuffer(uid, instance, count);
            return await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.SrvObjGet, retVal.ToArray());
        }

        public override void SetObj(uint uid, ushort instance, byte[] data)
        {
            // Here the header's third field carries the data length in bytes rather than an item
            // count, and the data follows the header directly; for example, four data bytes give a
            // twelve-byte parameter.
            var retVal = GetGomBuffer(uid, instance, (ushort)data.Length);
            retVal.AddRange(data);

            CallMtxpServiceAndSendByteArray(MtxpServiceId.SrvObjSet, retVal.ToArray());
        }

        public override async Task SetObjAsync(uint uid, ushort instance, byte[] data)
        {
            var retVal = GetGomBuffer(uid, instance, (ushort)data.Length);
            retVal.AddRange(data);

            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.SrvObjSet, retVal.ToArray());
        }

        /// <summary>
        /// Raw block methods skip frame building and go straight to the adapter, so the caller
        /// supplies and parses any framing.
        /// </summary>
        public override void WriteRawBlock(byte[] aBuffer)
        {
            _adapter.SendBytes(aBuffer);
        }

        public override async Task WriteRawBlockAsync(byte[] aBuffer)
        {
            await _adapter.SendBytesAsync(aBuffer);
        }

        public override byte[] ReadRawBlock(int count)
        {
            return _adapter.ReceiveBytes(count);
        }

        public override async Task<byte[]> ReadRawBlockAsync(int count)
        {
            return await _adapter.ReceiveBytesAsync(count);
        }

        public override void SetBaudrateIndex(MtxpSupportedBaudrateIndex aBaudrateIndex)
        {
            CallMtxpServiceAndSendByteArray(MtxpServiceId.SetGatewayServiceBaudrate, new [] { (byte)aBaudrateIndex });
        }

        public override async Task SetBaudrateIndexAsync(MtxpSupportedBaudrateIndex aBaudrateIndex)
        {
            await CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId.SetGatewayServiceBaudrate, new [] { (byte)aBaudrateIndex });
        }

        /// <summary>
        /// The frame and the check flag go to the adapter unchanged; what the flag checks is
        /// decided there.
        /// </summary>
        public override MtxpFrame SendAndReceiveMtxpFrame(MtxpFrame aInputMtxpFrame, bool aCheckFlag=true)
        {
            return _adapter.SendAndReceiveMtxpFrame(aInputMtxpFrame, aCheckFlag);
        }

        public override async Task<MtxpFrame> SendAndReceiveMtxpFrameAsync(MtxpFrame aInputMtxpFrame, bool aCheckFlag = true)
        {
            return await _adapter.SendAndReceiveMtxpFrameAsync(aInputMtxpFrame, aCheckFlag);
        }

        /// <summary>
        /// Layout: uid as four bytes, instance as two, lengthOrCount as two, each in host byte
        /// order. On a little-endian machine uid 0x2D0001, instance 0 and count 1 give 01 00 2D 00
        /// 00 00 01 00. A List is returned so SetObj can append its data.
        /// </summary>
        private List<byte> GetGomBuffer(uint uid, ushort instance, ushort lengthOrCount)
        {
            var result = new List<byte>();
            result.AddRange(BitConverter.GetBytes(uid));
            result.AddRange(BitConverter.GetBytes(instance));
            result.AddRange(BitConverter.GetBytes(lengthOrCount));
            return result;
        }

        private byte[] CallMtxpServiceAndReceiveByteArray(MtxpServiceId aServiceId)
        {
            // Services that only read are sent with an empty parameter array.
            var mtxpFrame = _mtxpFrameConverter.CreateMtxpFrame((ushort)aServiceId, new byte[0]);
            var inMtxpFrame = _adapter.SendAndReceiveMtxpFrame(mtxpFrame);

            // Only the reply's data is returned; any status in the reply frame is left to the
            // adapter.
            return inMtxpFrame.Data;
        }

        private async Task<byte[]> CallMtxpServiceAndReceiveByteArrayAsync(MtxpServiceId aServiceId)
        {
            var mtxpFrame = _mtxpFrameConverter.CreateMtxpFrame((ushort)aServiceId, new byte[0]);
            var inMtxpFrame = await _adapter.SendAndReceiveMtxpFrameAsync(mtxpFrame);

            return inMtxpFrame.Data;
        }

        private string CallMtxpServiceAndReceiveString(MtxpServiceId aServiceId)
        {
            var retVal = CallMtxpServiceAndReceiveByteArray(aServiceId);
            // Decodes the reply as ASCII without removing NUL bytes.
            return Encoding.ASCII.GetString(retVal);

        }

        private async Task<string> CallMtxpServiceAndReceiveStringAsync(MtxpServiceId aServiceId)
        {
            var retVal = await CallMtxpServiceAndReceiveByteArrayAsync(aServiceId);
            return Encoding.ASCII.GetString(retVal);
        }

        private string CallMtxpServiceAndReceiveStringAndTrim(MtxpServiceId aServiceId)
        {
            var retVal = CallMtxpServiceAndReceiveByteArray(aServiceId);
            // Trim((char)0) removes NULs at both ends, so "\0AB\0\0" becomes "AB"; NULs inside the
            // text stay.
            return Encoding.ASCII.GetString(retVal).Trim((char)0);
        }

        private async Task<string> CallMtxpServiceAndReceiveStringAndTrimAsync(MtxpServiceId aServiceId)
        {
            var retVal = await CallMtxpServiceAndReceiveByteArrayAsync(aServiceId);
            return Encoding.ASCII.GetString(retVal).Trim((char)0);
        }

        private byte[] CallMtxpServiceAndSendByteArray(MtxpServiceId aServiceId, byte[] aParam)
        {
            // The enum overload only casts to the 16-bit service id used by the frame converter.
            return CallMtxpServiceAndSendByteArray((ushort)aServiceId, aParam);
        }

        private byte[] CallMtxpServiceAndSendByteArray(ushort aServiceId, byte[] aParam)
        {
            var mtxpFrame = _mtxpFrameConverter.CreateMtxpFrame(aServiceId, aParam);
            var inMtxpFrame = _adapter.SendAndReceiveMtxpFrame(mtxpFrame);

            return inMtxpFrame.Data;
        }

        private async Task<byte[]> CallMtxpServiceAndSendByteArrayAsync(MtxpServiceId aServiceId, byte[] aParam)
        {
            return await CallMtxpServiceAndSendByteArrayAsync((ushort)aServiceId, aParam);
        }

        private async Task<byte[]> CallMtxpServiceAndSendByteArrayAsync(ushort aServiceId, byte[] aParam)
        {
            var mtxpFrame = _mtxpFrameConverter.CreateMtxpFrame(aServiceId, aParam);
            var inMtxpFrame = await _adapter.SendAndReceiveMtxpFrameAsync(mtxpFrame);

            return inMtxpFrame.Data;
        }

        private byte[] ScramblePrivilegedClientAndTime(string aClientDescription, uint aTime)
        {
            // Encoding.ASCII turns characters outside the ASCII range into '?'.
            var clientDescriptionBuffer = Encoding.ASCII.GetBytes(aClientDescription);
            var result = new List<byte>();

            var i = 0;
            uint timeParam = 0;
            uint time = aTime;

            var mappingTab =
            new byte[]{8, 16, 31, 5, 25, 11, 20, 3, 26, 10, 24, 6, 18, 12, 22, 1, 29, 13, 23, 7, 21, 15, 30, 2, 17, 14, 27, 4, 19, 9, 28, 0};

            // Permutes the time's bits: bit i of timeParam is set when bit mappingTab[i] of the
            // time is set. The mask is built as a ulong so that shifts up to 31 stay positive, and
            // at i = 31 the int shift gives the sign bit, which the uint cast keeps as bit 31.
            for (i = 0; i < mappingTab.Length; i++)
                if ((time & ((ulong)1 << mappingTab[i])) > 0)
                    timeParam |= (uint)(1 << i);

            // Each bit is XORed with the bit above it; for example, a value of 6 (binary 110)
            // becomes 6 ^ 3 = 5 (binary 101).
            timeParam = timeParam ^ (timeParam >> 1);

            // Copies the description only up to its first NUL byte, so any text after an embedded
            // NUL is not sent.
            for (i = 0, i= 0; i < clientDescriptionBuffer.Length; i++)
            {
                if (clientDescriptionBuffer[i] == 0)
                    break;

                result.Add(clientDescriptionBuffer[i]);
            }

            // Payload layout: description bytes, one NUL terminator, then the scrambled time as
            // four bytes in host byte order.
            result.Add(0);
            result.AddRange(BitConverter.GetBytes(timeParam));

            return result.ToArray();
        }
    }
}
