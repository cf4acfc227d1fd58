namespace Brarivik.Model.Ui.ConfigContainer
{
    /// <summary>
    /// Language codes the data model reports (GetLanguage: 7 German, 9 English).
    /// </summary>
    public static class gui
    {
        public enum t_Language
        {
            GERMAN = 7,
            ENGLISH = 9
        }
    }
}
