/*
 * Holds five values of unrelated types behind plain get and set properties, with no checks and no
 * logic of its own.
 */
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    internal class ResourceInfo
    {
        private FileHelper m_currentBytes;

        private PackageDictionary m_leftBytes;

        private uint m_upBytes;

        private double m_upLeftBytes;

        private int m_prevRowFilter;

        /// <summary>
        /// Leaves every field at its default, so the reference properties return null and the
        /// numeric ones return zero until they are set.
        /// </summary>
        internal ResourceInfo()
        {
        }

        internal FileHelper CurrentBytes
        {
            get
            {
                return m_currentBytes;
            }
            set
            {
                m_currentBytes = value;
            }
        }

        internal PackageDictionary LeftBytes
        {
            get
            {
                return m_leftBytes;
            }
            set
            {
                m_leftBytes = value;
            }
        }

        internal uint UpBytes
        {
            get
            {
                return m_upBytes;
            }
            set
            {
                m_upBytes = value;
            }
        }

        internal double UpLeftBytes
        {
            get
            {
                return m_upLeftBytes;
            }
            set
            {
                m_upLeftBytes = value;
            }
        }

        internal int PrevRowFilter
        {
            get
            {
                return m_prevRowFilter;
            }
            set
            {
                m_prevRowFilter = value;
            }
        }
    }
}
