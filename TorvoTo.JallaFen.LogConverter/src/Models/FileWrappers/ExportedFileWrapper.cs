/*
 * Opens a file with FileMode.Create and exposes a StreamWriter over it, created only when the open
 * succeeded.
 */
namespace TorvoTo.JallaFen.LogConverter.Models.FileWrappers;

public class ExportedFileWrapper : FileWrapper
{
    #region Fields
    private readonly StreamWriter _streamWriter;
    #endregion

    #region Properties
    public StreamWriter StreamWriter => _streamWriter;
    #endregion

    #region Methods

    #region Init
    public ExportedFileWrapper(string filePath)
        : base(filePath, FileMode.Create)
    {
        if (FileCanBeUsed)
        {
            _streamWriter = new StreamWriter(FileStream!);
        }
    }
    #endregion

    #region Dispose
    public override void Dispose()
    {
        try
        {
            // This runs before base.Dispose so buffered text is flushed into the still-open
            // stream, and errors are swallowed so the stream is still closed.
            StreamWriter?.Dispose();
        }
        catch { }

        base.Dispose();
    }
    #endregion

    #endregion
}
