using System;
using System.Threading;
using System.Windows.Forms;

namespace Matrox.PowerDesk
{
    /// <summary>
    /// Runs a delegate on a new single-threaded apartment thread and waits for it.
    /// </summary>
    public class STA
    {
        public static void Invoke(ThreadStart start)
        {
            Exception error = null;
            Thread thread = new Thread(delegate()
            {
                try
                {
                    start();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // The caller sees the delegate's failure as its own.
            if (error != null)
                throw error;
        }
    }

    /// <summary>
    /// One long-lived UI thread with a message loop; windows created there outlive the caller.
    /// </summary>
    public class SingletonThread
    {
        private static Control mInvoker = null;
        private static object mLock = new object();

        public static object Invoke(Delegate method, params object[] args)
        {
            lock (mLock)
            {
                if (mInvoker == null)
                {
                    ManualResetEvent ready = new ManualResetEvent(false);
                    Thread thread = new Thread(delegate()
                    {
                        mInvoker = new Control();
                        mInvoker.CreateControl();
                        ready.Set();
                        Application.Run();
                    });
                    thread.IsBackground = true;
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    ready.WaitOne();
                }
            }
            return mInvoker.Invoke(method, args);
        }
    }
}
