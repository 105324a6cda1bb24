/*
 * Holds two settable int properties, SaveOptions and BuildProcess, both starting at zero.
 */
namespace MivaFen.Win
{
    internal class ReferenceQueue
    {
        public ReferenceQueue()
        {
        }
        internal int SaveOptions
        {
            get;
            set;
        }
        internal int BuildProcess
        {
            get;
            set;
        }
    }
}
