namespace Multilanguage
{
    /// <summary>
    /// Languages with texts in Messages; the name is what --locale takes.
    /// </summary>
    public enum LanguageType
    {
        English,
        German
    }
}
