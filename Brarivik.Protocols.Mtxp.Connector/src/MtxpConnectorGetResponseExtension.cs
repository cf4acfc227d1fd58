/*
 * Wraps IMtxpConnector calls in MtxpResponse values, so callers get a status and a message instead
 * of an exception. Most public getters pass a connector method group to GetStringResult or
 * GetValueResult. Those helpers await the delegate and return Success with its value. On any
 * exception they write the message to standard error and return Failure with the same text.
 * GetModuleListResponse and GetServiceResponse repeat this pattern inline because their results
 * are a list and a byte array. GetOrderNumberResponse builds on GetGatewayIdResponse and derives
 * its value from the gateway id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Enums;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Connector
{
    public static class MtxpConnectorGetResponseExtension
    {
        public static async Task<MtxpResponse<uint?>> GetGatewayIdResponse(this IMtxpConnector mtxp)
        {
            return await GetValueResult(mtxp.GetGatewayIdAsync);
        }

        public static async Task<MtxpResponse<uint?>> GetOrderNumberResponse(this IMtxpConnector mtxp)
        {
            MtxpResponse<uint?> lResult = await GetGatewayIdResponse(mtxp);
            if (lResult.Status != MtxpResponseStatus.Success)
            {
                // The underlying exception text from the gateway id call is not passed on here; it
                // was already written to standard error by GetValueResult.
                return MtxpResponse<uint?>.Failure("Unable to get order number");
            }

            // The mask 0x03FFFFFF keeps only the low 26 bits of the gateway id, so 0xFC000123
            // yields 0x00000123. Data is non-null here because GetValueResult only reports Success
            // with a value.
            return MtxpResponse<uint?>.Success((lResult.Data & 0x03FFFFFF));
        }

        public static async Task<MtxpResponse<string>> GetProfinetNameResponse(this IMtxpConnector mtxp)
        {
            return await GetStringResult(mtxp.GetProfinetNameAsync);
        }

        public static async Task<MtxpResponse<string>> GetGatewayTypeResponse(this IMtxpConnector mtxp)
        {
            return await GetStringResult(mtxp.GetGatewayIdStringAsync);
        }

        public static async Task<MtxpResponse<string>> GetGatewayVersionStringResponse(this IMtxpConnector mtxp)
        {
            return await GetStringResult(mtxp.GetGatewayVersionStringAsync);
        }

        public static async Task<MtxpResponse<List<uint>>> GetModuleListResponse(this IMtxpConnector mtxp)
        {
            try
            {
                // ToList builds a new List<uint> from the IList returned by the connector,
                // matching the concrete response type.
                return MtxpResponse<List<uint>>.Success((await mtxp.GetModuleListAsync()).ToList());
            }
            catch (Exception e)
            {
                await Console.Error.WriteLineAsync($"Unable to get module list. {e.Message}");
                return MtxpResponse<List<uint>>.Failure($"Unable to get module list. {e.Message}");
            }
        }

        public static async Task<MtxpResponse<byte[]>> GetServiceResponse(this IMtxpConnector mtxp, MtxpServiceId serviceId, byte[] data)
        {
            try
            {
                return MtxpResponse<byte[]>.Success(await mtxp.DoServiceAsync(serviceId, data));
            }
            catch (Exception e)
            {
                await Console.Error.WriteLineAsync($"Unable to access MTXP service {serviceId}. {e.Message}");
                return MtxpResponse<byte[]>.Failure($"Unable to access MTXP service {serviceId}. {e.Message}");
            }
        }

        /// <summary>
        /// Every exception type is caught, and its message appears both on standard error and in
        /// the Failure message, so callers need not log it again.
        /// </summary>
        public static async Task<MtxpResponse<string>> GetStringResult(Func<Task<string>> mtxpTask)
        {
            try
            {
                return MtxpResponse<string>.Success(await mtxpTask());
            }
            catch (Exception e)
            {
                await Console.Error.WriteLineAsync($"Unable to access device using MTXP. {e.Message}");
                return MtxpResponse<string>.Failure($"Unable to access device using MTXP. {e.Message}");
            }
        }

        /// <summary>
        /// The struct constraint lets the result be T?, so Failure carries null rather than a zero
        /// that could be mistaken for a real value.
        /// </summary>
        public static async Task<MtxpResponse<T?>> GetValueResult<T>(Func<Task<T>> mtxpTask) where T : struct
        {
            try
            {
                return MtxpResponse<T?>.Success(await mtxpTask());
            }
            catch (Exception e)
            {
                await Console.Error.WriteLineAsync($"Unable to access device using MTXP. {e.Message}");
                return MtxpResponse<T?>.Failure($"Unable to access device using MTXP. {e.Message}");
            }
        }

    }
}
