namespace Brarivik.Model.DataModel.Resources
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using log4net;

    /// <summary>
    /// The base class of the resource servers.
    /// </summary>
    public abstract class ResourceServerBase : IResourceServer
    {
        /// <summary>
        /// The logger instance for this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ResourceServerBase));

        /// <summary>
        /// Information about the language (and more) currently set.
        /// </summary>
        protected CultureInfo _culture;

        /// <inheritdoc />
        public abstract string GetText(string id);

        /// <inheritdoc />
        public abstract Image GetImage(string id);

        /// <inheritdoc />
        public abstract string GetFile(string id);

        /// <inheritdoc />
        public abstract bool SetText(string id, string value);

        /// <inheritdoc />
        public abstract bool SetImage(string id, string value);

        /// <inheritdoc />
        public abstract bool SetFile(string id, string value);

        /// <inheritdoc />
        public abstract void ClearCache();

        /// <inheritdoc />
        protected abstract void Dispose(bool isDisposing);

        /// <inheritdoc />
        public abstract void Dispose();

        /// <inheritdoc />
        public event EventHandler<ResourceIsMissingArgs> OnResourceIsMissing;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceServerBase"/> class.
        /// </summary>
        /// <param name="languageId">Language ID (LCID).</param>
        protected ResourceServerBase(int languageId)
        {
            // Calling SetLanguage here means a server can never be constructed without a valid
            // culture, since an unsupported ID throws out of the constructor.
            SetLanguage(languageId);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceServerBase"/> class.
        /// </summary>
        /// <param name="culture">Culture information.</param>
        protected ResourceServerBase(CultureInfo culture)
        {
            // Unlike the integer overload, this path accepts any non-null culture, including one
            // whose language is neither German nor English.
            SetLanguage(culture);
        }

        /// <inheritdoc />
        public void SetLanguage(int languageId)
        {
            // Only the neutral language IDs 7 and 9 are accepted, matching the two language
            // columns of every resource item; any other value throws and leaves the current
            // culture unchanged.
            switch (languageId)
            {
                case 7: // German
                    // Building the culture from the ID gives a neutral culture, so no
                    // region-specific formatting is set.
                    _culture = new CultureInfo(languageId);
                    break;

                case 9: // English
                    _culture = new CultureInfo(languageId);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("languageId", "Invalid language ID!");
            }
        }

        /// <inheritdoc />
        public void SetLanguage(CultureInfo culture)
        {
            // A null culture throws before assignment, so the previous culture stays in effect.
            _culture = culture ?? throw new ArgumentNullException("culture", "Invalid culture (is null)!");
        }

        /// <summary>
        /// Triggers the <see cref="OnResourceIsMissing"/> event.
        /// </summary>
        /// <param name="sender">Sender object that triggered this event.</param>
        /// <param name="type">Type of the missing resource.</param>
        /// <param name="resourceId">Resource ID of the missing resource.</param>
        protected void RaiseOnResourceIsMissing(object sender, ResourceIsMissingArgs.ResourceType type, string resourceId)
        {
            // Without subscribers the call does nothing; otherwise the culture passed along is the
            // one set at the moment of the miss, so a later language change does not alter it.
            OnResourceIsMissing?.Invoke(sender, new ResourceIsMissingArgs(type, resourceId, _culture));
        }
    }
}
