/*
 * Reads a layout header made of a 16-bit value kept as ListMenuItem, script and feature list
 * offsets, a field count, a lookup list offset and a variations offset. Every offset is relative
 * to the header start, and a zero offset skips that part, leaving its field null. The variations
 * block holds a record count and then a grid of offsets, recordCount rows by fieldCount columns.
 * Each non-zero cell offset is relative to the block start and loads a ComponentOptions.
 * PublishComponent reads that grid, and ListPlugin tests coverage through the script list.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class OutlineFactory : ImageManager
    {
        protected ushort windowCache;
        private XmlFileSerializer scriptList;
        private XmlFileSerializer featureList;
        private int fieldCount;
        private ResourceTable[] lookups;
        private ComponentOptions[][] components;

        public OutlineFactory() { }

        #region Properties
        internal ushort ListMenuItem
        {
            get { return windowCache; }
            set { windowCache = value; }
        }

        internal XmlFileSerializer ExtractDirectory
        {
            get { return scriptList; }
        }

        internal XmlFileSerializer IncreaseDeployment
        {
            get { return featureList; }
        }

        internal int CloseXmlFile
        {
            get { return fieldCount; }
        }

        internal ResourceTable[] GenerateAddin
        {
            get { return lookups; }
        }

        internal ComponentOptions[][] BuildDomain
        {
            get { return components; }
        }
        #endregion Properties

        internal static OutlineFactory ViewProject(Stream stream)
        {
            long start = stream.Position;
            OutlineFactory header = new OutlineFactory();
            header.windowCache = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort scriptListOffset = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort featureListOffset = OtfTable.ProcessDisk(stream, ref header.isValid);
            // This value sets the column count of the variations grid.
            header.fieldCount = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort lookupListOffset = OtfTable.ProcessDisk(stream, ref header.isValid);
            ushort featureVariationsOffset = OtfTable.ProcessDisk(stream, ref header.isValid);
            if (scriptListOffset > 0)
            {
                long scriptListPosition = stream.Seek(start + scriptListOffset, SeekOrigin.Begin);
                header.scriptList = XmlFileSerializer.ViewProject(stream);
            }
            if (featureListOffset > 0)
            {
                long featureListPosition = stream.Seek(start + featureListOffset, SeekOrigin.Begin);
                header.featureList = XmlFileSerializer.ViewProject(stream);
            }
            if (lookupListOffset > 0)
            {
                stream.Seek(start + lookupListOffset, SeekOrigin.Begin);
                header.lookups = DriveConverter.ViewProject(stream);
            }
            if (featureVariationsOffset > 0)
            {
                stream.Seek(start + featureVariationsOffset, SeekOrigin.Begin);
                ushort recordCount = OtfTable.ProcessDisk(stream, ref header.isValid);
                // The grid is read row by row. With fieldCount 3, row 1 column 2 is total[5].
                ushort[] total = new ushort[recordCount * header.fieldCount];
                OtfTable.SplitPath(stream, total, ref header.isValid);
                header.components = new ComponentOptions[recordCount][];
                for (int i = 0; i < recordCount; i++)
                {
                    header.components[i] = new ComponentOptions[header.fieldCount];
                    for (int j = 0; j < header.fieldCount; j++)
                    {
                        if (total[i * header.fieldCount + j] != 0)
                        {
                            // Cell offsets are counted from the variations block, not from the
                            // header start.
                            long conditionSetPosition = stream.Seek(start + featureVariationsOffset + total[i * header.fieldCount + j], SeekOrigin.Begin);
                            header.components[i][j] = ComponentOptions.ViewProject(stream);
                        }
                    }
                }
            }
            return header;
        }

        /// <summary>
        /// A row or column at or beyond the grid size returns null. The grid must exist, which
        /// means a non-zero variations offset was read.
        /// </summary>
        internal ComponentOptions PublishComponent(int row, int column)
        {
            ComponentOptions component = null;
            if (row < components.Length && components[row] != null)
            {
                if (column < components[row].Length)
                {
                    component = components[row][column];
                }
            }
            return component;
        }

        internal override bool ListPlugin(int glyph)
        {
            // The script list is null when its offset was zero.
            return scriptList.ListPlugin(glyph);
        }

        public override string ToString()
        {
            return DirectoryStream.DisconnectOutline(130727);
        }
    }
}
