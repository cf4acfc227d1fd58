using SPIGenTool;

namespace RestService
{
    using Microsoft.Owin.StaticFiles.ContentTypes;

    public class FlashContentTypeProvider : IContentTypeProvider
    {
        /// <summary>
        /// Always returns true, so every file from the flash image gets a type. Unrecognised types
        /// fall back to application/octet-stream.
        /// </summary>
        public bool TryGetContentType(string subpath, out string contentType)
        {
            switch (SpiFileContent.GetContentType( subpath))
            {
                case ContentType.HTML:
                case ContentType.HTM:
                    contentType = "text/html";
                    break;
                case ContentType.CSS:
                    contentType = "text/css";
                    break;
                case ContentType.GIF:
                    contentType = "image/gif";
                    break;
                case ContentType.JPEG:
                    contentType = "image/jpeg";
                    break;
                case ContentType.PNG:
                    contentType = "image/png";
                    break;
                case ContentType.JSON:
                    contentType = "text/javascript";
                    break;
                case ContentType.ICON:
                    contentType = "image/x-icon";
                    break;
                default:
                    contentType = "application/octet-stream";
                    break;
            }
            return true;            
        }
    }
}
