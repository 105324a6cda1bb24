/*
 * Parses a table of 16-bit fields whose offsets are all relative to the table start: a value kept
 * in ShowView, an offset to an AspectAttribute, a count, then twice that many offsets to DriveList
 * records. Validity from every read accumulates in isValid, and DisconnectBuilder forwards glyph
 * lookups to the AspectAttribute.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Mono
{
    internal class AssistantTree : DeviceScope
    {
        protected ushort uriHeader;
        protected AspectAttribute cancelCache;
        protected DriveList[] sessionSet;
        public AssistantTree() { }
        internal ushort ShowView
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
        internal AspectAttribute ResolveConfig => cancelCache;
        internal DriveList[] BatchBuildForm => sessionSet;
        internal static AssistantTree InsertDisk(Stream data)
        {
            long position = data.Position;
            AssistantTree table = new AssistantTree();
            table.uriHeader = OtfTable.SaveImage(data, ref table.isValid);
            ushort offset = OtfTable.SaveImage(data, ref table.isValid);
            ushort offset2 = OtfTable.SaveImage(data, ref table.isValid);
            // Both arrays hold two entries per counted item, so a count of 3 reads six offsets.
            table.sessionSet = new DriveList[offset2 * 2];
            ushort[] array = new ushort[offset2 * 2];
            OtfTable.CheckStore(data, array, ref table.isValid);
            // Offset zero leaves cancelCache null, and DisconnectBuilder would then throw
            // NullReferenceException.
            if (offset > 0)
            {
                data.Seek(position + offset, SeekOrigin.Begin);
                table.cancelCache = AspectAttribute.InsertDisk(data);
            }
            for (int num = 0; num < array.Length; num++)
            {
                // A zero offset leaves that slot null in sessionSet.
                if (array[num] != 0)
                {
                    data.Seek(position + array[num], SeekOrigin.Begin);
                    table.sessionSet[num] = DriveList.InsertDisk(data);
                }
            }
            return table;
        }
        internal override bool DisconnectBuilder(int glyphIndex)
        {
            return cancelCache.DisconnectBuilder(glyphIndex);
        }
        public override string ToString()
        {
            return OutlineCollection.CleanVector(131286);
        }
    }
}
