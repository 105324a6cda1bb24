/*
 * Parses a cursive-attachment positioning subtable (format 1) from a stream positioned at its
 * start. After a format value, a header offset and a count, it reads count pairs of offsets. It
 * then seeks to each nonzero offset, relative to the subtable start, to parse an ActivatorTree and
 * the Toolbox records. DisconnectProcess delegates to the ActivatorTree read at the second header
 * field.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class BuilderTable : ConfigToken
    {
        protected ushort uriInstance; 
        protected ActivatorTree handlerAvailable;
        protected Toolbox[] handlerPosition;
        public BuilderTable() { }
        internal ushort GenerateFunction { get { return uriInstance; } set { uriInstance = value; } }
        internal ActivatorTree ListDeployment { get { return handlerAvailable; } }
        internal Toolbox[] AllocateOptions { get { return handlerPosition; } }
        internal new static BuilderTable OrderDirectory(System.IO.Stream versionID)
        {
            // All offsets in this subtable are relative to this start position, so it is captured
            // before any field is read.
            long lastData = versionID.Position;

            BuilderTable colorInitialized = new BuilderTable();
            colorInitialized.uriInstance = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);
            ushort reasonHeader = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);

            ushort currentData = OtfTable.QuoteFile(versionID, ref colorInitialized.isValid);

            // There is one slot per offset in the pair list, so record i occupies slots 2i and
            // 2i+1, and a count of 3 gives six slots. Slots whose offset is zero stay null.
            colorInitialized.handlerPosition = new Toolbox[currentData * 2];
            ushort[] pathInstance = new ushort[currentData * 2];
            OtfTable.DisconnectOptions(versionID, pathInstance, ref colorInitialized.isValid);

            if (reasonHeader > 0)
            {
                versionID.Seek(lastData + reasonHeader, System.IO.SeekOrigin.Begin);
                colorInitialized.handlerAvailable = ActivatorTree.OrderDirectory(versionID);
            }

            for (int firstOptions = 0; firstOptions < pathInstance.Length; firstOptions++)
            {
                if (pathInstance[firstOptions] != 0)
                {
                    versionID.Seek(lastData + pathInstance[firstOptions], System.IO.SeekOrigin.Begin);
                    colorInitialized.handlerPosition[firstOptions] = Toolbox.OrderDirectory(versionID);
                }
            }
            return colorInitialized;
        }

        internal override bool DisconnectProcess(int versionID)
        {
            return this.handlerAvailable.DisconnectProcess(versionID);
        }

        public override string ToString()
        {
            return "Cursive attachment lookup - format 1";
        }
    }
}
