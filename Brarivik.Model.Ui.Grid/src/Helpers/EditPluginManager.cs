using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Linq;
using log4net;

namespace Brarivik.Model.Ui.Grid.Helpers
{
    /// <summary>
    /// Provides utility methods for parameter grid.
    /// </summary>
    internal static class EditPluginManager
    {
        // ============================================================================================================================
        #region Constants, statics, members and constructor

        private static readonly ILog log = LogManager.GetLogger(typeof(EditPluginManager));
        /// <summary>
        /// Keyed by the editor's plugin name; the first type loaded for a name wins and later
        /// duplicates are skipped.
        /// </summary>
        private static readonly Dictionary<string, Type> plugins = new Dictionary<string, Type>();
        private static readonly Stopwatch stopwatch = new Stopwatch();

        // Pre-calculated search key to improve performance when checking for interface that editor must implement
        private static readonly string fullQualifiedInterfaceToLookFor = typeof(IParameterControl).FullName;


        /// <summary>
        /// Returns all detected edit plugins.
        /// </summary>
        public static Dictionary<string, Type> EditPlugins
        {
            get { return plugins; }
        }

        /// <summary>
        /// Returns if all loading was done.
        /// </summary>
        public static bool IsInitialized
        {
            get;
            private set;
        }

        #endregion


        // ============================================================================================================================
        #region Methods

        /// <summary>
        /// Look inside the plugin sub folder for plugins that can be used and store them.
        /// </summary>
        public static void Initialize(string path)
        {
            // Cleared first so callers checking IsInitialized do not use a half-filled list while
            // scanning runs.
            IsInitialized = false;
            plugins.Clear();
            stopwatch.Restart();

            // Searches all subfolders; a missing path throws DirectoryNotFoundException and
            // IsInitialized stays false.
            foreach (string filename in Directory.GetFiles(path, "*.dll", SearchOption.AllDirectories))
            {
                TryAddEditPlugin(filename);
            }
            stopwatch.Stop();

            IsInitialized = true;

            // Only the Seconds and Milliseconds components are logged, so a scan of a minute or
            // more shows a wrapped value.
            log.Debug(string.Format("Elapsed time to find and initialize all edit plugins: {0:D2}.{1}s",
                                        stopwatch.Elapsed.Seconds,
                                        stopwatch.Elapsed.Milliseconds));
        }


        /// <summary>
        /// Checks a dll for parameter control plugins and adds it to the list.
        /// </summary>
        /// <param name="filename"></param>
        private static void TryAddEditPlugin(string filename)
        {
            // Files whose names start with "SQLite" are skipped without being loaded.
            if (new FileInfo(filename).Name.StartsWith("SQLite"))
            {
                log.Info("Loading edit plugins. Ignored SQLite libs: " + filename + ".");
                return;
            }

            Assembly pluginDll;

            try
            {
                // Any load failure, such as a native or non-.NET DLL, skips the file silently.
                pluginDll = Assembly.LoadFrom(filename);
            }
            catch
            {
                return;
            }

            IEnumerable<Type> assemblyTypes;

            try
            {
                assemblyTypes = pluginDll.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some types fail to load, the ones that did load are still examined; failed
                // entries are null and filtered out.
                assemblyTypes = e.Types.Where(t => (t != null));
            }

            foreach (var type in assemblyTypes)
            {
                // type must be public and not abstract!
                if (type.IsPublic && !type.IsAbstract)
                {
                    // Matched by full interface name, ignoring case, so an interface with the same
                    // name from another assembly load context also matches.
                    if (type.GetInterface(fullQualifiedInterfaceToLookFor, true) != null)
                    {
                        try
                        {
                            // One instance is created only to read its plugin name; the stored
                            // value is the type, so every editor is created again later. A type
                            // without a public parameterless constructor lands in the catch below.
                            IParameterControl editor = (IParameterControl)Activator.CreateInstance(pluginDll.GetType(type.ToString()));

                            // Duplicate names are ignored, so the plugin found first in file
                            // enumeration order is kept.
                            if (plugins.ContainsKey(editor.GetPluginName()))
                            {
                                // stop because key already exists
                                continue;
                            }

                            plugins.Add(editor.GetPluginName(), editor.GetType());
                        }
                        catch (Exception e)
                        {
                            log.Error("Problem with edit plugin!", e);
                            log.Warn("Important: The edit plugin key (name) must be globally unique!");
                        }
                    }
                }
            }
        }
        #endregion
    }
}
