/*
 * Parses a subtable that holds a ushort kept as SearchResource, an offset to an OutlineLayout and
 * a count N, followed by 2N ushort offsets to DeviceInfo entries. All offsets count from where
 * parsing began. RegisterServer answers through the OutlineLayout.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
    internal class StubAttribute : TreeNodeStream
    {
        protected ushort nameEnabled;

        protected OutlineLayout messageEnabled;

        protected DeviceInfo[] activeNode;
      
        public StubAttribute() { }

        internal ushort SearchResource 
        {
            get { return nameEnabled; }
            set { nameEnabled = value; }
        }

        internal OutlineLayout SortQueue
        {
            get { return messageEnabled; }
        }


        internal DeviceInfo[] ExitCondition
        {
            get { return activeNode; }
        }

        internal static StubAttribute SelectMenu(Stream namesList)
        {
            long startPostion = namesList.Position;

            StubAttribute table = new StubAttribute();

            table.nameEnabled = CloneProject(namesList, ref table.isValid);
            ushort scriptListOffset = CloneProject(namesList, ref table.isValid);
            ushort lookupListOffset = CloneProject(namesList, ref table.isValid);

            // Both arrays hold twice the count read, so a count of 3 gives six offsets and six
            // slots.
            table.activeNode = new DeviceInfo[lookupListOffset * 2];
            ushort[] lookupOffsets = new ushort[lookupListOffset * 2];

            // The offsets are read straight after the header, before any seek moves the stream
            // away from them.
            DisconnectSymbol(namesList, lookupOffsets, ref table.isValid);
            if (scriptListOffset > 0)
            {
                long endPosition = namesList.Seek((startPostion + scriptListOffset), SeekOrigin.Begin);
                table.messageEnabled = OutlineLayout.SelectMenu(namesList);
            }

            for (int i = 0; i < lookupOffsets.Length; i++)
            {
                // A zero offset means no entry, so that slot of ExitCondition stays null.
                if (lookupOffsets[i] != 0)
                {
                    long endPosition = namesList.Seek((startPostion + lookupOffsets[i]), SeekOrigin.Begin);
                    table.activeNode[i] = DeviceInfo.SelectMenu(namesList);
                }
            }

            return table;
        }

        /// <summary>
        /// Expects SortQueue to be set, which happens only when its offset was non-zero.
        /// </summary>
        internal override bool RegisterServer(int namesList)
        {
            return messageEnabled.RegisterServer(namesList);
        }

        public override string ToString()
        {
            return DeploymentList.DeleteControl(0x27d74);
        }
    }
}
