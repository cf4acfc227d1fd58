/*
 * Opens a file once, in the constructor, and records the outcome in FileState instead of throwing,
 * so callers must check FileCanBeUsed before using FileStream. Subclasses choose the FileMode and
 * work through the protected stream. Dispose closes the stream and marks the wrapper
 * Uninitialized.
 */
using TorvoTo.JallaFen.LogConverter.Misc;

namespace TorvoTo.JallaFen.LogConverter.Models.FileWrappers;

public abstract class FileWrapper : IDisposable
{
    #region Fields
    private string _filePath;
    private FileState _fileState;
    private FileStream? _fileStream;
    #endregion

    #region Properties
    public string FilePath { get => _filePath; private set { _filePath = value; } }
    public FileState FileState { get => _fileState; private set { _fileState = value; } }
    
    /// <summary>
    /// Only Ready counts, so every error state, and the Uninitialized state after Dispose, make
    /// this false.
    /// </summary>
    public bool FileCanBeUsed => FileState == FileState.Ready;
    protected FileStream? FileStream { get => _fileStream; private set { _fileStream = value; } }
    #endregion

    #region Methods

    #region Init
    public FileWrapper(string filePath, FileMode fileMode)
    {
        FilePath = filePath;

        try
        {
            FileStream = File.Open(filePath, fileMode);
            FileState = FileState.Ready;
        }
        catch (FileNotFoundException)
        {
            FileState = FileState.ErrorNotExist;
            FileStream = default;
        }
        catch (IOException e) when ((e.HResult & 0x0000FFFF) == 32)
        {
            // Reached only when the low 16 bits of the HResult equal 32. FileNotFoundException is
            // caught first because it is itself an IOException, and other IOExceptions fall
            // through to the general catch.
            FileState = FileState.ErrorFileInUse;
            FileStream = default;
        }
        catch (Exception)
        {
            FileState = FileState.ErrorUnknown;
            FileStream = default;
        }
    }
    #endregion

    #region Dispose
    public virtual void Dispose()
    {
        FileStream?.Dispose();
        FileStream = default;
        
        FileState = FileState.Uninitialized;
    }
    #endregion

    #endregion
}
