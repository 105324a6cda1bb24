/*
 * Reads the one-byte label at the stream's current position and hands the rest of the block to the
 * reader for that label: 33 to ViewSite.HideServer, 44 to ToolboxTable.ChangeFunction, and 59 to
 * DockingPaneEventArgs.OrderEmulator, which reads nothing more. Subclasses report their kind
 * through TestPackage, which ConnectionLoader uses to route them.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using System.IO;

    internal abstract class ControlStack
    {
        internal abstract StoreProvider TestPackage
        {
            get;
        }

        protected ControlStack()
        {
        }

        internal static ControlStack UncheckAddin(Stream stream, IEnumerable<ViewSite> extensions, bool skipData)
        {
            int label = stream.ReadByte();

            // ReadByte returns -1 at the end of the stream, and that is reported as an error
            // rather than as a block.
            if (label < 0)
            {
                throw TemplateFactory.EnableNetwork();
            }

            switch (label)
            {
                case 33:

                    return ViewSite.HideServer(stream, extensions, skipData);

                case 44:

                    return ToolboxTable.ChangeFunction(stream, extensions, skipData);

                case 59:

                    return DockingPaneEventArgs.OrderEmulator();

                // Any other label stops parsing with an exception built from the label value.
                default:
                    throw TemplateFactory.TestAssembly(label);
            }
        }
    }
}
