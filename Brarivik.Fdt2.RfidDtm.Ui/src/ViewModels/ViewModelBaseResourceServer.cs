/*
 * Base view model that opens a resource database in a repositories folder and releases it again.
 * Initialize checks that the folder exists, creates the resource server once, and subscribes a
 * handler that logs each missing resource as a warning. CleanUp unsubscribes that handler,
 * disposes the server and clears the field. Dispose only disposes the server.
 */
using log4net;
using System;
using System.IO;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
    internal class ViewModelBaseResourceServer : Brarivik.Model.Ui.BaseViewModel.BaseViewModel, IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelBaseResourceServer));

        protected IResourceServer _resourceServer;
        protected string _pathToRepositories;

        public ViewModelBaseResourceServer() : base()
        {
            _pathToRepositories = string.Empty;

            // Uses the UI culture of the thread that constructs the view model.
            this.SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
        }

        public virtual void Initialize(string repositoriesPath)
        {
            if (!Directory.Exists(repositoriesPath))
                throw new DirectoryNotFoundException("repositoriesPath");

            _pathToRepositories = repositoriesPath;

            // Later calls keep the existing server, so a new path takes effect only after CleanUp
            // has cleared the field.
            if (_resourceServer == null)
            {
                _resourceServer = new ResourceServer(System.IO.Path.Combine(_pathToRepositories, "TE_RFIDRes.db"), _language);
                _resourceServer.OnResourceIsMissing += OnResourceIsMissing;
            }
        }

        protected void OnResourceIsMissing(object sender, ResourceIsMissingArgs e)
        {
            log.Warn("Resource is missing! (" + e.ID + "/" + e.TypeOfResource.ToString() + ")");
        }

        public void CleanUp()
        {
            if (_resourceServer == null)
                return;

            // Unsubscribing before disposal removes the server's reference to this view model, and
            // clearing the field lets Initialize create a new server.
            _resourceServer.OnResourceIsMissing -= OnResourceIsMissing;
            _resourceServer.Dispose();
            _resourceServer = null;
        }


        private bool _isDisposed;

        protected virtual void Dispose(bool disposing)
        {
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Unlike CleanUp, this leaves the handler attached and the field set.
                _resourceServer?.Dispose();
            }

            _isDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
