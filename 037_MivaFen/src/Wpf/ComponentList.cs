/*
 * Parses a format-1 subtable: the format, a PathList offset, a value mask, then one TreeNodeStack
 * block laid out by that mask.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ComponentList : BuilderService
    {
        private TreeNodeStack currentLock;

        internal TreeNodeStack DeployDrive
        {
            get
            {
                return currentLock;
            }
        }

        internal static ComponentList RebuildBitmap(Stream valuesEnabled)
        {
            // ReSharper disable UnusedVariable
            long position = valuesEnabled.Position;
            // ReSharper restore UnusedVariable

            ComponentList table = new ComponentList();

            // The format is read again because BuilderService.EnableFunction rewound over it, and
            // it is stored in outputHeader.
            table.outputHeader = GenerateReference(valuesEnabled, ref table.isValid);
            ushort searchHandler = ExtractLine(valuesEnabled, ref table.isValid);
            table.idCollection = GenerateReference(valuesEnabled, ref table.isValid);

            // The block follows the header directly, so it takes two bytes per set bit among the
            // mask's low eight bits.
            table.currentLock = TreeNodeStack.ShowStore(valuesEnabled, table.idCollection);
            // A zero offset leaves handlerCache null.
            if (searchHandler > 0)
            {
                // ReSharper disable UnusedVariable
                long relativePosition = valuesEnabled.Seek(position + searchHandler, SeekOrigin.Begin);
                // ReSharper restore UnusedVariable

                table.handlerCache = PathList.EnableFunction(valuesEnabled);
            }

            return table;
        }

        public override string ToString()
        {
            return AssemblyDesigner.ViewDomain(131434);
        }
    }
}
