/*
 * Parses a versioned table whose body is a list of LineHelper records, each read with the table's
 * start position passed along. InsertAction then maps a glyph ID to a baseline and a region. It
 * first finds the LineHelper span that covers the glyph, then the ReferenceToken sub-range inside
 * it. The per-glyph part of the value comes from that range's QueueCollection.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class DialogFactory : OtfTable
    {
        private ushort majorVersion;
        private ushort minorVersion;
        private LineHelper[] _lineHelpers;

        internal DialogFactory()
        {
            this.tag = 0x43424C43;
        }

        internal static DialogFactory PublishMenuItem(Stream mdsf, uint length)
        {
            // start is captured before any read, so it remains the table's base position for both
            // the fit check and every LineHelper record.
            long start = mdsf.Position;
            DialogFactory bsln = new DialogFactory();

            if (length > 0)
            {
                //check if there enough data
                bsln.IsValid = start + length <= mdsf.Length;
            }

            //fixed header             
            bsln.majorVersion = OtfTable.DeleteView(mdsf, ref bsln.isValid);
            bsln.minorVersion = OtfTable.DeleteView(mdsf, ref bsln.isValid);

            uint _lineHelperCount = OtfTable.ReplaceDeployment(mdsf, ref bsln.isValid);

            // The count is compared with the bytes still in the stream before any array is
            // allocated. A larger count marks the table invalid and leaves an empty list, so the
            // loop below reads nothing.
            if (_lineHelperCount > mdsf.Length - mdsf.Position)
            {
                bsln.isValid = false;
                bsln._lineHelpers = new LineHelper[0];
            }
            else
            {
                bsln._lineHelpers = new LineHelper[_lineHelperCount];
            }

            for (int i = 0; i < bsln._lineHelpers.Length; i++)
            {
                bsln._lineHelpers[i] = LineHelper.PublishMenuItem(mdsf, 0, (uint)start);
            }


            return bsln;
        }

        internal void InsertAction(ushort glyphID, out uint baseline, out ushort region)
        {
            // Both outputs stay 0 when no range covers the glyph.
            baseline = 0;
            region = 0;

            for (int i = 0; i < this._lineHelpers.Length; i++)
            {
                // Spans and sub-ranges are inclusive at both ends, and the first match wins. A
                // glyph inside a LineHelper span but in none of its sub-ranges moves on to the
                // next LineHelper.
                if (_lineHelpers[i].ProcessXmlFile <= glyphID && glyphID <= _lineHelpers[i].CleanActivity)
                {
                    ReferenceToken[] ranges = _lineHelpers[i].CloneMethod;

                    for (int j = 0; j < ranges.Length; j++)
                    {
                        if (ranges[j].ProcessDockingPane <= glyphID && glyphID <= ranges[j].GenerateNode)
                        {
                            // The baseline is the header's HideMenuItem plus the subtable's value
                            // for the glyph relative to the range start. HideMenuItem 100 plus a
                            // per-glyph value of 12 gives 112.
                            baseline = ranges[j].InsertWindow.DisableSolution.HideMenuItem + ranges[j].InsertWindow.AddAssembly(glyphID, ranges[j].ProcessDockingPane);
                            region = ranges[j].InsertWindow.DisableSolution.AllocateMenu;
                            return;
                        }
                    }


                }
            }
        }
    }
}
