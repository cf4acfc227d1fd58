namespace Brarivik.Model.DataModel.Resources
{
    /// <summary>
    /// Interface class for a resource item
    /// </summary>
    public interface IResourceItem
    {
        /// <summary>
        /// Gets or sets the primary key.
        /// </summary>
        int PrimaryKey { get; set; }

        /// <summary>
        /// Gets or sets the resource ID.
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Gets or sets the "German" text.
        /// </summary>
        string TextGerman { get; set; }

        /// <summary>
        /// Gets or sets the "English" text.
        /// </summary>
        string TextEnglish { get; set; }
    }
}
