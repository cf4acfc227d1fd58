using System;
using System.Windows.Media;
using Brarivik.Fdt2.RfidDtm.Ui.Models;

namespace Brarivik.Fdt2.RfidDtm.Ui.Entities
{
    /// <summary>One line of the log list.</summary>
    public class LogEntry
    {
        public DateTime TimeStamp { get; set; } = DateTime.Now;

        public ELogType LogType { get; set; }

        public string Message { get; set; }

        public ImageSource Image { get; set; }
    }

    /// <summary>A toolbar action the screen asks its host to carry out.</summary>
    public class ActionRequestEventArgs : EventArgs
    {
        public ERfidBasicCommandAction Action { get; set; }

        public bool IsChecked { get; set; }

        public object Data { get; set; }

        public int CustomActionId { get; set; }
    }
}
