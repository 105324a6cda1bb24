namespace MivaFen.Inspector
{
    /// <summary>
    /// Single adjustment subtable of a GPOS lookup (lookup type 1, read as the pair adjustment
    /// subtable PairAdjustment is): format, coverage offset and value format, then one value
    /// record for every covered glyph (format 1) or a count and one record per coverage index
    /// (format 2). The coverage table follows at its offset.
    /// </summary>
    internal class SingleAdjustment : ServerEventArgs
    {
        private ushort format;
        private short valueFormat;
        private ContextDesigner[] values;
        private PathAttribute coverage;

        internal SingleAdjustment()
        {
        }

        internal static SingleAdjustment QuotePackage(System.IO.Stream lineAvailable)
        {
            long start = lineAvailable.Position;
            SingleAdjustment result = new SingleAdjustment();

            result.format = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            ushort coverageOffset = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
            result.valueFormat = ViewCollection.ShowNetwork(lineAvailable, ref result.uriToken);

            switch (result.format)
            {
                case 1:
                    result.values = new ContextDesigner[] { ContextDesigner.DisconnectActivity(lineAvailable, result.valueFormat) };
                    break;

                case 2:
                    ushort valueCount = ViewCollection.UpdateAddin(lineAvailable, ref result.uriToken);
                    result.values = new ContextDesigner[valueCount];
                    for (int i = 0; i < valueCount; i++)
                    {
                        result.values[i] = ContextDesigner.DisconnectActivity(lineAvailable, result.valueFormat);
                    }
                    break;
            }

            if (coverageOffset > 0)
            {
                lineAvailable.Seek(start + coverageOffset, System.IO.SeekOrigin.Begin);
                result.coverage = PathAttribute.QuotePackage(lineAvailable);
            }

            return result;
        }

        internal override bool ReplaceStream(int lineAvailable)
        {
            return coverage != null && coverage.ReplaceStream(lineAvailable);
        }
    }
}
