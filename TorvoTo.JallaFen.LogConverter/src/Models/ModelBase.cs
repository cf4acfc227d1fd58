/*
 * Base for models that raise PropertyChanged so bound views can refresh.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TorvoTo.JallaFen.LogConverter.Models;

public class ModelBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;
    
    public void IndicatePropertyChanged(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// Assigns and raises the event even when the value is unchanged, and CallerMemberName supplies
    /// the calling property's name.
    /// </summary>
    public void OnPropertyChanged<T>(ref T storage, T value, [CallerMemberName] string? propertyName = default)
    {
        storage = value;
        IndicatePropertyChanged(propertyName!);
    }
}
