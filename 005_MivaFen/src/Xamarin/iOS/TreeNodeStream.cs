/*
 * Feeds data into a TreeNodeScope that is bound to the wrapped stream, either from another stream
 * in 16 KB chunks or from a byte range, then finishes the scope and rewinds the stream.
 */
using System.IO;

namespace MivaFen.Xamarin.iOS
{
    class TreeNodeStream
    {
        private Stream m_Stream;
        private TreeNodeScope m_Scope;
        private byte[] m_Buffer = new byte[0x4000];
        internal TreeNodeStream(Stream stream)
        {
            m_Stream = stream;

            m_Scope = new TreeNodeScope(stream, ConnectionSite.nodeInitialized, TreeNodeHelper.parentCancel);
        }
        internal void Append(System.IO.Stream stream)
        {

            int readLen = stream.Read(m_Buffer, 0, m_Buffer.Length);
            while (readLen > 0)
            {
                m_Scope.CloseMenuItem(m_Buffer, 0, readLen);
                readLen = stream.Read(m_Buffer, 0, m_Buffer.Length);
            }
        }
        internal void Append(byte[] data, int offset, int count)
        {
            m_Scope.CloseMenuItem(data, offset, count);
        }
        /// <summary>
        /// Call after the last Append. The wrapped stream is set back to position 0, so it must
        /// support seeking.
        /// </summary>
        internal void Finish()
        {
            m_Scope.BuildFile();
            m_Scope.UpdateGroup();
            m_Stream.Position = 0;
        }
    }

}
