/*
 * Resolves semicolon-delimited key paths of the form channel;group;parameter against a spec
 * module's channels, groups and parameters, and collects parameters by GUI block.
 * GetParameterByKey chooses the lookup by segment count: three segments find one parameter, two
 * return a whole group, and one returns a channel's parameters whose config state is zero.
 * GetParameter and SetSpecParameter use its first entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel.Extensions
{
    public static class SpecModuleExtension
    {
        public static IBase_SpecGroup GetGroupByKey(this IBase_SpecModule module, string delimitedKeyPath)
        {
            // A path like "Main;Limits" splits into two segments and selects that group; any other
            // count, such as "Main" or "Main;Limits;Max", throws.
            var path = delimitedKeyPath.Split(';');

            if (path.Length == 2)
                return module.channels[path[0]].groups[path[1]];
            else
                throw new PathArgumentException($"{delimitedKeyPath}: incorrect group request path!");
        }

        public static void SetSpecParameter(this IBase_SpecModule module, string delimitedKeyPath, object value)
        {
            var parameter = module.GetParameter(delimitedKeyPath);
            // A path that resolves to nothing leaves the module unchanged and raises no error.
            if (parameter != null)
                parameter.value = value;
        }

        public static IBase_SpecParameter GetParameter(this IBase_SpecModule module, string delimitedKeyPath)
        {
            if (delimitedKeyPath == null)
                return null;

            // For a two-segment path this is the group's first parameter, and for a one-segment
            // path the channel's first zero-state parameter.
            return module.GetParameterByKey(delimitedKeyPath)?.Values.FirstOrDefault();
        }

        public static IndexedDictionary<IBase_SpecParameter> GetParameterByKey(this IBase_SpecModule module, string delimitedKeyPath)
        {
            var path = delimitedKeyPath.Split(';');

            // Each segment is checked with ContainsKey, so an unknown channel, group or parameter
            // falls through, and a three-segment path then ends in null.
            if (path.Length == 3 && module.channels.ContainsKey(path[0]))
            {
                var channel = module.channels[path[0]];
                if (channel.groups.ContainsKey(path[1]) && channel.groups[path[1]].parameters.ContainsKey(path[2]))
                {
                    // A single match is still returned as a one-entry dictionary keyed by the last
                    // path segment.
                    return new IndexedDictionary<IBase_SpecParameter>
                    {
                        { module.channels[path[0]].groups[path[1]].parameters[path[2]], path[2] }
                    };
                }
            }

            // Unlike the three-segment case, these branches index without ContainsKey checks.
            if (path.Length == 2)
                return GetParameterByGroupKey(module, delimitedKeyPath);

            if (path.Length == 1)
                return GetParameterByChannelKey(module, delimitedKeyPath, 0);

            return null;
        }

        private static IndexedDictionary<IBase_SpecParameter> GetParameterByGroupKey(this IBase_SpecModule module,
            string key)
        {
            var keyParts = key.Split(';');
            var channel = keyParts[0];
            var groupName = keyParts[1];
            var groupParameters = module.channels[channel].groups[groupName].GetParameters();
            var idParameter = new IndexedDictionary<IBase_SpecParameter>();
            // Entries are added in the order GetParameters returns them, each keyed by the
            // parameter's own id.
            groupParameters.ForEach(x => idParameter.Add(x, x.id));
            return idParameter;
        }

        private static IndexedDictionary<IBase_SpecParameter> GetParameterByChannelKey(this IBase_SpecModule module,
            string key, eParameterConfigState state = 0)
        {
            var keyParts = key.Split(';');
            var channel = keyParts[0];
            // Only parameters whose Gui.configState equals state are kept; GetParameterByKey
            // passes 0.
            var channelParameters = module.channels[channel].GetParameters()
                .Where(x => x.Gui.configState == state)
                .ToList();
            var idParameter = new IndexedDictionary<IBase_SpecParameter>();
            channelParameters.ForEach(x => idParameter.Add(x, x.id));

            return idParameter;
        }


        public static IEnumerable<IBase_SpecParameter> GetTrendParameters(this IBase_SpecModule module)
        {
            // Trend parameters are the zero-state parameters of the "TREND" block that also have
            // Gui.trendVariable set.
            return module.GetParametersByBlock("TREND")
                .Where(x => x.Gui.trendVariable);
        }

        public static IEnumerable<IBase_SpecParameter> GetParametersByBlock(this IBase_SpecModule module, string block,
            eParameterConfigState state = 0)
        {
            try
            {
                // Each channel's block of the given name is looked up, and channels where it is
                // null are skipped. The groups' parameters are then flattened and filtered by
                // config state.
                return module
                    .channels.ToList()
                    .Select(x => x.Gui.blocks[block])
                    .Where(x => x != null)
                    .SelectMany(x => x.groups?.Values)
                    .SelectMany(x => x.parameters.Values)
                    .Where(x => x.Gui.configState == state);
            }
            catch (Exception)
            {
                // An exception while building the query yields an empty list.
                return new List<IBase_SpecParameter>();
            }
        }

        /// <summary>
        /// Callers outside this class can catch it only as ArgumentException.
        /// </summary>
        private class PathArgumentException : ArgumentException
        {
            public PathArgumentException(string s) : base(s)
            {
            }
        }
    }
}
