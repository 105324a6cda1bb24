/*
 * Parses one glyph range record: inclusive start and end glyph IDs, then a uint offset to the
 * subtable that supplies per-glyph values for the range.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ReferenceToken : OtfTable
    {
        private ushort _start;
        private ushort _end;
        private QueueCollection _lineMetrics;

        internal ReferenceToken()
        {
        }

        internal ushort ProcessDockingPane
        {
            get { return _start; }
        }

        internal ushort GenerateNode
        {
            get { return _end; }
        }

        internal QueueCollection InsertWindow
        {
            get { return _lineMetrics; }
        }

        internal static ReferenceToken PublishMenuItem(Stream mdsf, uint length, uint baseStreamPosition)
        {
            long start = mdsf.Position;
            ReferenceToken range = new ReferenceToken();
            // A length of 0 skips the fit check.
            if (length > 0)
            {
                //check if there enough data
                range.IsValid = start + length <= mdsf.Length;
            }

            range._start = OtfTable.DeleteView(mdsf, ref range.isValid);
            range._end = OtfTable.DeleteView(mdsf, ref range.isValid);

            uint offset = OtfTable.ReplaceDeployment(mdsf, ref range.isValid);

            // The offset is counted from baseStreamPosition, not from this record, so a base of
            // 400 and an offset of 60 seek to byte 460. When the method returns, the stream is
            // positioned wherever the subtable's parse stopped.
            long p = mdsf.Seek(baseStreamPosition + offset, SeekOrigin.Begin);

            // The range's glyph count, end - start + 1, is passed as the subtable length; start 10
            // and end 14 give 5.
            range._lineMetrics = QueueCollection.PublishMenuItem(mdsf, (uint)(range._end - range._start + 1));

            return range;
        }
    }
}
