/*
 * Base of the extension blocks, with the dispatcher that reads the label byte after the 0x21
 * introducer and hands the rest of the stream to the matching parser. Running out of data throws,
 * and so does any label not listed.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.View.Wpf
{
    internal abstract class OutlineSet : SelectionCollection
    {
        internal static OutlineSet AddToolbar(Stream data, IEnumerable<OutlineSet> extensions, bool validateLogicalScreen)
        {
            int read = data.ReadByte();
            if (read < 0)
            {
                throw TemplateCollection.ChangeGroup();
            }

            switch (read)
            {
                case NodeEventArgs.valuesEnabled: //GraphicControlExtension
                    return NodeEventArgs.SearchTemplate(data);
                case EmulatorTable.valuesEnabled: //Comment Extension
                    return EmulatorTable.ClearConnection(data);
                case 0x01:
                    // Only this parser receives the pending per-frame extensions and the
                    // validation flag.
                    return MethodEditor.EnableClient(data, extensions, validateLogicalScreen);
                case LineDictionary.valuesEnabled: //Application Extension
                    return LineDictionary.ExitProject(data);
                default:
                    throw TemplateCollection.HideActivity(read);
            }
        }

        /// <summary>
        /// Introducer byte that SelectionCollection.TestProcess matches before calling AddToolbar.
        /// </summary>
        internal const int colorHandle = 0x21;
    }
}
