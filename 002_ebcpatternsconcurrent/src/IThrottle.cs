/*
 * Declares a contract whose Process takes a T and whose Result event delivers a T, the same shape
 * as IAsynchronizer<T>.
 */
using System;

namespace ebcpatterns.concurrent
{
  public interface IThrottle<T>
  {
    void Process(T t);

    event Action<T> Result;
  }
}
