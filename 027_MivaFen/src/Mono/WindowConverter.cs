/*
 * Reads a header made of a 16-bit value, a 16-bit type code and a 32-bit offset. It jumps to that
 * offset from the header start and builds one of six Client kinds, chosen by the type code. The
 * code is also returned to the caller through sessionSet.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Mono
{
    internal class WindowConverter : Client
    {
        public WindowConverter()
        {
        }

        internal static Client RebuildGroup(Stream wrapper, TemplateContext pathEnabled, out ushort sessionSet)
        {
            long
                rowIndex = wrapper.Position;

            bool
                treeSelected = true;

            // This first value only advances the stream and updates the flag; it is discarded.
            OtfTable.AddContext(wrapper, ref treeSelected);

            sessionSet = OtfTable.AddContext(wrapper, ref treeSelected);

            uint
                pathText = OtfTable.DetachFile(wrapper, ref treeSelected);

            long
                codeSource = wrapper.Seek(rowIndex + pathText, SeekOrigin.Begin);

            // Codes 5 and 6 also receive the TemplateContext. Code 7 and any other value return
            // null, even though the stream has already moved to the offset.
            switch (sessionSet)
            {
                case 1:
                    return AssemblyDictionary.RebuildGroup(wrapper);
                case 2:
                    return DatabaseType.RebuildGroup(wrapper);
                case 3:
                    return ClientCollection.RebuildGroup(wrapper);
                case 4:
                    return ConnectionInvoker.RebuildGroup(wrapper);
                case 5:
                    return ViewSettings.RebuildGroup(wrapper, pathEnabled);
                case 6:
                    return AddinStream.RebuildGroup(wrapper, pathEnabled);
                case 7:
                    return null;
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return BookmarkList.ProcessBookmark(131234);
        }
    }
}
