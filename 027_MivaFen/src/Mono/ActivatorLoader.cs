/*
 * Reads a versioned table from a font stream by peeking at its leading 16-bit format number and
 * handing the stream to a format-specific reader: StreamStack.LoadTemplate for 1 and
 * PageScope.ListProject for 2. The resulting object answers glyph queries through
 * DisconnectBuilder, which forwards to the cancelCache it holds.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
    internal class ActivatorLoader : DeviceScope
    {
        protected short uriHeader;
        protected short propStoreMap;
        protected AspectAttribute cancelCache;
        public ActivatorLoader() { }
        internal short ShowView
        {
            get
            {
                return uriHeader;
            }
            set
            {
                uriHeader = value;
            }
        }
        internal short PublishAddin => propStoreMap;
        internal AspectAttribute ResolveConfig => cancelCache;
        internal static ActivatorLoader InsertDisk(Stream data)
        {
            long position = data.Position;
            ActivatorLoader result = null;
            bool success = true;
            ushort num = OtfTable.SaveImage(data, ref success);
            if (success)
            {
                // Rewinds over the two bytes just read, so the chosen reader starts at the format
                // number itself.
                data.Seek(-2L, SeekOrigin.Current);
                // A failed read or any other format returns null.
                switch (num)
                {
                    case 1:
                        result = StreamStack.LoadTemplate(data);
                        break;
                    case 2:
                        result = PageScope.ListProject(data);
                        break;
                }
            }
            return result;
        }
        internal override bool DisconnectBuilder(int glyphIndex)
        {
            return cancelCache.DisconnectBuilder(glyphIndex);
        }
    }
}
