/*
 * Adds convenience queries to any IMtxpConnector. One call connects and collects the gateway id,
 * the first two module ids, the version string and an order number, plus the Profinet name in the
 * async form. It then disconnects and returns the values as strings in an info object, or null on
 * any failure. The order number is read as an object, with a fallback to a second object id.
 */
using System;
using System.Linq;

using JetBrains.Annotations;
using Brarivik.Protocols.Mtxp.Connector.Interface;
using Brarivik.Protocols.Mtxp.Connector.Extensions;
using System.Text;
using System.Threading.Tasks;

namespace Brarivik.Protocols.Mtxp.Connector
{
    public static class MtxpConnectorExtension
    {
        [PublicAPI]
        public static MtxpInfo GetMtxpInformation([NotNull] this IMtxpConnector mtxp)
        {
            try
            {
                mtxp.Connect();
                var lOnlineId = mtxp.GetGatewayId();
                var lIds = mtxp.GetModuleList().Select(ConvertSubDeviceId).ToList();
                var lVersion = mtxp.GetGatewayVersionString();
                var lOrderNumber = mtxp.GetOrderNumber();
                mtxp.Disconnect();

                // With fewer than two modules the missing ids become "0", since FirstOrDefault on
                // an int list yields 0.
                return new MtxpInfo
                {
                    OnlineId = lOnlineId.ToString(),
                    ModuleId1 = lIds.FirstOrDefault().ToString(),
                    ModuleId2 = lIds.Skip(1).FirstOrDefault().ToString(),
                    Version = lVersion,
                    OrderNumber = lOrderNumber.ToString()
                };
            }
            catch (Exception)
            {
                // Any failure, including one in Connect itself, still disconnects before null is
                // returned; the exception is discarded.
                mtxp.Disconnect();
                return null;
            }
        }

        [PublicAPI]
        [CanBeNull]
        public static async Task<MtxpInfoExtended> GetMtxpInformationAsync([NotNull] this IMtxpConnector mtxp)
        {
            try
            {
                // Connect stays synchronous even here; only the queries are awaited.
                mtxp.Connect();

                var lOnlineId = await mtxp.GetGatewayIdAsync();
                var lIds = (await mtxp.GetModuleListAsync()).Select(ConvertSubDeviceId).ToList();
                var lVersion = await mtxp.GetGatewayVersionStringAsync();
                var lOrderNumber = await mtxp.GetOrderNumberAsync();
                var lProfinetName = await mtxp.GetProfinetNameAsync();


                return new MtxpInfoExtended
                {
                    OnlineId = lOnlineId.ToString(),
                    ModuleId1 = lIds.FirstOrDefault().ToString(),
                    ModuleId2 = lIds.Skip(1).FirstOrDefault().ToString(),
                    Version = lVersion,
                    OrderNumber = lOrderNumber.ToString(),
                    ProfinetName = lProfinetName,
                };
            }
            catch (Exception mE)
            {
                // Unlike the sync form, this writes the message to standard error; Disconnect runs
                // in finally for both outcomes.
                Console.Error.WriteLine(mE.Message);
                return null;
            }
            finally
            {
                mtxp.Disconnect();
            }
        }

        /// <summary>
        /// Tries object 0x1B0016 and then object 0x420016, each with instance 0 and count 1, and
        /// returns 0 when both fail. BitConverter reads the first four returned bytes in the
        /// machine's byte order. It throws when fewer than four bytes come back, which falls
        /// through to the next attempt.
        /// </summary>
        [PublicAPI]
        public static uint GetOrderNumber([NotNull] this IMtxpConnector mtxp)
        {
            try
            {
                return BitConverter.ToUInt32(mtxp.GetObj(0x1B0016, 0, 1), 0);
            }
            catch (Exception)
            {
                //well do nothing at this point (for backward compatibility)
            }

            try
            {
                return BitConverter.ToUInt32(mtxp.GetObj(0x420016, 0, 1), 0);
            }
            catch (Exception)
            {
                //well do nothing at this point (for backward compatibility)
            }

            return 0;
        }

        /// <summary>
        /// Same two-step fallback as GetOrderNumber, with awaited reads.
        /// </summary>
        [PublicAPI]
        public static async Task<uint> GetOrderNumberAsync([NotNull] this IMtxpConnector mtxp)
        {
            try
            {
                return BitConverter.ToUInt32(await mtxp.GetObjAsync(0x1B0016, 0, 1), 0);
            }
            catch (Exception)
            {
                //well do nothing at this point (for backward compatibility)
            }

            try
            {
                return BitConverter.ToUInt32(await mtxp.GetObjAsync(0x420016, 0, 1), 0);
            }
            catch (Exception)
            {
                //well do nothing at this point (for backward compatibility)
            }

            return 0;
        }

        /// <summary>
        /// Drops the lowest byte of the id: on a little-endian machine the bytes shift down one
        /// place and a zero fills the top. Example: 0x12345678 gives bytes 78 56 34 12; a 0 is
        /// appended and bytes 56 34 12 00 are kept, giving 0x00123456.
        /// </summary>
        private static int ConvertSubDeviceId(uint value)
        {
            var lTasterOrder = BitConverter.GetBytes(value).ToList();
            lTasterOrder.Insert(4, 0);
            return BitConverter.ToInt32(lTasterOrder.Skip(1).Take(4).ToArray(), 0);
        }
    }


    public class MtxpInfo
    {
        [CanBeNull]
        public string OnlineId { get; set; }
        [CanBeNull]
        public string ModuleId1 { get; set; }
        [CanBeNull]
        public string ModuleId2 { get; set; }
        [CanBeNull]
        public string OrderNumber { get; set; }
        [CanBeNull]
        public string Version { get; set; }

        /// <summary>
        /// base.ToString() yields the type name, so an instance prints like "5 - 1/0:
        /// Brarivik.Protocols.Mtxp.Connector.MtxpInfo" rather than showing its version or order
        /// number.
        /// </summary>
        public override string ToString()
        {
            return $"{this.OnlineId} - {this.ModuleId1}/{this.ModuleId2}: {base.ToString()}";
        }
    }

    public class MtxpInfoExtended: MtxpInfo
    {
        [CanBeNull]
        public string ProfinetName { get; set; }
    }
}
