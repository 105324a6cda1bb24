/*
 * Blends the four texels around each sample point, like TreeNodeInvoker, but reads them from a
 * byte array passed to the constructor. Each texel's location comes from the virtual
 * SelectProcess, and Generate multiplies that index by a fixed stride. Per position, four sums in
 * i3 are reset, the weighted bytes of the four neighbours are added, and the scaled sums are
 * packed into one int. With no marker test and no inner generator, four bytes are read from every
 * neighbour.
 */
namespace MivaFen.Inspector
{
    internal class XmlFileInfo : PdfSpanGenerator
    {
        /// <summary>
        /// This field holds a reference to the caller's array, not a copy.
        /// </summary>
        private byte[] dataHeader;

        internal XmlFileInfo(StubDictionary lineAvailable, SpanInterpolator managerInitialized, byte[] activeMessage, byte
            lastPropStore) : base(lineAvailable, managerInitialized, lastPropStore)
        {
            rootUri = PaneManagerContextEditor.SaveLine(47337);
            dataHeader = activeMessage;
        }

        /// <summary>
        /// Because it is virtual, a derived class can change how a column and row map to a texel
        /// index. Generate calls it four times per position, once for each neighbour.
        /// </summary>
        internal virtual int SelectProcess(int lineAvailable, int managerInitialized)
        {
            return PaneManagerContextEditor.SaveLine(46897);
        }

        internal override void Generate(int[] lineAvailable, int managerInitialized, int activeMessage, int
            lastPropStore, int childVariable)
        {
            // The span start is shifted by addressAvailable and lockMap before the interpolator
            // begins.
            this.interpolator.Begin(activeMessage + addressAvailable, lastPropStore + lockMap, childVariable);

            int i1 = this.source.SaveAspect;
            int i2 = this.source.OrderComponent;
            // i3 is allocated once per span, not per position, and reused by every pass of the
            // loop.
            int[] i3 = new int[PaneManagerContextEditor.SaveLine(46901)];

            do
            {
                int x = PaneManagerContextEditor.SaveLine(46905), y = PaneManagerContextEditor.SaveLine(46909);

                this.interpolator.Coordinates(ref x, ref y);
                // Subtracting messageCollection and activeManager moves the sample point relative
                // to the texel grid before the split below.
                x -= messageCollection;
                y -= activeManager;

                // The shifts keep the whole texel part; the masks after the reset keep only the
                // low bits as weighting fractions.
                int dx = x >> PaneManagerContextEditor.SaveLine(46913);
                int dy = y >> PaneManagerContextEditor.SaveLine(46917);

                // The reset runs on every pass, because without it the sums would carry over from
                // the previous position.
                i3[PaneManagerContextEditor.SaveLine(46921)] = i3[PaneManagerContextEditor.SaveLine(46925)] =
                    i3[PaneManagerContextEditor.SaveLine(46929)] = i3[PaneManagerContextEditor.SaveLine(46933)] =
                    PaneManagerContextEditor.SaveLine(46937);

                // Masking must come after the shifts above, or the whole part in dx and dy would
                // be lost.
                x &= PaneManagerContextEditor.SaveLine(46941);
                y &= PaneManagerContextEditor.SaveLine(46945);

                // First neighbour: column dx bounded against i1 and row dy against i2, each by a
                // lower test and a test on the 0 or 1 from the comparison.
                int c0x = dx;
                if (c0x < PaneManagerContextEditor.SaveLine(46949))
                {
                    c0x = PaneManagerContextEditor.SaveLine(46953);
                }
                if ((c0x < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(46957))
                {
                    c0x = i1 - PaneManagerContextEditor.SaveLine(46961);
                }
                int c0y = dy;
                if (c0y < PaneManagerContextEditor.SaveLine(46965))
                {
                    c0y = PaneManagerContextEditor.SaveLine(46969);
                }
                if ((c0y < i2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(46973))
                {
                    c0y = i2 - PaneManagerContextEditor.SaveLine(46977);
                }
                // The row given to SelectProcess is counted from the far end, OrderComponent minus
                // c0y minus a fixed value.
                int im0 = SelectProcess(c0x, this.source.OrderComponent - c0y - PaneManagerContextEditor.SaveLine(46981));
                // Weights follow the form (C-x)(C-y), x(C-y), (C-x)y, xy. With equal constants
                // they always total C*C, because the cross terms cancel.
                int d0 = (PaneManagerContextEditor.SaveLine(46985) - x) * (PaneManagerContextEditor.SaveLine(46989) - y);

                // Four bytes at fixed offsets from a fixed stride times im0 each feed their own
                // sum. The offsets must match across all four neighbours so each sum gathers the
                // same byte position.
                i3[PaneManagerContextEditor.SaveLine(46993)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(46997) * im0];
                i3[PaneManagerContextEditor.SaveLine(47001)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47005) * im0 +
                    PaneManagerContextEditor.SaveLine(47009)];
                i3[PaneManagerContextEditor.SaveLine(47013)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47017) * im0 +
                    PaneManagerContextEditor.SaveLine(47021)];
                i3[PaneManagerContextEditor.SaveLine(47025)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47029) * im0 +
                    PaneManagerContextEditor.SaveLine(47033)];
                // Second neighbour: one column on, same row, bounded again because dx plus an
                // offset can reach i1.
                c0x = dx + PaneManagerContextEditor.SaveLine(47037);
                if (c0x < PaneManagerContextEditor.SaveLine(47041))
                {
                    c0x = PaneManagerContextEditor.SaveLine(47045);
                }
                if ((c0x < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47049))
                {
                    c0x = i1 - PaneManagerContextEditor.SaveLine(47053);
                }
                im0 = SelectProcess(c0x, this.source.OrderComponent - c0y - PaneManagerContextEditor.SaveLine(47057));
                // This weight grows with the x fraction and shrinks with the y fraction.
                d0 = x * (PaneManagerContextEditor.SaveLine(47061) - y);
                i3[PaneManagerContextEditor.SaveLine(47065)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47069) * im0];
                i3[PaneManagerContextEditor.SaveLine(47073)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47077) * im0 +
                    PaneManagerContextEditor.SaveLine(47081)];
                i3[PaneManagerContextEditor.SaveLine(47085)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47089) * im0 +
                    PaneManagerContextEditor.SaveLine(47093)];
                i3[PaneManagerContextEditor.SaveLine(47097)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47101) * im0 +
                    PaneManagerContextEditor.SaveLine(47105)];
                // Third neighbour: column dx again, row dy plus an offset; both bounds are
                // reapplied because c0y changes.
                c0x = dx;
                if (c0x < PaneManagerContextEditor.SaveLine(47109))
                {
                    c0x = PaneManagerContextEditor.SaveLine(47113);
                }
                if ((c0x < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47117))
                {
                    c0x = i1 - PaneManagerContextEditor.SaveLine(47121);
                }
                c0y = dy + PaneManagerContextEditor.SaveLine(47125);
                if (c0y < PaneManagerContextEditor.SaveLine(47129))
                {
                    c0y = PaneManagerContextEditor.SaveLine(47133);
                }
                if ((c0y < i2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47137))
                {
                    c0y = i2 - PaneManagerContextEditor.SaveLine(47141);
                }
                if ((c0y < i2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47145))
                {
                    c0y = i2 - PaneManagerContextEditor.SaveLine(47149);
                }
                im0 = SelectProcess(c0x, this.source.OrderComponent - c0y - PaneManagerContextEditor.SaveLine(47153));
                // This weight grows with the y fraction and shrinks with the x fraction.
                d0 = (PaneManagerContextEditor.SaveLine(47157) - x) * y;
                i3[PaneManagerContextEditor.SaveLine(47161)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47165) * im0];
                i3[PaneManagerContextEditor.SaveLine(47169)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47173) * im0 +
                    PaneManagerContextEditor.SaveLine(47177)];
                i3[PaneManagerContextEditor.SaveLine(47181)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47185) * im0 +
                    PaneManagerContextEditor.SaveLine(47189)];
                i3[PaneManagerContextEditor.SaveLine(47193)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47197) * im0 +
                    PaneManagerContextEditor.SaveLine(47201)];
                // Fourth neighbour: it reuses the bounded c0y from the third and recomputes only
                // the column.
                c0x = dx + PaneManagerContextEditor.SaveLine(47205);
                if (c0x < PaneManagerContextEditor.SaveLine(47209))
                {
                    c0x = PaneManagerContextEditor.SaveLine(47213);
                }
                if ((c0x < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47217))
                {
                    c0x = i1 - PaneManagerContextEditor.SaveLine(47221);
                }
                im0 = SelectProcess(c0x, this.source.OrderComponent - c0y - PaneManagerContextEditor.SaveLine(47225));
                // The product of both fractions is largest when the point is nearest this
                // neighbour.
                d0 = x * y;
                i3[PaneManagerContextEditor.SaveLine(47229)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47233) * im0];
                i3[PaneManagerContextEditor.SaveLine(47237)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47241) * im0 +
                    PaneManagerContextEditor.SaveLine(47245)];
                i3[PaneManagerContextEditor.SaveLine(47249)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47253) * im0 +
                    PaneManagerContextEditor.SaveLine(47257)];
                i3[PaneManagerContextEditor.SaveLine(47261)] += d0 * dataHeader[PaneManagerContextEditor.SaveLine(47265) * im0 +
                    PaneManagerContextEditor.SaveLine(47269)];
                // Each sum is shifted down to drop the weight scale. For one sum, a fixed amount
                // is added to (sum shifted down) times currentName before a further right shift,
                // since addition binds tighter than shifting. The parts are then shifted into
                // separate positions and added.
                lineAvailable[managerInitialized] = (PaneManagerContextEditor.SaveLine(47273) + (i3[PaneManagerContextEditor.SaveLine(47277)] >>
                    PaneManagerContextEditor.SaveLine(47281)) * currentName >> PaneManagerContextEditor.SaveLine(47285) <<
                    PaneManagerContextEditor.SaveLine(47289)) + (i3[PaneManagerContextEditor.SaveLine(47293)] >>
                    PaneManagerContextEditor.SaveLine(47297) << PaneManagerContextEditor.SaveLine(47301)) +
                    (i3[PaneManagerContextEditor.SaveLine(47305)] >> PaneManagerContextEditor.SaveLine(47309) <<
                    PaneManagerContextEditor.SaveLine(47313)) + (i3[PaneManagerContextEditor.SaveLine(47317)] >>
                    PaneManagerContextEditor.SaveLine(47321));

                // Advancing the index, the interpolator and the count together keeps output,
                // position and remaining length in step; the do-while writes at least one entry.
                managerInitialized += PaneManagerContextEditor.SaveLine(47325);
                this.interpolator = SpanInterpolator.Increment(this.interpolator);
                childVariable -= PaneManagerContextEditor.SaveLine(47329);
            }
            while (childVariable > PaneManagerContextEditor.SaveLine(47333));
        }
    }
}
