using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// One entry of a StreamConverter record: a big-endian 16-bit value.
    /// </summary>
    internal class ClassModule : ViewCollection
    {
        private ushort value;

        internal ClassModule()
        {
            base.dataLength = 2;
        }

        /// <summary>
        /// A limit above zero flags an entry that claims more bytes than the stream holds, as the
        /// other records do; reading still goes on.
        /// </summary>
        internal static ClassModule Create(Stream stream, int streamLimit)
        {
            ClassModule content = new ClassModule();
            if (streamLimit > 0)
            {
                content.BatchBuild = stream.Position + streamLimit > stream.Length;
            }

            content.value = UpdateAddin(stream, ref content.uriToken);
            return content;
        }
    }
}
