/*
 * Parses a table whose header holds a format, a PathList offset, two field masks and a list of
 * offsets. Each offset leads to a counted run of AssistantStack records, read back to back with
 * those masks. Every offset is measured from the stream position at entry, so the caller must seek
 * to the table start first. Size problems are recorded in isValid rather than thrown.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ActionSerializer : OutlineEventArgs
    {
        /// <summary>
        /// One array per offset entry, each holding the AssistantStack records found there. An
        /// entry stays null if parsing stopped before reaching it.
        /// </summary>
        private AssistantStack[][] childQuery;

        internal ActionSerializer()
        {
        }

        internal AssistantStack[][] InsertPartition
        {
            get
            {
                return childQuery;
            }
        }

        internal static ActionSerializer RebuildBitmap(Stream valuesEnabled)
        {
            // This is the base for every Seek below. For example, start 100 with offset 20 reads
            // from 120.
            long position = valuesEnabled.Position;

            ActionSerializer table = new ActionSerializer();

            table.outputHeader = ExtractLine(valuesEnabled, ref table.isValid);
            ushort searchHandler = ExtractLine(valuesEnabled, ref table.isValid);
            table.lastVariable = GenerateReference(valuesEnabled, ref table.isValid);
            table.sessionInitialized = GenerateReference(valuesEnabled, ref table.isValid);
            ushort validDevice = ExtractLine(valuesEnabled, ref table.isValid);

            ushort[] openSymbol = new ushort[validDevice];
            GenerateComponent(valuesEnabled, openSymbol, ref table.isValid);
            table.childQuery = new AssistantStack[validDevice][];

            for (int createSymbol = 0; createSymbol < validDevice; createSymbol++)
            {
                valuesEnabled.Seek(position + openSymbol[createSymbol], SeekOrigin.Begin);
                ushort setAdd = ExtractLine(valuesEnabled, ref table.isValid);

                // Every record is at least two bytes, because AssistantStack always reads its
                // leading ushort here. A count that cannot fit in the remaining stream marks the
                // table invalid and stops the loop. Later entries stay null, and the PathList is
                // still read.
                if ((long)setAdd * 2 > valuesEnabled.Length - valuesEnabled.Position)
                {
                    table.isValid = false;
                    break;
                }

                table.childQuery[createSymbol] = new AssistantStack[setAdd];
                for (int showSymbol = 0; showSymbol < setAdd; showSymbol++)
                {
                    table.childQuery[createSymbol][showSymbol] =
                        AssistantStack.EnableFunction(valuesEnabled, true,
                                                      table.lastVariable, table.sessionInitialized);
                }
            }

            if (searchHandler > 0)
            {
                valuesEnabled.Seek(position + searchHandler, SeekOrigin.Begin);
                table.handlerCache = PathList.EnableFunction(valuesEnabled);
            }

            return table;
        }

        public override string ToString()
        {
            return AssemblyDesigner.ViewDomain(131300);
        }
    }
}
