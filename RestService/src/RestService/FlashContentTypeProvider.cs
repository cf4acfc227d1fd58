/*
 * Maps the SPI tool's classification of a requested path to a MIME type for the OWIN static file
 * middleware.
 */
using SPIGenTool;

namespace RestService
{
    using Microsoft.Owin.StaticFiles.ContentTypes;

    public class FlashContentTypeProvider : IContentTypeProvider
    {
        public bool TryGetContentType(string subpath, out string contentType)
        {
            // The classification comes entirely from SpiFileContent.GetContentType; this method
            // only translates its result.
            switch (SpiFileContent.GetContentType( subpath))
            {
                case ContentType.WEBSERVER_PAGE_TYPE_HTML:
                    contentType = "text/html";
                    break;
                case ContentType.WEBSERVER_PAGE_TYPE_CSS:
                    contentType = "text/css";
                    break;
                case ContentType.WEBSERVER_PAGE_TYPE_GIF:
                    contentType = "image/gif";
                    break;
                case ContentType.WEBSERVER_PAGE_TYPE_JPEG:
                    contentType = "image/jpeg";
                    break;
                case ContentType.WEBSERVER_PAGE_TYPE_PNG:
                    contentType = "image/png";
                    break;
                case ContentType.WEBSERVER_PAGE_TYPE_JS:
                    contentType = "text/javascript";
                    break;
                case ContentType.WEBSERVER_PAGE_TYPE_ICO:
                    contentType = "image/x-icon";
                    break;
                // Any other classification is served as generic binary content.
                default:
                    contentType = "application/octet-stream";
                    break;
            }
            // Always reports success, so the middleware never rejects a file because its type is
            // unknown.
            return true;            
        }
    }
}
