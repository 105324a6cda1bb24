/*
 * A mutable pair of ints stored in ProjectProvider's fixed array. ProjectProvider.GenerateIcon
 * sets both values together.
 */
namespace MivaFen.Wpf
{
    class DockingPaneProvider
    {
        private int m_GenerateIcon;
        private int m_AttachEmulator;

        public DockingPaneProvider()
        {
        }

        internal int GenerateIcon
        {
            get { return m_GenerateIcon; }
            set { m_GenerateIcon = value; }
        }

        internal int AttachEmulator
        {
            get { return m_AttachEmulator; }
            set { m_AttachEmulator = value; }
        }
    }
}
