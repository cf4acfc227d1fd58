/*
 * Event data for a user level change, and for a login attempt, carrying the toolbar command
 * involved and whether the attempt succeeded.
 */
using System;

namespace Brarivik.Model.Ui.ConfigContainer.Models
{
  public class UserlevelArgs : EventArgs
  {
    public int NewUserLevel { set; get; } = 0;
  }

  internal class UserLoginEventArgs : EventArgs
  {
    public UiToolbarCommand Command { set; get; }
    public bool Successfull { set; get; }

    public UserLoginEventArgs(UiToolbarCommand command, bool success)
    {
      Command = command;
      Successfull = success;
    }
  }
}
