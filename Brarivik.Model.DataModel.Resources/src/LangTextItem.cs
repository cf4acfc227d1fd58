/*
 * Maps rows of table tText for LINQ to SQL as resource items, taking the key from TextID and the
 * German and English texts from columns _007 and _009.
 */
namespace Brarivik.Model.DataModel.Resources
{
    using System.Data.Linq.Mapping;

    /// <summary>
    /// Represents a text item stored in a resource database.
    /// </summary>
    [Table(Name = "tText")]
    public class LangTextItem : IResourceItem
    {
        /// <summary>
        /// Not marked database-generated, so a new row keeps the key set here; two items with the
        /// same key are the same row to LINQ to SQL.
        /// </summary>
        [Column(Name="ID", IsPrimaryKey=true)]
        public int PrimaryKey { get; set; }

        /// <inheritdoc />
        [Column(Name = "TextID", UpdateCheck = UpdateCheck.WhenChanged)]
        public string Id { get; set; }

        /// <inheritdoc />
        [Column(Name = "_007", UpdateCheck = UpdateCheck.WhenChanged)]
        public string TextGerman { get; set; }

        /// <inheritdoc />
        [Column(Name = "_009", UpdateCheck = UpdateCheck.WhenChanged)]
        public string TextEnglish { get; set; }
    }
}
