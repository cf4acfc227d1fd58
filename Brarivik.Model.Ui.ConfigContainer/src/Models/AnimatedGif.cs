using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Threading;

namespace Brarivik.Model.Ui.ConfigContainer.Models
{
  /// <summary>
  /// Image control that plays a GIF from this assembly's resources. Each GDI+ frame is copied into
  /// a WPF BitmapSource whenever the GIF advances.
  /// </summary>
  internal class AnimatedGif : System.Windows.Controls.Image, IDisposable
  {
    #region " -- Member Variables --"

    private Bitmap _bitmap;
    private BitmapSource _bitmapSource;
    private string _gifSource;
    private bool _isDisposed = false;

    #endregion

    #region " - Dll Imports -"

    /// <summary>
    /// Deletes a GDI object referenced by a given handle. Used to dispose the handle that is created in the GetHbitmap method.
    /// </summary>
    /// <param name="hObject"></param>
    /// <returns></returns>
    [DllImport("gdi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    static extern bool DeleteObject(IntPtr hObject);

    #endregion

    #region " - Constructors -"

    /// <summary>
    /// Constructor. This control inherits from image.
    /// </summary>
    public AnimatedGif()
    {
    }

    #endregion

    #region " -- Properties --"

    /// <summary>
    /// Gets or sets the gif source. Setting this will call the SetupGifImage method.
    /// </summary>
    public string GifSource
    {
      get { return _gifSource; }
      set
      {
        _gifSource = value;
        // Assigning a source loads the GIF and starts the animation at once. A null or empty value
        // leaves the current image as it is.
        SetupGifImage();
      }
    }

    #endregion

    #region " -- Private Methods --"

    /// <summary>
    /// On initialized add loaded, unloaded events.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnInitialized(System.EventArgs e)
    {
      base.OnInitialized(e);
      // Loaded loads the GIF again and restarts it, and Unloaded stops it, so the animation runs
      // only while the control is in the visual tree.
      Loaded += AnimatedGIFControl_Loaded;
      Unloaded += AnimatedGIFControl_Unloaded;
    }

    private void SetupGifImage()
    {
      if (string.IsNullOrEmpty(GifSource))
      {
        return;
      }

      // The path is resolved as a component resource of this assembly, whichever application hosts
      // the control.
      StreamResourceInfo info = Application.GetResourceStream(new Uri($"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/{GifSource}", UriKind.Absolute));

      if (info != null)
      {
        if (_bitmap != null)
        {
          StopAnimate();
          _bitmap.Dispose();
        }

        _bitmap = new Bitmap(info.Stream);

        // The control takes on the GIF's pixel size.
        this.Width = _bitmap.Width;
        this.Height = _bitmap.Height;

        _bitmapSource = GetBitmapSource();
        this.Source = _bitmapSource;

        StartAnimate();
      }
    }


    private void AnimatedGIFControl_Loaded(object sender, RoutedEventArgs e)
    {
      SetupGifImage();
    }

    private void AnimatedGIFControl_Unloaded(object sender, RoutedEventArgs e)
    {
      StopAnimate();
    }

    #endregion

    #region " -- Public Methods --"

    /// <summary>
    /// Start the animation.
    /// </summary>
    public void StartAnimate()
    {
      ImageAnimator.Animate(_bitmap, OnFrameChanged);
    }

    /// <summary>
    /// Stop the animation
    /// </summary>
    public void StopAnimate()
    {
      ImageAnimator.StopAnimate(_bitmap, OnFrameChanged);
    }

    #endregion

    private void OnFrameChanged(object sender, EventArgs e)
    {
      // ImageAnimator reports frame changes from its own timer thread, and Source can only be set
      // on the dispatcher thread.
      this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(FrameUpdatedCallback));
    }

    /// <summary>
    /// Updates the image with the current GIF frame.
    /// </summary>
    private void FrameUpdatedCallback()
    {
      if (_isDisposed)
      {
        return;
      }

      // Moves the bitmap to the current frame before it is copied.
      ImageAnimator.UpdateFrames();

      if (_bitmapSource != null)
      {
        _bitmapSource.Freeze();
      }

      //Convert the bitmap to a BitmapSource that can be displayed in WPF.
      _bitmapSource = GetBitmapSource();
      this.Source = _bitmapSource;
      this.InvalidateVisual();
    }

    /// <summary>
    /// Converts a Bitmap to a BitmapSource.
    /// </summary>
    /// <returns></returns>
    private BitmapSource GetBitmapSource()
    {
      IntPtr handle = IntPtr.Zero;

      try
      {
        // GetHbitmap creates a GDI handle for every frame. WPF copies the pixels from it, so the
        // handle is deleted in finally to avoid leaking one handle per frame.
        handle = _bitmap.GetHbitmap();
        _bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
      }
      finally
      {
        if (handle != IntPtr.Zero)
        {
          DeleteObject(handle);
        }
      }

      return _bitmapSource;
    }

    /// <summary>
    /// Disposes the AnimatedGifControl.
    /// </summary>
    /// <param name="isDisposing"></param>
    protected virtual void Dispose(bool isDisposing)
    {
      // Only the first call with isDisposing set releases anything, so later calls do nothing.
      if (isDisposing == true && _isDisposed == false)
      {
        if (_bitmap != null)
        {
          StopAnimate();
          _bitmap.Dispose();
        }

        this._gifSource = string.Empty;
        this._isDisposed = true;
      }
    }

    #region " -- Interface Requirements --"

    /// <summary>
    /// Disposes the object and suppresses its finalization.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
