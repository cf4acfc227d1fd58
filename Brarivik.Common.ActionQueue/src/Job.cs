/*
 * Pairs an action with the argument ActionQueue passes to it when run.
 */
using System;
namespace Brarivik.Common.ActionQueue
{
 public class Job<T>
 {
  public Action<T> Action { get; set; }
  public T Argument { get; set; }
 }
}
