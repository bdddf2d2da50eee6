/*
 * Names threads when they have no name yet, and builds a barrier task that completes once a set of
 * tasks has finished, one after another. The barrier chains a continuation on each task in turn
 * and names the thread each continuation runs on, which helps when telling threads apart while
 * debugging.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolreVex.Report.Utils
{
    public static class Threading
    {
        public static bool TryToNameThread(Thread thread, string newThreadName)
        {
            // A thread's name can be set only once, so an already named thread is left unchanged
            // and false is returned.
            if (thread.Name == null)
            {
                thread.Name = newThreadName;
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool TryToNameCurrentThread(string newThreadName)
        {
            return TryToNameThread(Thread.CurrentThread, newThreadName);
        }

        /// <summary>
        /// No tasks gives null rather than a completed task. Otherwise the result is always true:
        /// the continuations run on every completion, so faulted or cancelled tasks still release
        /// the barrier and their errors are not passed on.
        /// </summary>
        public static Task<bool> Barrier(string threadName, params Task[] tasks)
        {
            if(tasks.Length == 0)
            {
                return null;
            }
            var tcs = new TaskCompletionSource<bool>();
            BarrierBuilder(threadName, tcs, tasks);
            return tcs.Task;
        }

        /// <summary>
        /// Each level waits for the first task and then recurses on the rest. With base "Load" and
        /// three tasks, the continuations try the names "Load_2", "Load_1" and "Load_0" in turn.
        /// The last continuation sets the result.
        /// </summary>
        private static Task BarrierBuilder(string threadBaseName, TaskCompletionSource<bool> tcs, params Task[] tasks)
        {
            string threadName = threadBaseName + "_" + (tasks.Length - 1).ToString();
            if (tasks.Length == 1)
            {
                return tasks[0].ContinueWith((t) => 
                {
                    TryToNameCurrentThread(threadName);
                    tcs.TrySetResult(true);
                });
            }
            return tasks[0].ContinueWith((t) => 
            {
                TryToNameCurrentThread(threadName);
                var leftTasks = tasks.Skip(1).ToArray();
                BarrierBuilder(threadBaseName, tcs, leftTasks);
            });
        }
    }
}
