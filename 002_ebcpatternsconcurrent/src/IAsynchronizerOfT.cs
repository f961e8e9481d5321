using System;

namespace ebcpatterns.concurrent
{
  /// <summary>
  /// Describes an object that asynchronously completes a unit of work when
  /// Process is called, and when finished, provides a Result event to which
  /// a handler can be attached.
  /// </summary>
  public interface IAsynchronizer<T>
  {
    /// <summary>
    /// The input is handed to asynchronous work; completion arrives later through Result.
    /// </summary>
    void Process(T input);
    /// <summary>
    /// Handlers receive a value of the same type as the input.
    /// </summary>
    event Action<T> Result;
  }
}
