/*
 * Maps rows of table tImage for LINQ to SQL as resource items, taking the key from PictureID; the
 * other columns enter update conflict checks only when their values have changed.
 */
namespace Brarivik.Model.DataModel.Resources
{
    using System.Data.Linq.Mapping;

    /// <summary>
    /// Represents an image item stored in a resource database.
    /// </summary>
    [Table(Name = "tImage")]
    public class LangImageItem : IResourceItem
    {
        /// <summary>
        /// Identity LINQ to SQL uses to track rows, and to find the row on update and delete.
        /// </summary>
        [Column(Name = "ID", IsPrimaryKey = true)]
        public int PrimaryKey { get; set; }

        /// <inheritdoc />
        [Column(Name = "PictureID", UpdateCheck = UpdateCheck.WhenChanged)]
        public string Id { get; set; }

        /// <inheritdoc />
        [Column(Name = "_007", UpdateCheck = UpdateCheck.WhenChanged)]
        public string TextGerman { get; set; }

        /// <inheritdoc />
        [Column(Name = "_009", UpdateCheck = UpdateCheck.WhenChanged)]
        public string TextEnglish { get; set; }
    }
}
