using System.Collections.Generic;

namespace Brarivik.Protocols.Mtxp.Connector.Extensions
{
    public static class PacketizerExt
    {
        /// <summary>
        /// Packetizes the specified blocksize.
        /// </summary>
        /// <typeparam name="TIn">The type of the in.</typeparam>
        /// <typeparam name="TOut">The type of the out.</typeparam>
        /// <param name="me">me.</param>
        /// <param name="packetSize">Size of the package.</param>
        /// <param name="aSelectFunc">The select function.</param>
        /// <returns></returns>
        /// <exception cref="System.Exception">Packetize blocksize does not match total count</exception>
        public static IList<TOut> PacketizeAndSelect<TIn, TOut>(this IEnumerable<TIn> me, int packetSize, System.Func<IEnumerable<TIn>, TOut> aSelectFunc)
        {
            // Splits the input into consecutive groups of packetSize and maps each group through
            // aSelectFunc. Empty input gives an empty list.
            var lPackages = new List<TOut>();

            List<TIn> lPackage = new List<TIn>();

            foreach (TIn lInput in me)
            {
                lPackage.Add(lInput);
                if (lPackage.Count >= packetSize)
                {
                    lPackages.Add(aSelectFunc(lPackage));
                    // A new list is started so that aSelectFunc may keep the group it was given.
                    lPackage = new List<TIn>();
                }
            }

            // A partial final group throws, even though aSelectFunc has already run for the full
            // groups. For example, 5 items of size 2 throw after two calls.
            if (lPackage.Count != 0)
                throw new System.Exception("Packetize blocksize does not match total count");

            return lPackages;
        }
    }
}
