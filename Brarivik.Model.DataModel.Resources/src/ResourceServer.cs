namespace Brarivik.Model.DataModel.Resources {
    using Brarivik.Model.DataModel.DaoWrapper;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Data.Linq;

    /// <summary>
    ///     IResourceService implementation.
    /// </summary>
    public sealed class ResourceServer : ResourceServerBase
    {

        #region Fields

        //Logger
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ResourceServer));

        //Path to database
        private string _databasePath;

        //Database connection
        private Connection _connection;

        //Database context
        private DataContext _dataContext;

        //True, if this object instance is disposed
        private bool _disposed;

        //Table for text items
        private Table<LangTextItem> _texts;

        //Table for image items
        private Table<LangImageItem> _images;

        //Table for file items
        private Table<LangFileItem> _files;

        //Cached service case
        private Dictionary<string, string> _cachedTexts;

        //Cached service case
        private Dictionary<string, Image> _cachedImages;

        //Cached service case
        private Dictionary<string, string> _cachedFiles;

        #endregion

        #region Constructor

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="databasePath">Full qualified path to the language resource database.</param>
        /// <param name="languageId">.NET language-id. http://www.activeguru.com/articles/LCIDDisplayCulture_P1.asp</param>
        public ResourceServer(string databasePath, int languageId)
            : base(languageId)
        {
            Initialize(databasePath);
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="databasePath">Full qualified path to the language resource database.</param>
        /// <param name="info">Culture information object like new CultureInfo(0x0007); for German language.</param>
        public ResourceServer(string databasePath, CultureInfo info)
            : base(info)
        {
            Initialize(databasePath);
        }

        //Initialize the service
        private void Initialize(string databasePath)
        {
            //Check parameter
            if (string.IsNullOrEmpty(databasePath))
            {
                //No we does exception
                throw new ArgumentNullException("databasePath");
            }
            // The database must already exist. This check fails before any connection is
            // attempted.
            if (!File.Exists(databasePath))
            {
                //No we does exception
                throw new FileNotFoundException(databasePath + " is invalid or doesn't exist!");
            }
            //Save path
            _databasePath = databasePath;

            //Try to open database
            try
            {
                //Open connection
                _connection = new Connection();
                // If the open fails, the exception thrown here is also caught below, logged and
                // rethrown, so construction always fails with an exception and never leaves a
                // half-open instance.
                if (!_connection.Open(databasePath,true, "<DATABASE_PASSWORD>"))
                {
                    //No we does exception
                    throw new InvalidOperationException("An error occured while opening the database " + databasePath);
                }
                //set data contex
                _dataContext = new DataContext(_connection.SqLiteConnection) { ObjectTrackingEnabled = true };
                // The tables come from a context with object tracking enabled. Without tracking,
                // the property changes made in UpdateResource would not be written by
                // SubmitChanges.
                _texts = _dataContext.GetTable<LangTextItem>();
                _images = _dataContext.GetTable<LangImageItem>();
                _files = _dataContext.GetTable<LangFileItem>();

                // The caches are keyed by the id exactly as passed, but the database match uses
                // the upper-cased id. So "abc" and "ABC" get separate cache entries for the same
                // row.
                _cachedTexts = new Dictionary<string, string>();
                _cachedImages = new Dictionary<string, Image>();
                _cachedFiles = new Dictionary<string, string>();

            }
            catch (Exception exp)
            {
                // Only the message is logged. The plain throw below keeps the original exception
                // and its stack trace for the caller.
                log.Error("An error occured in resource!");
                log.Error(exp.Message);
                throw;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Returns the text that is stored in the cache for the passed id resource.
        ///     Note: Resources can be marked with a leading @. This can avoid them 
        ///     from being overwriten by a resource importer.
        /// </summary>
        /// <param name="id">Resource id</param>
        /// <returns>Text if exist. If the text doesn't exist the id or a marked id will be returned.</returns>
        public override string GetText(string id)
        {
            //Check cache
            if (_cachedTexts.ContainsKey(id))
            {
                //Return cached text
                return _cachedTexts[id];
            }
            //Search language text
            var text = _texts.SingleOrDefault(c => c.Id == id.ToUpper());
            //Database text?
            if (text == null)
            {
                //Raise missing string event
                RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.ETextResource, id);
                // An unknown id comes back unchanged and is not cached. Each later call queries
                // the database again and raises the event again.
                return id;
            }
            //German?
            if (_culture.TwoLetterISOLanguageName.ToUpper() == "DE")
            {
                //No german text?
                if (string.IsNullOrEmpty(text.TextGerman))
                {
                    RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.ETextResource, id);
                    // With a German culture there is no fallback to the English text; an empty
                    // German text returns a marked id with the "_007" suffix. Nothing is cached,
                    // so the event fires again on every call for this id.
                    return "@" + id + "_007";
                }
                //For future uses remember the german
                _cachedTexts.Add(id, text.TextGerman);
                //Return the german
                return text.TextGerman;
            }
            //find the english text 
            if (string.IsNullOrEmpty(text.TextEnglish))
            {
                //Return the missing string stuff
                if (string.IsNullOrEmpty(text.TextGerman))
                {
                    //Raise missing string event
                    RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.ETextResource, id);
                    // For every non-German culture the English text wins and the German text is
                    // the fallback. Only when both are empty is the id returned with the "_009"
                    // suffix, and it is not cached.
                    return "@" + id + "_009";
                }
                //For future uses remember the german
                _cachedTexts.Add(id, text.TextGerman);
                //Return the german
                return text.TextGerman;
            }
            //For future uses remember the english
            _cachedTexts.Add(id, text.TextEnglish);
            //Return english
            return text.TextEnglish;
        }

        /// <summary>
        ///     Returns the file path that is stored in the cache for the passed id resource.
        ///     Note: Resources can be marked with a leading @. This can avoid them 
        ///     from being overwriten by a resource importer.
        /// </summary>
        /// <param name="id">Resource id</param>
        /// <returns>File path if exist. If the file doesn't exist the id or a marked id will be returned.</returns>
        public override string GetFile(string id)
        {
            //Check cache
            if (_cachedFiles.ContainsKey(id))
            {
                //Return cached file
                return _cachedFiles[id];
            }
            //Search language text
            string fullPath;
            LangFileItem file;
            try
            {
                // Single throws both when no row matches and when several do. The catch below
                // treats both cases as a missing resource.
                file = _files.Where(c => c.Id == id.ToUpper()).Single();
            }
            catch
            {
                //Raise missing string event
                RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.EFileResource, id);
                return id;
            }
            //English?
            if (_culture.TwoLetterISOLanguageName.ToUpper() == "EN")
            {
                //No english text?
                if (string.IsNullOrEmpty(file.TextEnglish))
                {
                    //No german text?
                    if (string.IsNullOrEmpty(file.TextGerman))
                    {
                        //Raise missing string event
                        RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.EFileResource, id);
                        // Unlike GetText, only an English culture prefers the English path here.
                        // Every other culture takes the German-only branch below.
                        return "@" + id + "_009";
                    }
                    //Build path
                    fullPath = Path.Combine(Path.GetDirectoryName(_databasePath) ?? throw new InvalidOperationException("Invalid database path!"), file.TextGerman);
                    //For future uses remember the file
                    _cachedFiles.Add(id, fullPath);
                    //Return the file path
                    return fullPath;
                }
                //Build path
                fullPath = Path.Combine(Path.GetDirectoryName(_databasePath) ?? throw new InvalidOperationException("Invalid database path!"), file.TextEnglish);
                //For future uses remember the file
                _cachedFiles.Add(id, fullPath);
                //Return the file path
                return fullPath;
            }
            //No german text?
            if (string.IsNullOrEmpty(file.TextGerman))
            {
                //Raise missing string event
                RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.EFileResource, id);
                // Under a non-English culture the English path is never used. An empty German path
                // returns the id with the "_007" suffix and is not cached.
                return "@" + id + "_007";
            }
            //Build path
            fullPath = Path.Combine(Path.GetDirectoryName(_databasePath) ?? throw new InvalidOperationException("Invalid database path!"), file.TextGerman);
            //For future uses remember the file
            _cachedFiles.Add(id, fullPath);
            //Return the file path
            return fullPath;
        }

        /// <summary>
        ///     This method clears the string and image cache.
        /// </summary>
        public override void ClearCache()
        {
            // After clearing, every id is read from the database again on its next lookup.
            _cachedTexts.Clear();
            _cachedImages.Clear();
            _cachedFiles.Clear();
        }

        /// <summary>
        ///     Returns the image.
        /// </summary>
        /// <param name="id">Resource id.</param>
        /// <returns>Image if exist. If the image doesn't exist null will be returned.</returns>
        public override Image GetImage(string id)
        {
            //Check cache
            if (_cachedImages.ContainsKey(id))
            {
                //Return cached text
                return _cachedImages[id];
            }
            //Search language text
            LangImageItem image;
            try
            {
                // As in GetFile, zero or several matching rows end in the catch, so the method
                // returns null instead of throwing.
                image = _images.Where(c => c.Id == id.ToUpper()).Single();
            }
            catch
            {
                //Raise missing string event
                RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.EImageResource, id);
                return null;
            }
            //English?
            if (_culture.TwoLetterISOLanguageName.ToUpper() == "EN")
            {
                //No english text?
                if (string.IsNullOrEmpty(image.TextEnglish))
                {
                    //No german text?
                    if (string.IsNullOrEmpty(image.TextGerman))
                    {
                        //Raise missing string event
                        RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.EImageResource, id);
                        // A missing image yields null, not a marked id, so callers must check for
                        // null.
                        return null;
                    }
                    //Create image
                    var german = new Bitmap(Path.Combine(Path.GetDirectoryName(_databasePath), image.TextGerman));
                    //For future uses remember the image
                    //English not exists, it's save to store it in the machine language cach. This makes the methode faster for future usage.
                    _cachedImages.Add(id, german);
                    //Return the image
                    return german;
                }
                //Create image
                var english = new Bitmap(Path.Combine(Path.GetDirectoryName(_databasePath), image.TextEnglish));
                //For future uses remember the image
                _cachedImages.Add(id, english);
                //Return the image
                return english;
            }
            //No german text?
            if (string.IsNullOrEmpty(image.TextGerman))
            {
                //Raise missing string event
                RaiseOnResourceIsMissing(this, ResourceIsMissingArgs.ResourceType.EImageResource, id);
                // Non-English cultures only read the German path, and nothing is cached when it is
                // empty.
                return null;
            }
            //Create image
            var bitmap = new Bitmap(Path.Combine(Path.GetDirectoryName(_databasePath), image.TextGerman));
            //For future uses remember the image
            _cachedImages.Add(id, bitmap);
            //Return the image
            return bitmap;
        }

        #endregion

        #region Private Methods

        //CHanges and resource in the database
        private bool UpdateResource(object resource, string id, string value)
        {
            // After the branch below, item holds the tracked row, whose language column is then
            // overwritten: the column the getter reads for this culture. Texts are written to
            // TextEnglish for every culture but German (as GetText reads them); images and files
            // to TextEnglish only for an English culture.
            IResourceItem item;
            //Get resource
            if (resource is Table<LangTextItem>)
            {
                //Get resource
                try
                {
                    // The cache entry is removed only after exactly one row was found. If the
                    // lookup fails, the old cached value stays in place.
                    item =
                        _texts.Where(element => element.Id == id.ToUpper()).Single();
                    //First remove cached string
                    _cachedTexts.Remove(id);
                }
                catch
                {
                    // A missing or duplicated id reports false; the database and the cache are
                    // left unchanged.
                    return false;
                }
            }
            else if (resource is Table<LangImageItem>)
            {
                //Get resource
                try
                {
                    item =
                        _images.Where(element => element.Id == id.ToUpper()).Single();
                    //First remove cached string
                    _cachedImages.Remove(id);
                }
                catch
                {
                    return false;
                }
            }
            else if (resource is Table<LangFileItem>)
            {
                //Get resource
                try
                {
                    item =
                        _files.Where(element => element.Id == id.ToUpper()).Single();
                    //First remove cached string
                    _cachedFiles.Remove(id);
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                // Only the three table instances of this class are accepted. Any other object is a
                // caller error and throws.
                throw new ArgumentOutOfRangeException("resource", "Invalid resource!");
            }
            //Check resource
            if (item == null)
            {
                //Error in string
                return false;
            }
            //English?
            if (resource is Table<LangTextItem> ? _culture.TwoLetterISOLanguageName.ToUpper() != "DE" : _culture.TwoLetterISOLanguageName.ToUpper() == "EN")
            {
                //Set string
                item.TextEnglish = value;
                //Save changes
                _dataContext.SubmitChanges();
                //Success
                return true;
            }
            //Set string
            item.TextGerman = value;
            //Save changes
            _dataContext.SubmitChanges();
            //Success
            return true;
        }

        /// <summary>
        ///     Sets or adds an text resource in the cache of the resource service. The implementatino inside the resource service
        ///     decides if the text is stored persistant or not.
        /// </summary>
        /// <param name="id">Resource id.</param>
        /// <param name="value">Text value.</param>
        /// <returns>True or False</returns>
        public override bool SetText(string id, string value)
        {
            //Send message to core function
            return UpdateResource(_texts, id, value);
        }

        /// <summary>
        ///     Sets or adds an image resource in the cache of the resource service. The implementatino inside the resource service
        ///     decides if the image is stored persistant or not.
        /// </summary>
        /// <param name="id">Resource id.</param>
        /// <param name="value">Image to store.</param>
        /// <returns>True or False</returns>
        public override bool SetImage(string id, string value)
        {
            //Send message to core function
            return UpdateResource(_images, id, value);
        }

        /// <summary>
        ///     Sets or adds an text resource in the cache of the resource service. The implementatino inside the resource service
        ///     decides if the text is stored persistant or not.
        /// </summary>
        /// <param name="id">Resource id.</param>
        /// <param name="value">File path.</param>
        /// <returns>True or False</returns>
        public override bool SetFile(string id, string value)
        {
            //Send message to core function
            return UpdateResource(_files, id, value);
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        ///     Free objects.
        /// </summary>
        /// <param name="isDisposing">Not false.</param>
        protected override void Dispose(bool isDisposing)
        {
            //Any call
            if (!isDisposing || _disposed) return;
            //Clean up
            _dataContext.Dispose();
            // The context is disposed before the connection it was built on is closed and
            // disposed.
            _connection.Close();
            _connection.Dispose();
            // Together with _disposed, the nulled fields keep a second Dispose call from closing
            // anything twice.
            _dataContext = null;
            _connection = null;
            //Dispose
            _disposed = true;
        }

        /// <summary>
        ///     Disposing objects.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            // Cleanup has already run, so a finalizer would have nothing left to do.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
