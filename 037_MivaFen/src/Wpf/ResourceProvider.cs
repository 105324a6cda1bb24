/*
 * A plain record holding an int, a PaneSet and a bool. ConditionAttribute's factory methods build
 * these records and keep them on its stack; the bool is false when the record is built through
 * GenerateIcon.
 */
namespace MivaFen.Wpf
{
    internal class ResourceProvider
    {
        private int m_AttachEmulator;
        private PaneSet m_LoadDisk;
        private bool m_ConnectPath;

        public ResourceProvider()
        {
        }

        internal int AttachEmulator
        {
            get { return m_AttachEmulator; }
            set { m_AttachEmulator = value; }
        }

        internal PaneSet LoadDisk
        {
            get { return m_LoadDisk; }
            set { m_LoadDisk = value; }
        }

        internal bool ConnectPath
        {
            get { return m_ConnectPath; }
            set { m_ConnectPath = value; }
        }
    }
}
