/*
 * Base for several subtable kinds. FreeDrive reads a ProcessProvider header, picks the subclass
 * from its AttachDialog value and lets that subclass read its body. It then attaches the header,
 * so CloseFunction returns it. Subclasses map a key difference to a value, while this base answers
 * 0.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    class PartitionService : OtfTable
    {
        protected ProcessProvider lineMap;

        internal PartitionService()
        {
        }

        internal ProcessProvider CloseFunction
        {
            get { return lineMap; }
        }

        internal static PartitionService FreeDrive(Stream keywordsSet, uint handlerInstance)
        {
            PartitionService glyphSet = null;

            ProcessProvider format = ProcessProvider.FreeDrive(keywordsSet, 0);

            // Values other than 1 to 5 return null, after the header has already been read from
            // the stream.
            switch (format.AttachDialog)
            {
                case 1:
                    // Only kinds 1 and 3 use the caller's count. Kinds 2, 4 and 5 read their body
                    // without it.
                    glyphSet = PageToken.FreeDrive(keywordsSet, handlerInstance);
                    break;

                case 2:
                    glyphSet = ToolbarConverter.FreeDrive(keywordsSet);
                    break;

                case 3:
                    glyphSet = BitmapOptions.FreeDrive(keywordsSet, handlerInstance);
                    break;

                case 4:
                    glyphSet = StreamList.FreeDrive(keywordsSet);
                    break;

                case 5:
                    glyphSet = ResourceLayout.FreeDrive(keywordsSet);
                    break;
            }

            if (glyphSet != null)
            { glyphSet.lineMap = format; }

            return glyphSet;
        }

        internal virtual uint UnregisterCondition(ushort keywordsSet, ushort handlerInstance)
        {
            return 0;
        }
    }
}
