/*
 * Reads a lookup list: a count, that many offsets relative to the list start, and then each lookup
 * found at those offsets. Lookups are read as FunctionQueue when gsubTable is non-null, and
 * otherwise through Network.UncheckOutline when gposTable is non-null; gsubTable takes precedence
 * when both are given.
 */
namespace MivaFen.Wpf
{
    #pragma warning disable

    internal class XmlFileProvider : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        #region Private Fields

        private ushort lookupCount;
        private ushort[] lookupOffsets;

        private ServerType[] lookups;

        #endregion Private Fields

        #region Internal Constructors

        internal XmlFileProvider()
            : base()
        {
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal ushort FormatNode
        {
            get
            {
                return lookupCount;
            }
            set
            {
                lookupCount = value;
            }
        }

        internal ushort[] JoinReference
        {
            get
            {
                return lookupOffsets;
            }
            set
            {
                lookupOffsets = value;
            }
        }

        internal ServerType[] QuoteNode
        {
            get
            {
                return lookups;
            }
            set
            {
                lookups = value;
            }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal static XmlFileProvider UncheckOutline(System.IO.Stream stream, int length, ToolboxFactory gsubTable, PaneManager gposTable)
        {
            long tableStart = stream.Position;

            XmlFileProvider returnValue = new XmlFileProvider();

            if (length > 0)
            {
                // Checked only when a positive length is given; the stream must then contain the
                // whole list from its current position.
                returnValue.IsValid = (tableStart + length) <= stream.Length;
            }
            returnValue.lookupCount = MivaFen.Graphics.Fonts.Otf.OtfTable.BuildTreeNode(stream, ref returnValue.isValid);

            returnValue.lookupOffsets = new ushort[returnValue.lookupCount];
            MivaFen.Graphics.Fonts.Otf.OtfTable.EnableMethod(stream, returnValue.lookupOffsets, ref returnValue.isValid);


            // If both tables are null, the array keeps one null element per offset.
            returnValue.lookups = new ServerType[returnValue.lookupCount];

            if (gsubTable != null)
            {
                for (int i = 0; i < returnValue.lookupCount; i++)
                {
                    stream.Seek(tableStart + returnValue.lookupOffsets[i], System.IO.SeekOrigin.Begin);
                    // Each lookup is passed a length of 0, so it does not repeat the bounds check.
                    returnValue.lookups[i] = FunctionQueue.UncheckOutline(stream, 0, gsubTable);
                }
            }
            else if (gposTable != null)
            {
                for (int i = 0; i < returnValue.lookupCount; i++)
                {
                    long lookupPosition = stream.Seek(tableStart + returnValue.lookupOffsets[i], System.IO.SeekOrigin.Begin);
                    returnValue.lookups[i] = Network.UncheckOutline(stream, 0, gposTable);
                }
            }

            return returnValue;
        }
        #endregion Internal Methods
    }
}
