/*
 * Cuts a sequence into consecutive packets of a fixed size and maps each packet through a
 * selector, eagerly, rejecting input whose length is not a whole multiple of the size.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;
using Brarivik.Protocols.Mtxp.Connector.Exceptions;

namespace Brarivik.Protocols.Mtxp.Connector.Extensions
{
    public static class PacketizerExt
    {
        [NotNull]
        public static IList<TOut> PacketizeAndSelect<TIn, TOut>([NotNull] this IEnumerable<TIn> me, int packetSize, [NotNull] Func<IEnumerable<TIn>, TOut> aSelectFunc)
        {
            var lResultList = new List<TOut>();

            var lInternalList = new List<TIn>();

            foreach (var lIn in me)
            {
                lInternalList.Add(lIn);

                if (lInternalList.Count() >= packetSize)
                {
                    lResultList.Add(aSelectFunc.Invoke(lInternalList));
                    lInternalList = new List<TIn>();
                }
            }

            // Example: 10 items with size 4 give two packets and leave 2 over, so this throws; a
            // size of 1 or less makes every item its own packet.
            if (lInternalList.Count() != 0)
            {
                throw new Exception("Packetize blocksize does not match total count");
            }

            return lResultList;
        }
    }
}
