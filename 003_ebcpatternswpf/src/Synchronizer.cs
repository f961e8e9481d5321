/*
 * Runs a call on the thread that created the Synchronizer: the constructor captures that thread's
 * Dispatcher, and Process, called from any thread, runs Result through Dispatcher.Invoke and
 * blocks until it returns.
 */
using System;
using System.Windows.Threading;

namespace ebcpatterns.wpf
{
    public class Synchronizer
    {
        readonly Dispatcher dispatcher;
        /// <summary>
        /// Construct this on the UI thread if Result handlers must run there.
        /// </summary>
        public Synchronizer() 
        {
            dispatcher = Dispatcher.CurrentDispatcher;
        }

        public event Action Result;
        public void Process()
        {
            dispatcher.Invoke(new Action(() =>
            {
                Result();
            }));
        }
    }
    public class Synchronizer<T>
    {
        readonly Dispatcher dispatcher;
        public Synchronizer()
        {
            dispatcher = Dispatcher.CurrentDispatcher;
        }

        public event Action<T> Result;
        public void Process(T t)
        {
            dispatcher.Invoke(new Action(() =>
            {
                Result(t);
            }));
        }
    }
}
