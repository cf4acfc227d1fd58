namespace Brarivik.Model.DataModel.Resources
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Event arguments for the OnResourceIsMissing event.
    /// </summary>
    public class ResourceIsMissingArgs : EventArgs
    {
        /// <summary>
        /// Resource types.
        /// </summary>
        public enum ResourceType
        {
            /// <summary>
            /// A text resource.
            /// </summary>
            ETextResource = 1,

            /// <summary>
            /// A file resource.
            /// </summary>
            EFileResource,

            /// <summary>
            /// An image resource.
            /// </summary>
            EImageResource
        }

        /// <summary>
        /// ID of the missing resource.
        /// </summary>
        private readonly string _id;

        /// <summary>
        /// Culture information of the missing resource.
        /// </summary>
        private readonly CultureInfo _cultureInfo;

        /// <summary>
        /// Type of the missing resource.
        /// </summary>
        private readonly ResourceType _resourceType;

        /// <summary>
        /// Gets the ID of the missing resource
        /// </summary>
        public string ID => _id;

        /// <summary>
        /// Gets the culture information for the missing resource.
        /// </summary>
        public CultureInfo CultureInfo => _cultureInfo;

        /// <summary>
        /// Gets the type of the missing resource.
        /// </summary>
        public ResourceType TypeOfResource => _resourceType;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceIsMissingArgs"/> class.
        /// </summary>
        /// <param name="type">Type of the missing resource.</param>
        /// <param name="id">ID of the missing resource.</param>
        /// <param name="cultureInfo">Culture information of the missing resource.</param>
        public ResourceIsMissingArgs(ResourceType type, string id, CultureInfo cultureInfo)
        {
            // The values are stored as given; a null ID or culture is passed through to handlers
            // unchecked.
            _id = id;
            _cultureInfo = cultureInfo;
            // The resource type enum starts at 1, so a default-valued type of 0 matches no named
            // member and signals an uninitialised value.
            _resourceType = type;
        }
    }
}
