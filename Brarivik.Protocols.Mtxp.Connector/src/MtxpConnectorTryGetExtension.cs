/*
 * Null-returning variants of the response getters. Each one awaits the matching
 * MtxpConnectorGetResponseExtension call and returns only its Data, which is null on failure
 * because Failure sets Data to default. Exceptions do not reach the caller: the response helpers
 * write them to standard error, and GetModuleListOrNull does so directly.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Connector
{
    public static class MtxpConnectorTryGetExtension
    {
        public static async Task<uint?> GetGatewayIdOrNull(this IMtxpConnector mtxp)
        {
            return (await MtxpConnectorGetResponseExtension.GetValueResult(mtxp.GetGatewayIdAsync)).Data;
        }

        public static async Task<uint?> GetOrderNumberOrNull(this IMtxpConnector mtxp)
        {
            MtxpResponse<uint?> lResult = await mtxp.GetOrderNumberResponse();
            // GetOrderNumberResponse already returns null Data on failure, so this status check
            // gives the same result as reading Data directly.
            return lResult.Status == MtxpResponseStatus.Success ? lResult.Data : null;
        }

        public static async Task<string> GetProfinetNameOrNull(this IMtxpConnector mtxp)
        {
            return (await MtxpConnectorGetResponseExtension.GetStringResult(mtxp.GetProfinetNameAsync)).Data;
        }

        public static async Task<string> GetGatewayTypeOrNull(this IMtxpConnector mtxp)
        {
            return (await MtxpConnectorGetResponseExtension.GetStringResult(mtxp.GetGatewayIdStringAsync)).Data;
        }

        public static async Task<string> GetGatewayVersionStringOrNull(this IMtxpConnector mtxp)
        {
            return (await MtxpConnectorGetResponseExtension.GetStringResult(mtxp.GetGatewayVersionStringAsync)).Data;
        }

        public static async Task<IList<uint>> GetModuleListOrNull(this IMtxpConnector mtxp)
        {
            try
            {
                // The connector's list is returned as is, whereas GetModuleListResponse copies it
                // into a List<uint>.
                return await mtxp.GetModuleListAsync();
            }
            catch (Exception e)
            {
                await Console.Error.WriteLineAsync($"Unable to get module list. {e.Message}");
                return null;
            }
        }

        public static async Task<byte[]> DoServiceOrNull(this IMtxpConnector mtxp, MtxpServiceId serviceId, byte[] data)
        {
            return (await MtxpConnectorGetResponseExtension.GetServiceResponse(mtxp, serviceId, data)).Data;
        }

        public static async Task<string> GetStringOrNull(Func<Task<string>> mtxpTask)
        {
            return (await MtxpConnectorGetResponseExtension.GetStringResult(mtxpTask)).Data;
        }

        /// <summary>
        /// A null result means the call failed, while any value, including zero, means it
        /// succeeded.
        /// </summary>
        public static async Task<T?> GetValueOrNull<T>(Func<Task<T>> mtxpTask) where T : struct
        {
            return (await MtxpConnectorGetResponseExtension.GetValueResult(mtxpTask)).Data;
        }
    }
}
