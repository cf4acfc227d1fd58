/*
 * Maps rows of table tFile for LINQ to SQL as resource items, reading the key from FileID and the
 * German and English texts from columns _007 and _009.
 */
namespace Brarivik.Model.DataModel.Resources
{
    using System.Data.Linq.Mapping;

    /// <summary>
    /// Represents a file item stored in a resource database.
    /// </summary>
    [Table(Name = "tFile")]
    public class LangFileItem : IResourceItem
    {
        /// <summary>
        /// LINQ to SQL tracks rows by this key; it is not marked database-generated, so inserts
        /// write whatever value it holds.
        /// </summary>
        [Column(Name = "ID", IsPrimaryKey = true)]
        public int PrimaryKey { get; set; }

        /// <inheritdoc />
        [Column(Name = "FileID", UpdateCheck = UpdateCheck.WhenChanged)]
        public string Id { get; set; }

        /// <inheritdoc />
        [Column(Name = "_007", UpdateCheck = UpdateCheck.WhenChanged)]
        public string TextGerman { get; set; }

        /// <inheritdoc />
        [Column(Name = "_009", UpdateCheck = UpdateCheck.WhenChanged)]
        public string TextEnglish { get; set; }
    }
}
