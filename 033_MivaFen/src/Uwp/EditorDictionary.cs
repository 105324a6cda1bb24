/*
 * Parses a table whose header locates two record lists by offset. Records reached through
 * negativeOffset become ActivatorFactory entries keyed by their CloneMemory, and those reached
 * through positiveOffset become a ReferenceStream array. Both offsets count from the table's start
 * position, so the whole header is read first and the parser then seeks to each list.
 */
namespace MivaFen.Uwp
{
    using MivaFen.Graphics.Fonts.Otf;
    using System.Collections.Generic;
    using System.IO;

    internal class EditorDictionary : OtfTable
    {
        private ushort variable;
        private Dictionary<ushort, ActivatorFactory> syncObjectInitialized;
        private ReferenceStream[] linePosition;

        internal EditorDictionary()
        {
            this.tag = 1129270354;
            this.syncObjectInitialized = new Dictionary<ushort, ActivatorFactory>();
        }

        internal Dictionary<ushort, ActivatorFactory> BuildGroup => this.syncObjectInitialized;

        internal ReferenceStream[] DetachOptions => this.linePosition;

        internal static EditorDictionary OrderDirectory(Stream versionID, uint lastData)
        {
            long systemPosition = versionID.Position;
            var v = new EditorDictionary();
            if (lastData > 0)
            {
                v.IsValid = systemPosition + lastData <= versionID.Length;
            }

            // First header ushort; it is stored but has no accessor.
            v.variable = QuoteFile(versionID, ref v.isValid);
            ushort drvRecordsNumber = QuoteFile(versionID, ref v.isValid);
            uint negativeOffset = BuildReference(versionID, ref v.isValid);
            uint positiveOffset = BuildReference(versionID, ref v.isValid);
            ushort positivesRecordsNumber = QuoteFile(versionID, ref v.isValid);

            _ = versionID.Seek(systemPosition + negativeOffset, SeekOrigin.Begin);
            for (int i = 0; i < drvRecordsNumber; i++)
            {
                ActivatorFactory drvRecord = ActivatorFactory.OrderDirectory(versionID, 0);
                // A repeated CloneMemory keeps only the last record read with that key, so
                // BuildGroup can hold fewer entries than drvRecordsNumber.
                v.syncObjectInitialized[drvRecord.CloneMemory] = drvRecord;
            }

            v.linePosition = new ReferenceStream[positivesRecordsNumber];

            // Because the parser seeks again here, the two lists may appear in either order within
            // the table.
            _ = versionID.Seek(systemPosition + positiveOffset, SeekOrigin.Begin);
            for (int i = 0; i < positivesRecordsNumber; i++)
            {
                v.linePosition[i] = ReferenceStream.OrderDirectory(versionID, 0);
            }

            return v;
        }
    }
}
