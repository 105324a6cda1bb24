/*
 * Parses a table header, then two record arrays located through offsets from the table start.
 * ViewDrive reads a ushort, then the count and uint offset of the first array, then the uint
 * offset and count of the second. It seeks to each array in turn, reading NodeList records into
 * OrderConfig and ToolboxScope records into SaveToolbar.
 */
namespace MivaFen.Wpf
{
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Graphics.Fonts.Otf;

    internal class XmlFileInfo : OtfTable
    {
        private ushort rootGenerator;

        private Dictionary<ushort, NodeList> nameSet;
        private ToolboxScope[] userDataCollection;

        internal XmlFileInfo()
        {
            this.tag = 0x434F4C52; // https://docs.microsoft.com/en-us/typography/opentype/spec/colr
            this.nameSet = new Dictionary<ushort, NodeList>();
        }

        internal Dictionary<ushort, NodeList> OrderConfig
        {
            get
            {
                return this.nameSet;
            }
        }

        internal ToolboxScope[] SaveToolbar
        {
            get
            {
                return this.userDataCollection;
            }
        }

        internal static XmlFileInfo ViewDrive(Stream handlerHeader, uint timerID)
        {
            long anchorType = handlerHeader.Position;
            XmlFileInfo gesture = new XmlFileInfo();

            if (timerID > 0)
            {
                gesture.IsValid = (anchorType + timerID) <= handlerHeader.Length;
            }

            gesture.rootGenerator = OtfTable.IncreaseCommand(handlerHeader, ref gesture.isValid);

            ushort baseGlyphRecordCount = OtfTable.IncreaseCommand(handlerHeader, ref gesture.isValid);
            uint baseGlyphRecordsOffset = OtfTable.LoadSolution(handlerHeader, ref gesture.isValid);
            uint layerRecordsOffset = OtfTable.LoadSolution(handlerHeader, ref gesture.isValid);
            ushort layerRecordCount = OtfTable.IncreaseCommand(handlerHeader, ref gesture.isValid);
            long fileShare = handlerHeader.Seek(anchorType + baseGlyphRecordsOffset, SeekOrigin.Begin);

            for (int i = 0; i < baseGlyphRecordCount; i++)
            {
                NodeList trace = NodeList.ViewDrive(handlerHeader, 0);
                // Records are keyed by their EnableOptions, so a repeated key keeps only the last
                // record read, and OrderConfig may hold fewer entries than the header count.
                gesture.nameSet[trace.EnableOptions] = trace;
            }

            gesture.userDataCollection = new ToolboxScope[layerRecordCount];
            // Seeks explicitly, so the second array does not depend on where the first loop
            // stopped.
            handlerHeader.Seek(anchorType + layerRecordsOffset, SeekOrigin.Begin);
            for (int i = 0; i < layerRecordCount; i++)
            {
                gesture.userDataCollection[i] = ToolboxScope.ViewDrive(handlerHeader, 0);
            }

            return gesture;
        }
    }
}
