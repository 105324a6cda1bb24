/*
 * A ClientHelper that feeds a Stream to the base reasonMap in chunks. The constructor seeks to a
 * start offset and primes the base with no data. Each EditPage reads into one reused buffer. When
 * a read returns no more than a threshold, EditPage notifies the owner, writes two fixed bytes
 * into the buffer and passes a fixed count instead. endReached, set by CleanConfig and after every
 * EditPage, decides whether owner.lastUri is also called.
 */
using System.IO;

namespace MivaFen.Inspector
{
    class PartitionLoader : ClientHelper
    {
        const int BufferSize = 4096;

        readonly ActionAttribute owner;
        readonly Stream stream;
        /// <summary>
        /// Allocated once and refilled on every EditPage, so data passed to reasonMap is
        /// overwritten by the next read.
        /// </summary>
        readonly byte[] buffer;
        bool endReached;

        public PartitionLoader(ActionAttribute owner, Stream stream)
        {
            this.owner = owner;
            buffer = new byte[AssemblyTypePageScope.ToggleSolution(2725196)];
            this.stream = stream;
            // Seeking from the beginning requires a seekable stream.
            long position = this.stream.Seek(AssemblyTypePageScope.ToggleSolution(2725200), SeekOrigin.Begin);
            reasonMap(null, AssemblyTypePageScope.ToggleSolution(2725208));
        }

        public override void CleanConfig() => endReached = (AssemblyTypePageScope.ToggleSolution(2725144) != 0);

        public override bool EditPage()
        {
            int bytesRead = stream.Read(buffer, AssemblyTypePageScope.ToggleSolution(2725148), AssemblyTypePageScope.ToggleSolution(2725152));
            // A read at or below this threshold is handled as the end of the stream and replaced
            // with the two-byte filler.
            if (bytesRead <= AssemblyTypePageScope.ToggleSolution(2725156))
            {
                // lastUri is called only when endReached was already true from CleanConfig or the
                // previous EditPage; pathCollection is called on every short read.
                if (endReached) owner.lastUri(BuilderManager.reasonMap);
                owner.pathCollection(BuilderManager.propStoreAvailable);
                buffer[AssemblyTypePageScope.ToggleSolution(2725168)] = (byte)AssemblyTypePageScope.ToggleSolution(2725172);
                buffer[AssemblyTypePageScope.ToggleSolution(2725176)] = (byte)AssemblyTypePageScope.ToggleSolution(2725180);
                bytesRead = AssemblyTypePageScope.ToggleSolution(2725184);
            }
            reasonMap(buffer, bytesRead);
            // Reset after each chunk so the next short read checks a fixed state.
            endReached = (AssemblyTypePageScope.ToggleSolution(2725188) != 0);

            return (AssemblyTypePageScope.ToggleSolution(2725192) != 0);
        }
    }
}
