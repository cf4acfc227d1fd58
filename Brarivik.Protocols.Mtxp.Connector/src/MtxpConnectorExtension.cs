/*
 * Extension helpers that read identifying data from an MTXP gateway through IMtxpConnector.
 * GetMtxpInformationAsync connects, runs a fixed series of queries, joins each response's message
 * into one text, builds an MtxpInfo from the returned data and disconnects at the end. The
 * order-number readers try two object ids in turn and fall back to zero. ConvertSubDeviceId
 * reshapes raw module list entries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Connector
{
    public static class MtxpConnectorExtension
    {
        /// <summary>
        /// Any exception from the task is written to standard error and becomes null, so a null
        /// result here means the task threw.
        /// </summary>
        public static async Task<T?> GetValueOrNull<T>(Func<Task<T>> mtxpTask) where T : struct
        {
            try
            {
                return await mtxpTask();
            }
            catch (Exception e)
            {
                await Console.Error.WriteLineAsync(e.Message);
                return null;
            }
        }

        public static async Task<MtxpResponse<MtxpInfo>> GetMtxpInformationAsync(this IMtxpConnector mtxp, bool includeDeviceType = false)
        {
            // Holds the Message of each response in call order; if a later step throws, the
            // messages gathered so far still go into the failure result.
            var g = new List<string>();
            try
            {
                mtxp.Connect();
                var gatewayIdResponse = await mtxp.GetGatewayIdResponse();
                g.Add(gatewayIdResponse.Message);
                var moduleListResponse = await mtxp.GetModuleListResponse();
                g.Add(moduleListResponse.Message);
                List<int> subdeviceList = null;
                if (moduleListResponse.Data != null)
                {
                    subdeviceList = moduleListResponse.Data.Select(ConvertSubDeviceId).ToList();
                }
                var gatewayVersionStringResponse = await mtxp.GetGatewayVersionStringResponse();
                g.Add(gatewayVersionStringResponse.Message);
                var orderNumberResponse = await mtxp.GetOrderNumberResponse();
                g.Add(orderNumberResponse.Message);
                var profinetNameResponse = await mtxp.GetProfinetNameResponse();
                g.Add(profinetNameResponse.Message);
                var macResponse = await mtxp.GetServiceResponse(MtxpServiceId.GetGwMacAddress, new byte[0]);
                g.Add(macResponse.Message);
                // When the device type is not requested, no query is made and a null message is
                // added; the joins below drop null and empty messages.
                var gatewayType = includeDeviceType ? await mtxp.GetGatewayTypeResponse() : null;
                g.Add(gatewayType?.Message);
                // Only the first two converted module ids are used; with fewer modules the missing
                // ones stay empty strings.
                var module1 = subdeviceList?.Any() ?? false ? subdeviceList.FirstOrDefault().ToString() : string.Empty;
                var module2 = subdeviceList?.Count > 1 ? subdeviceList.Skip(1).FirstOrDefault().ToString() : string.Empty;

                // The MAC bytes are reversed before hex formatting, so the bytes 0x56, 0x34, 0x12
                // become "123456".
                var result = new MtxpInfo
                {
                    OnlineId = gatewayIdResponse?.Data.ToString(),
                    ModuleId1 = module1,
                    ModuleId2 = module2,
                    Version = gatewayVersionStringResponse.Data,
                    OrderNumber = orderNumberResponse?.Data?.ToString(),
                    Mac = macResponse.Data != null
                        ? BitConverter.ToString(macResponse.Data.Reverse().ToArray()).Replace("-", "")
                        : "",
                    ProfinetName = profinetNameResponse.Data,
                };
                if (includeDeviceType)
                    result.DeviceType = gatewayType?.Data;
                return MtxpResponse<MtxpInfo>.Success(result, string.Join(Environment.NewLine, g.Where(x => !string.IsNullOrEmpty(x))));
            }
            catch (Exception e)
            {
                await Console.Error.WriteLineAsync(e.Message);
                return MtxpResponse<MtxpInfo>.Failure(string.Join(Environment.NewLine, g.Where(x => !string.IsNullOrEmpty(x))));
            }
            finally
            {
                // Runs on success and on failure alike, including when Connect itself throws.
                mtxp.Disconnect();
            }
        }
        /// <summary>
        /// Reads object 1769494 first, then 4325398. Any exception moves on to the next try,
        /// including a reply shorter than four bytes, and 0 means both failed.
        /// </summary>
        public static uint GetOrderNumber(this IMtxpConnector mtxp)
        {
            try
            {
                return BitConverter.ToUInt32(mtxp.GetObj(1769494, 0, 1), 0);
            }
            catch (Exception)
            {

            }
            try
            {
                return BitConverter.ToUInt32(mtxp.GetObj(4325398, 0, 1), 0);
            }
            catch (Exception)
            {

            }
            return 0;
        }

        public static async Task<uint> GetOrderNumberAsync(this IMtxpConnector mtxp)
        {
            try
            {
                return BitConverter.ToUInt32(await mtxp.GetObjAsync(1769494, 0, 1), 0);
            }
            catch (Exception)
            {

            }
            try
            {
                return BitConverter.ToUInt32(await mtxp.GetObjAsync(4325398, 0, 1), 0);
            }
            catch (Exception)
            {

            }
            return 0;
        }

        /// <summary>
        /// On a little-endian machine this drops the lowest byte and zero-fills the top: 0x11223344
        /// gives bytes 44 33 22 11, padded to 44 33 22 11 00, and bytes 33 22 11 00 read back as
        /// 0x00112233.
        /// </summary>
        private static int ConvertSubDeviceId(uint value)
        {
            var l = BitConverter.GetBytes(value).ToList();
            l.Insert(4, 0);
            return BitConverter.ToInt32(l.Skip(1).Take(4).ToArray(), 0);
        }
    }
}
