// Stands in for Firebase.Extensions: continuations that run on Unity's main thread, through the
// SynchronizationContext the engine installs on its frame thread (run at once when there is none).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task i_Task, Action<Task> i_Continuation)
        {
            return i_Task.ContinueWith(i_Continuation, CancellationToken.None, ContinuationOptions(), MainThreadScheduler());
        }

        public static Task ContinueWithOnMainThread<T>(this Task<T> i_Task, Action<Task<T>> i_Continuation)
        {
            return i_Task.ContinueWith(i_Continuation, CancellationToken.None, ContinuationOptions(), MainThreadScheduler());
        }

        /// <summary>
        /// The engine's context when the call is made on its frame thread; the default scheduler
        /// otherwise.
        /// </summary>
        private static TaskScheduler MainThreadScheduler()
        {
            return SynchronizationContext.Current != null
                ? TaskScheduler.FromCurrentSynchronizationContext()
                : TaskScheduler.Default;
        }

        /// <summary>
        /// Through the engine's context the continuation is always posted (it runs at the frame's
        /// posts step); with no context it runs at once on the completing thread.
        /// </summary>
        private static TaskContinuationOptions ContinuationOptions()
        {
            return SynchronizationContext.Current != null
                ? TaskContinuationOptions.None
                : TaskContinuationOptions.ExecuteSynchronously;
        }
    }
}
