/// <summary>
/// Exposes repository and version metadata as compile-time constants, grouped into nested classes
/// for commit identity, tags, and the numeric and label parts of the version; being const, the
/// values are copied into callers when they compile.
/// </summary>
internal class ThisAssembly
{
  public class Git
  {
    public const System.Boolean IsDirty = false;
    /// <summary>
    /// Mirrors IsDirty as text, for use where a string constant is required.
    /// </summary>
    public const System.String IsDirtyString = "false";
    public const System.String RepositoryUrl = "https://git.example/team/repo.git";
    public const System.String Branch = "undefined";
    public const System.String Commit = "3062ab5";
    public const System.String Sha = "3062ab516d5df003c92a059065b52fe4b97db18a";
    public const System.String CommitDate = "2021-03-09T14:06:27+01:00";
    public const System.String Commits = "0";
    public const System.String Tag = "1.2.1-alpha03";
    public const System.String BaseTag = "1.2.1-alpha03";
    public class BaseVersion
    {
      public const System.String Major = "1";
      public const System.String Minor = "2";
      public const System.String Patch = "1";
    }
    public class SemVer
    {
      public const System.String Major = "1";
      public const System.String Minor = "2";
      public const System.String Patch = "1";
      public const System.String Label = "alpha03";
      /// <summary>
      /// Label with a leading hyphen, ready to append after the numeric parts.
      /// </summary>
      public const System.String DashLabel = "-alpha03";
      /// <summary>
      /// Records where the SemVer parts came from, here the tag.
      /// </summary>
      public const System.String Source = "Tag";
    }
  }
}
