/*
 * Resolves referenced assemblies from resources embedded in the executing assembly when normal
 * probing fails. Attach subscribes ResolveAssembly to the current AppDomain's AssemblyResolve
 * event once. Each request first consults a cache of names that already failed, then returns an
 * already loaded assembly with the same name and culture, then loads the embedded image, inflating
 * ".compressed" resources and adding symbols when a matching .pdb resource exists. The static
 * constructor fills the name-to-resource tables before any of this can run.
 */
#pragma warning disable 1591

namespace Costura
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;

    [CompilerGenerated]
    internal static class AssemblyLoader
    {

        /// <summary>
        /// Guards nullCache, because AssemblyResolve can be raised on several threads at once.
        /// </summary>
        private static object nullCacheLock = new object();  

        /// <summary>
        /// Full display names whose lookup failed; only the presence of a key matters, never its
        /// value.
        /// </summary>
        private static Dictionary<string, bool> nullCache = new Dictionary<string, bool>(); 

        /// <summary>
        /// Keyed by lowercase simple name, with a culture prefix for satellite assemblies, and
        /// mapped to the manifest resource name.
        /// </summary>
        private static Dictionary<string, string> assemblyNames = new Dictionary<string, string>(); 

        /// <summary>
        /// Uses the same keys as assemblyNames but holds only the assemblies that ship symbols.
        /// </summary>
        private static Dictionary<string, string> symbolNames = new Dictionary<string, string>(); 

        /// <summary>
        /// Maps a null culture to an empty string, so a neutral assembly matches a request whose
        /// culture is null or invariant.
        /// </summary>
        private static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        /// <summary>
        /// Compares only name and culture, case-insensitively, ignoring version and public key
        /// token. A request for version 2.0 of a library therefore returns an already loaded 1.0 of
        /// the same name.
        /// </summary>
        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var atlCommonProjectAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (var assembly in atlCommonProjectAssemblies)
            {
                var assemblyName = assembly.GetName();

                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) && string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies in 81920-byte chunks until Read returns 0, which marks the end of the source.
        /// </summary>
        private static void CopyTo(Stream source, Stream destination)
        {
            var array = new byte[81920];

            int count;
            while ((count = source.Read(array, 0, array.Length)) != 0)
            {
                destination.Write(array, 0, count);
            }
        }

        /// <summary>
        /// A ".compressed" resource is inflated fully into memory and rewound so reads start at
        /// byte 0. The resource and deflate streams are disposed here, and the returned
        /// MemoryStream belongs to the caller.
        /// </summary>
        private static Stream LoadStream(string fullName)
        {
            var executingAssembly = Assembly.GetExecutingAssembly();

            if (fullName.EndsWith(".compressed"))
            {
                using (var manifestResourceStream = executingAssembly.GetManifestResourceStream(fullName))
                using (var deflateStream = new DeflateStream(manifestResourceStream, CompressionMode.Decompress))
                {
                    var memoryStream = new MemoryStream();

                    CopyTo(deflateStream, memoryStream);
                    memoryStream.Position = 0;

                    return memoryStream;
                }
            }
            return executingAssembly.GetManifestResourceStream(fullName);
        }

        /// <summary>
        /// Returns null when the key is not in the table, which callers treat as no embedded
        /// resource.
        /// </summary>
        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            if (resourceNames.TryGetValue(name, out var resourceName))
            {
                return LoadStream(resourceName);
            }
            return null;
        }

        /// <summary>
        /// Sizes the buffer from Length, so it needs a stream with a known length, such as the
        /// MemoryStream that LoadStream returns.
        /// </summary>
        private static byte[] ReadStream(Stream stream)
        {
            var array = new byte[stream.Length];

            stream.Read(array, 0, array.Length);

            return array;
        }

        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            // Builds the table key. For example, "MyLib" with culture "de-DE" gives "de-DE.mylib",
            // and a neutral culture gives just "mylib".
            var name = requestedAssemblyName.Name.ToLowerInvariant();

            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                name = requestedAssemblyName.CultureInfo.Name + "." + name;
            }

            byte[] array;

            using (var stream = LoadStream(assemblyNames, name))
            {
                if (stream == null)
                {
                    return null;
                }
                array = ReadStream(stream);
            }


            // A symbol image, when present, is loaded together with the assembly. Without one the
            // assembly loads from its bytes alone.
            using (var stream = LoadStream(symbolNames, name))
            {
                if (stream != null)
                {
                    var rawSymbolStore = ReadStream(stream);
                    return Assembly.Load(array, rawSymbolStore);
                }
            }

            return Assembly.Load(array);
        }

        /// <summary>
        /// Cached failures return null at once, which avoids repeated resource lookups for names
        /// that can never resolve.
        /// </summary>
        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var assemblyName = new AssemblyName(e.Name);

            var existingAssembly = ReadExistingAssembly(assemblyName);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }


            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, assemblyName);

            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    // Recorded before the retargetable fallback, so a failing retargetable name
                    // reaches Assembly.Load only on its first request; later requests return null
                    // from the cache.
                    nullCache[e.Name] = true;
                }


                if (assemblyName.Flags.HasFlag(AssemblyNameFlags.Retargetable))
                {
                    // This is needed to load retargetable assemblies
                    return Assembly.Load(assemblyName);
                }
            }

            return assembly;
        }

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Readability")]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Reflection.Assembly.LoadFrom", Justification = "Costura is explicitly loading a dependency.")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Costura is explicitly loading a dependency.")]
        static AssemblyLoader()
        {
            // Only some entries get a symbol resource; every key is lowercase so that lookups
            // built by ReadFromEmbeddedResources can match.
            assemblyNames.Add("commonservicelocator", "costura.commonservicelocator.dll.compressed");
            assemblyNames.Add("costura", "costura.costura.dll.compressed");
            assemblyNames.Add("galasoft.mvvmlight", "costura.galasoft.mvvmlight.dll.compressed");
            assemblyNames.Add("galasoft.mvvmlight.extras", "costura.galasoft.mvvmlight.extras.dll.compressed");
            symbolNames.Add("galasoft.mvvmlight.extras", "costura.galasoft.mvvmlight.extras.pdb.compressed");
            symbolNames.Add("galasoft.mvvmlight", "costura.galasoft.mvvmlight.pdb.compressed");
            assemblyNames.Add("galasoft.mvvmlight.platform", "costura.galasoft.mvvmlight.platform.dll.compressed");
            symbolNames.Add("galasoft.mvvmlight.platform", "costura.galasoft.mvvmlight.platform.pdb.compressed");
            assemblyNames.Add("log4net", "costura.log4net.dll.compressed");
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.compressed");
            assemblyNames.Add("system.io.ports", "costura.system.io.ports.dll.compressed");
            assemblyNames.Add("system.windows.interactivity", "costura.system.windows.interactivity.dll.compressed");
            assemblyNames.Add("brarivik.common.firmwaredownload", "costura.brarivik.common.firmwaredownload.dll.compressed");
            assemblyNames.Add("brarivik.common.logging", "costura.brarivik.common.logging.dll.compressed");
            assemblyNames.Add("brarivik.common.logging.log4net", "costura.brarivik.common.logging.log4net.dll.compressed");
            symbolNames.Add("brarivik.common.logging.log4net", "costura.brarivik.common.logging.log4net.pdb.compressed");
            symbolNames.Add("brarivik.common.logging", "costura.brarivik.common.logging.pdb.compressed");
            assemblyNames.Add("brarivik.protocols.mtxp.connector", "costura.brarivik.protocols.mtxp.connector.dll.compressed");
            symbolNames.Add("brarivik.protocols.mtxp.connector", "costura.brarivik.protocols.mtxp.connector.pdb.compressed");
            assemblyNames.Add("brarivik.protocols.mtxp.download", "costura.brarivik.protocols.mtxp.download.dll.compressed");
            symbolNames.Add("brarivik.protocols.mtxp.download", "costura.brarivik.protocols.mtxp.download.pdb.compressed");
            assemblyNames.Add("brarivik.protocols.mtxp.excom", "costura.brarivik.protocols.mtxp.excom.dll.compressed");
            symbolNames.Add("brarivik.protocols.mtxp.excom", "costura.brarivik.protocols.mtxp.excom.pdb.compressed");
            assemblyNames.Add("brarivik.protocols.mtxp.frameconverter", "costura.brarivik.protocols.mtxp.frameconverter.dll.compressed");
            symbolNames.Add("brarivik.protocols.mtxp.frameconverter", "costura.brarivik.protocols.mtxp.frameconverter.pdb.compressed");
        }

        /// <summary>
        /// Holds 0 until the first Attach and 1 afterwards.
        /// </summary>
        private static int isAttached;

        public static void Attach()
        {
            // The atomic exchange lets exactly one caller see 0 and subscribe, so concurrent or
            // repeated calls never add the handler twice.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
#pragma warning restore 1591
