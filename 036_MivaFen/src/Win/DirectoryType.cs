/*
 * Reads a two-format substitution subtable from a font stream and maps code values through it.
 * AddDisk reads a header at the stream's current position. It then reads either one signed delta
 * (format 1) or an array of replacement values (format 2). Last, it reads the coverage table at an
 * offset counted from the subtable's start. ReplaceAspect applies the delta or looks up the
 * coverage index in the array, and CheckNetwork runs ReplaceAspect over a whole array in place.
 */
namespace MivaFen.Win
{
    /// @cond NODOC

    class DirectoryType : WindowHelper
    {
        internal ushort JoinDeployment
        {
            get { return format; }
            set { format = value; }
        }
        ushort format;//format - need to save

        internal ushort UnregisterMenu
        {
            get { return coverageOffset; }
            set { coverageOffset = value; }
        }
        ushort coverageOffset;

        internal TemplateManager HideContext
        {
            get { return coverage; }
            set { coverage = value; }
        }
        TemplateManager coverage;

        internal short FindQueue
        {
            get { return delta; }
            set { delta = value; }
        }
        short delta;

        internal ushort EditStream
        {
            get { return glyphCount; }
            set { glyphCount = value; }
        }
        ushort glyphCount;

        internal int[] DeleteResource
        {
            get { return substitutes; }
            set { substitutes = value; }
        }
        int[] substitutes;

        internal static DirectoryType AddDisk(System.IO.Stream stream)
        {

            // The coverage offset read below counts from this position, not from wherever the
            // stream is left after the format-specific reads.
            long start = stream.Position;

            DirectoryType bookmark = new DirectoryType();
            bookmark.format = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearAction(stream, ref bookmark.isValid);
            bookmark.coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearAction(stream, ref bookmark.isValid);
            switch (bookmark.format) // format
            {
                case 1:
                    bookmark.delta =
                        MivaFen.Graphics.Fonts.Otf.OtfTable.UpdateSelection(stream, ref bookmark.isValid);
                    break;
                case 2:
                    bookmark.glyphCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ClearAction(stream, ref bookmark.isValid);
                    // The array is sized by the count just read, so a count of zero gives an empty
                    // array and format 2 then returns every input unchanged.
                    bookmark.substitutes = new int[bookmark.glyphCount];
                    MivaFen.Graphics.Fonts.Otf.OtfTable.UncheckAction(stream, bookmark.substitutes,
                                                                          ref bookmark.isValid);
                    break;
                default:
                    // Any other format marks the subtable invalid but still returns it, and its
                    // coverage is still read if the offset is non-zero.
                    bookmark.isValid = false;
                    break;
            }

            // An offset of zero leaves coverage null; ReplaceAspect handles that for format 2,
            // while ViewCondition needs coverage to have been read.
            if (bookmark.coverageOffset > 0)
            {
                stream.Seek(start + bookmark.coverageOffset, System.IO.SeekOrigin.Begin);
                bookmark.coverage = TemplateManager.AddDisk(stream);
            }

            return bookmark;
        }

        /// <summary>
        /// </summary>
        /// <param name="unicode"> </param>
        /// <returns> </returns>
        internal override bool ViewCondition(int unicode)
        {
            return coverage.ViewCondition(unicode);
        }

        internal override int ReplaceAspect(int unicode)
        {
            int glyphIndex = unicode;
            switch (format)
            {
                case 1:
                    // format 1 
                    glyphIndex = unicode + delta;
                    break;
                case 2:
                    // format 2
                    if (coverage == null) break;
                    int i2 = coverage.AllocateTemplate(unicode);
                    // An index of -1, or one at or past the array's end, leaves the input
                    // unchanged; with substitutes {10, 11, 12}, index 2 yields 12.
                    if (i2 >= 0 && i2 < substitutes.Length) glyphIndex = substitutes[i2];
                    break;
            }
            return glyphIndex;
        }

        internal override ushort[] CheckNetwork(params ushort[] unicodes)
        {
            for (int i = 0; i < unicodes.Length; i++)
            {
                // The cast keeps the low 16 bits, so a result of 70000 is stored as 4464; the
                // caller's array is overwritten and also returned.
                unicodes[i] = (ushort) ReplaceAspect(unicodes[i]);
            }
            return unicodes;
        }

        public override string ToString()
        {
            return PluginQueue.DeployAspect(165008);
        }
    }

    /// @endcond
}
