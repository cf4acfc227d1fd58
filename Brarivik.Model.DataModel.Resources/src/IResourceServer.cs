namespace Brarivik.Model.DataModel.Resources
{
    using System;
    using System.Drawing;
    using System.Globalization;

    /// <summary>
    /// Defines a resource server that serves language texts,
    /// image resources and file resources.
    /// </summary>
    public interface IResourceServer : IDisposable
    {
        /// <summary>
        /// Gets a file resource.
        /// </summary>
        /// <param name="id">ID of the resource.</param>
        /// <returns>The file as a string if succeeded.</returns>
        string GetFile(string id);

        /// <summary>
        /// Gets an image resource.
        /// </summary>
        /// <param name="id">ID of the resource.</param>
        /// <returns>An Image, if succeeded.</returns>
        Image GetImage(string id);

        /// <summary>
        /// Gets a text.
        /// </summary>
        /// <param name="id">Resource ID of the text.</param>
        /// <returns>Language text, if succeeded.</returns>
        string GetText(string id);

        /// <summary>
        /// Signature of an event handler for when a resource is missing.
        /// </summary>
        event EventHandler<ResourceIsMissingArgs> OnResourceIsMissing;

        /// <summary>
        /// Sets a file resource.
        /// </summary>
        /// <param name="id">ID of the file resource.</param>
        /// <param name="value">File content/path.</param>
        /// <returns>True, if succeeded.</returns>
        bool SetFile(string id, string value);

        /// <summary>
        /// Sets an image resource.
        /// </summary>
        /// <param name="id">ID of the image resource.</param>
        /// <param name="value">Path to an image file.</param>
        /// <returns>True, if succeeded.</returns>
        bool SetImage(string id, string value);

        /// <summary>
        /// Stores a text.
        /// </summary>
        /// <param name="id">Resource ID of the text.</param>
        /// <param name="value">Text content.</param>
        /// <returns>True, if succeeded.</returns>
        bool SetText(string id, string value);

        /// <summary>
        /// Sets the current language for texts, images and files.
        /// </summary>
        /// <param name="languageId">The new language ID.</param>
        void SetLanguage(int languageId);

        /// <summary>
        /// Set the current language for texts, images and files together with important culture specific information.
        /// </summary>
        /// <param name="culture">Culture containing the new language.</param>
        void SetLanguage(CultureInfo culture);

        /// <summary>
        /// Removes the cache from all stored resources.
        /// </summary>
        void ClearCache();
    }
}
