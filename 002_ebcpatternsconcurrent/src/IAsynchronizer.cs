using System;

namespace ebcpatterns.concurrent
{
  /// <summary>
  /// Describes an object that asynchronously completes a unit of work when
  /// Process is called, and when finished, provides a Result event to which
  /// a handler can be attached.
  /// 
  /// The signature for handlers for this event does not provide any of the
  /// results produced by the service or by the Asynchronizer.
  /// </summary>
  public interface IAsynchronizer
  {
    /// <summary>
    /// Starts the work and returns without waiting for it; completion is signalled only through
    /// Result, so attach handlers before calling.
    /// </summary>
    void Process();
    event Action Result;
  }
}
