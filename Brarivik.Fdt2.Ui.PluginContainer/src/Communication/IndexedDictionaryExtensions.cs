using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Fdt2.Ui.PluginContainer.Communication
{
    internal static class IndexedDictionaryExtensions
    {
        /// <summary>Adds the entries of another dictionary whose keys are not there yet, in their order.</summary>
        public static void AddRange<T>(this IndexedDictionary<T> target, IndexedDictionary<T> source)
        {
            if (source == null)
                return;
            foreach (string key in source.Keys)
            {
                if (!target.Contains(key))
                    target.Add(source[key], key);
            }
        }
    }
}
