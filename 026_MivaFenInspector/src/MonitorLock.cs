using System.Threading;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Thin lock wrapper; every Enter must be followed by an Exit on the same thread, as
    /// Monitor requires.
    /// </summary>
    internal class MonitorLock
    {
        private readonly object syncRoot = new object();

        public static MonitorLock Create()
        {
            return new MonitorLock();
        }

        public void Destroy()
        {
        }

        public void Enter()
        {
            Monitor.Enter(syncRoot);
        }

        public void Exit()
        {
            Monitor.Exit(syncRoot);
        }
    }
}
