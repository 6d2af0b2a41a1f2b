/*
 * Runs actions on Unity's main thread that may be queued from any thread: QueueOnMainThread adds
 * them to a shared queue, and each Update drains it in arrival order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LorvaTor
{
    public class DoOnMainThread : Singleton<DoOnMainThread>
    {
        /// <summary>
        /// Static, so every caller shares one queue whatever the instance; each Enqueue and Dequeue
        /// takes a lock on it.
        /// </summary>
        private static readonly Queue<Action> tasks = new Queue<Action>();

        public void Init() { }
        
        private void Update()
        {
            HandleTasks();
        }
        
        void HandleTasks() {
            while (tasks.Count > 0)
            {
                Action task = null;
                // Dequeue the task to execute.
                lock (tasks)
                {
                    if (tasks.Count > 0) // Re-check, might've changed.
                        task = tasks.Dequeue();
                }
            
                // Processing an event.
                task.InvokeSafe();
            }
        }

        public static void QueueOnMainThread(Action task)
        {
            lock (tasks)
            {
                tasks.Enqueue(task);
            }
        }

    }
}
