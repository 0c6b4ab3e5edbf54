// Stand-in for Silverlight's UI thread dispatcher: one queue that the host (or a test) pumps until it is empty.
using System;
using System.Collections.Generic;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        readonly Queue<Action> queue = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            lock (queue) queue.Enqueue(a);
        }

        public void BeginInvoke(Delegate d, params object[] args)
        {
            BeginInvoke(() => d.DynamicInvoke(args));
        }

        /// <summary>Runs queued work, including work queued while running, until the queue is empty (or maxItems ran).</summary>
        public int ProcessQueue(int maxItems = int.MaxValue)
        {
            int n = 0;
            while (n < maxItems)
            {
                Action a;
                lock (queue)
                {
                    if (queue.Count == 0) break;
                    a = queue.Dequeue();
                }
                a();
                n++;
            }
            return n;
        }
    }
}

namespace System.Windows
{
    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Threading.Dispatcher Dispatcher { get; } = new Threading.Dispatcher();
    }
}
