/*
 * Root of every parsed block, with the dispatcher that reads one introducer byte and builds an
 * extension, an image or the trailer marker from it. End of stream throws, and so does any other
 * byte. JoinToolbox gives each block the category that StreamAttribute.ReadBlocks routes on.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Wpf
{
    internal abstract class SelectionCollection
    {
        internal static SelectionCollection TestProcess(Stream data, IEnumerable<OutlineSet> extensions, bool validateLogicalScreen)
        {
            int read = data.ReadByte();
            if (read < 0)
            {
                throw TemplateCollection.ChangeGroup();
            }

            switch (read)
            {
                case OutlineSet.colorHandle: //ExtensionIntroducer
                    return OutlineSet.AddToolbar(data, extensions, validateLogicalScreen);
                case ProjectLoader.fontInitialized: //ImageSeparator
                    return ProjectLoader.EditRegistry(data, extensions, validateLogicalScreen);
                // The trailer reads no further bytes, and ReadBlocks stops when it receives this
                // block.
                case 0x3B: //TrailerSeparator
                    return MenuItemSite.CleanQueue();
                default:
                    throw TemplateCollection.CloneXmlFile(read);
            }
        }

        internal abstract DatabaseService JoinToolbox
        {
            get;
        }
    }
}
