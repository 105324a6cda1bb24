/*
 * Builds a StreamConverter from a stream: the value UpdateAddin returns sizes an array of
 * ClassModule entries, which are then created in order from the same stream.
 */
using System.IO;

namespace MivaFen.Inspector
{
    internal class StreamConverter : ViewCollection
    {
        internal StreamConverter()
        { }
        internal ushort EntryCount
        {
            get
            {
                return m_entryCount;
            }

            set
            {
                m_entryCount = value;
            }
        }

        internal ClassModule[] Entries
        {
            get
            {
                return m_entries;
            }

            set
            {
                m_entries = value;
            }
        }
        private ushort m_entryCount;

        private ClassModule[] m_entries;
        internal static StreamConverter Create(Stream stream, int streamLimit)
        {
            StreamConverter content = new StreamConverter();

            // A limit of zero or less skips this check and leaves BatchBuild unset; e.g. position
            // 90, limit 20, length 100 gives 110 > 100, so true.
            if (streamLimit > 0)
            {
                content.BatchBuild = stream.Position + streamLimit > stream.Length ? true : false;
            }

            content.m_entryCount = UpdateAddin(stream, ref content.uriToken);
            content.m_entries = new ClassModule[content.m_entryCount];

            for (int i = 0; i < content.m_entryCount; i++)
            {
                // Entries get limit 0, so their own BatchBuild check is skipped.
                content.m_entries[i] = ClassModule.Create(stream, 0);
            }

            return content;
        }
    }
}
