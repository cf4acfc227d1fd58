using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading.Tasks;
using Brarivik.Protocols.Mtxp.Connector.Interface;

namespace Brarivik.Protocols.Mtxp.Connector
{
    public static class MtxpConnectorGomExtension
    {
        /// <summary>
        /// The object id is both written (the password) and read back (the result byte), so the
        /// order of the calls below matters.
        /// </summary>
        const int WEB_SERVER_CHECK_PASSWORD = 0x36000D; //3538956 + 1
        const int WEB_SERVER_ARGEE_USER_LEVEL = 0x490009;
        const int MBS_GOM_UID_MBS_ACTIVE_PROTOCOL = 0x271141; // 2560321

        /// <summary>
        /// Verify user password wether gateway unlock allowed
        /// </summary>
        /// <param name="password">password to verify</param>
        /// <returns>returns -1==GOM_RSPERR_AUTHORIZATION_DENIED, 0==GOM_RSPERR_UNLOCK_MODE_INCORRECT, 1==gatway unlocked</returns>
        public static async Task<int> CheckLoginAsync(this IMtxpConnector mtxp, string password)
        {
            // Connect sits outside the try. A failing Connect therefore reaches the caller instead
            // of becoming 3, and Disconnect is not called.
            mtxp.Connect();
            byte[] lBytePassword = System.Text.Encoding.ASCII.GetBytes(password);

            try
            {
                // init check because login not necessary at all - check, fails, if gateway is locked - returns success, if already unlocked
                byte[] lInitstate = await mtxp.GetObjAsync(WEB_SERVER_CHECK_PASSWORD, 0, 1);
                // A non-zero first byte means no login is needed and the method returns 2 before
                // any password is sent. An empty reply counts as 0.
                if (lInitstate.FirstOrDefault() != 0) return 2;

                // login to gateway
                await mtxp.SetObjAsync(WEB_SERVER_CHECK_PASSWORD, 0, lBytePassword);

                // The result must be read before the logout below. The logout writes an empty
                // value to the same object and would replace it.
                byte[] lResult = await mtxp.GetObjAsync(WEB_SERVER_CHECK_PASSWORD, 0, 1);

                // logout immediatly
                await mtxp.SetObjAsync(WEB_SERVER_CHECK_PASSWORD, 0, new byte[0]);
                await mtxp.GetObjAsync(WEB_SERVER_CHECK_PASSWORD, 0, 1);

                // The value is a byte, so it is always 0–255. 2 and 3 come only from the early
                // return and the catch.
                return lResult.FirstOrDefault();
            }
            catch (Exception)
            {
                // Any protocol or transport error is reported as 3, not thrown.
                return 3;
            }
            finally
            {
                mtxp.Disconnect();
            }
        }


        /// <summary>
        /// Verify user password wether gateway unlock allowed
        /// </summary>
        /// <param name="password">password to verify</param>
        /// <returns>0==unlock mode incorrect, 2==read only, 3==read write</returns>
        public static async Task<int> GetAgreeUserLevelAsync(this IMtxpConnector mtxp, string password)
        {
            mtxp.Connect();
            byte[] lBytePassword = System.Text.Encoding.ASCII.GetBytes(password);

            try
            {
                // login to gateway
                await mtxp.SetObjAsync(WEB_SERVER_ARGEE_USER_LEVEL, 0, lBytePassword);

                byte[] lResult = await mtxp.GetObjAsync(WEB_SERVER_ARGEE_USER_LEVEL, 0, 1);
                return lResult.FirstOrDefault();
            }
            catch (Exception)
            {
                // Any failure collapses to 0, the same value as an incorrect unlock mode.
                return 0;
            }
            finally
            {
                mtxp.Disconnect();
            }
        }

        /// <summary>
        /// list active protocols for given device
        /// </summary>
        /// <param name="mtxp"></param>
        /// <param name="mac">device mac address</param>
        /// <returns></returns>
        public static async Task<MtxpResponse<List<FieldBusProtocol>>> GetActiveProtocols(this IMtxpConnector mtxp, PhysicalAddress mac)
        {
            var lActiveProtocols = new List<FieldBusProtocol>();
            mtxp.Connect();
            try
            {
                // Only the first two bytes are used, which gives a 16-bit mask. A shorter reply
                // makes the bit 15 lookup throw, and that ends in the Failure branch.
                byte[] lActiveProtocolsBytes = (await mtxp.GetObjAsync(MBS_GOM_UID_MBS_ACTIVE_PROTOCOL, 0, 2)).Take(2).ToArray();
                // BitArray numbers bits from the lowest bit of byte 0. Bits 8–15 therefore come
                // from the second byte, and bit 15 is its top bit.
                var lActiveBits = new BitArray(lActiveProtocolsBytes);

                //scan active protocols  bit 0 ==EIP, bit 2==Profinet
                if (lActiveBits[0])
                    lActiveProtocols.Add(FieldBusProtocol.EthernetIp);
                if (lActiveBits[1])
                    lActiveProtocols.Add(FieldBusProtocol.ModbusTcp);
                if (lActiveBits[2])
                    lActiveProtocols.Add(FieldBusProtocol.Profinet);
                //also get webserver, which is always active and can be checked with Bit 15
                if (lActiveBits[15])
                    lActiveProtocols.Add(FieldBusProtocol.Webserver);

                return MtxpResponse<List<FieldBusProtocol>>.Success(lActiveProtocols);
            }
            catch (Exception ex)
            {
                return MtxpResponse<List<FieldBusProtocol>>.Failure($"Unable to access device using MTXP. {ex.Message}");
            }
            finally
            {
                mtxp.Disconnect();
            }
        }
    }
}
