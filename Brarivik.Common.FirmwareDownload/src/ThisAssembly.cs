/// <summary>
/// Build-time constants describing the version-control state of the sources: base and semantic
/// version parts, branch, commit identifiers, commit count, dirty flag and tags.
/// </summary>
class ThisAssembly
{
    public class Git
    {
        public class BaseVersion
        {
            public const string Major = "1";
            public const string Minor = "0";
            public const string Patch = "0";
        }

        public class SemVer
        {
            public const string Major = "1";
            public const string Minor = "0";
            public const string Patch = "0";
            /// <summary>
            /// Label and DashLabel are both empty, so the semantic version has no suffix.
            /// </summary>
            public const string Label = "";
            public const string DashLabel = "";
            public const string Source = "Branch";
        }

        public const string Branch = "1.0.0";
        public const string Commit = "3d84b9e";
        public const string Sha = "3d84b9e4c5ea1986c4c7003953add94ca3330673";

        public const string Commits = "0";
        /// <summary>
        /// IsDirty and IsDirtyString hold the same value, once as a bool and once as text.
        /// </summary>
        public const bool IsDirty = true;
        public const string IsDirtyString = "true";
        public const string Tag = "";
        public const string BaseTag = "";
    }
}
