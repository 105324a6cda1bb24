/*
 * Produces one packed int per output position by blending the four texels around each sample
 * point. The weights come from the fractional bits of the interpolated coordinates. When
 * categorySet is set, it first renders the same span into a scratch array, and after the main loop
 * those values are merged into masked bits of each output entry, scaled by currentName. Texel
 * bytes come from the source's DetachVector. A texel whose marker byte equals a fixed value adds
 * fixed amounts in place of its stored bytes.
 */
namespace MivaFen.Inspector
{
    internal class TreeNodeInvoker : PdfSpanGenerator
    {
        /// <summary>
        /// Optional inner generator. When it is null, output comes from the texels alone and the
        /// merge pass after the loop is skipped.
        /// </summary>
        private PdfSpanGenerator categorySet;

        internal TreeNodeInvoker(StubDictionary lineAvailable, SpanInterpolator managerInitialized, byte activeMessage,
            PdfSpanGenerator lastPropStore) : base(lineAvailable, managerInitialized, activeMessage)
        {
            rootUri = PaneManagerContextEditor.SaveLine(47985);
            categorySet = lastPropStore;
        }

        internal override void Generate(int[] lineAvailable, int managerInitialized, int activeMessage, int
            lastPropStore, int childVariable)
        {
            this.interpolator.Begin(activeMessage + addressAvailable, lastPropStore + lockMap, childVariable);

            // The as-cast yields null when DetachVector is not a CommandQueue, and the indexer
            // access then throws NullReferenceException.
            byte[] d = ((object)this.source.DetachVector as CommandQueue).ClearResource[
                PaneManagerContextEditor.SaveLine(47453)];

            int i1 = this.source.SaveAspect;
            int i2 = this.source.OrderComponent;
            // a holds the weighted sums for one position; it is allocated once per span and reset
            // at the start of every pass.
            int[] a = new int[PaneManagerContextEditor.SaveLine(47457)];
            // b gets one entry per position from categorySet. A negative childVariable makes this
            // allocation throw OverflowException.
            int[] b = new int[childVariable];
            // a0 keeps the first output index, because managerInitialized advances inside the loop
            // and the merge pass must start from the beginning.
            int a0 = managerInitialized;

            if (categorySet != null)
            {
                // Runs before the main loop so b is complete when merged. It uses the same origin
                // and length and writes from a fixed start index in b.
                categorySet.Generate(b, PaneManagerContextEditor.SaveLine(47461), activeMessage, lastPropStore,
                    childVariable);
            }

            do
            {
                int x = PaneManagerContextEditor.SaveLine(47465), y = PaneManagerContextEditor.SaveLine(47469);

                this.interpolator.Coordinates(ref x, ref y);
                // Subtracting messageCollection and activeManager moves the sample point relative
                // to the texel grid before the coordinates are split.
                x -= messageCollection;
                y -= activeManager;

                // dx and dy take the whole texel part. The masks below keep only the low bits of x
                // and y as the fractions that weight the four neighbours.
                int dx = x >> PaneManagerContextEditor.SaveLine(47473);
                int dy = y >> PaneManagerContextEditor.SaveLine(47477);

                a[PaneManagerContextEditor.SaveLine(47481)] = a[PaneManagerContextEditor.SaveLine(47485)] =
                    a[PaneManagerContextEditor.SaveLine(47489)] = a[PaneManagerContextEditor.SaveLine(47493)] =
                    PaneManagerContextEditor.SaveLine(47497);
                // This must come after the shifts above; masking first would lose the whole part
                // that dx and dy need.
                x &= PaneManagerContextEditor.SaveLine(47501);
                y &= PaneManagerContextEditor.SaveLine(47505);

                // First neighbour: column dx and row dy, each bounded against i1 and i2 before any
                // index is formed.
                int c0x = dx;

                if (c0x < PaneManagerContextEditor.SaveLine(47509))
                {
                    c0x = PaneManagerContextEditor.SaveLine(47513);
                }
                if ((c0x < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47517))
                {
                    c0x = i1 - PaneManagerContextEditor.SaveLine(47521);
                }

                int c0y = dy;

                if (c0y < PaneManagerContextEditor.SaveLine(47525))
                {
                    c0y = PaneManagerContextEditor.SaveLine(47529);
                }
                if ((c0y < i2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47533))
                {
                    c0y = i2 - PaneManagerContextEditor.SaveLine(47537);
                }

                // Byte offset, rows counted from the far end: ci = ((OrderComponent - c0y - k) *
                // i1 + c0x) * rootUri, with k fixed.
                int ci = ((this.source.OrderComponent - c0y - PaneManagerContextEditor.SaveLine(47541)) * i1 + c0x) *
                    rootUri;
                // The four weights have the form (C-x)(C-y), x(C-y), (C-x)y and xy. If the
                // constants are equal, they sum to C*C for any fractions, since (C-x)(C-y) +
                // x(C-y) + (C-x)y + xy = C*C.
                int d0 = (PaneManagerContextEditor.SaveLine(47545) - x) * (PaneManagerContextEditor.SaveLine(47549) - y);

                // The byte at a fixed offset from ci acts as a marker. On a match, no texel bytes
                // are read and three accumulator updates use fixed multipliers instead.
                if (d[ci + PaneManagerContextEditor.SaveLine(47553)] == PaneManagerContextEditor.SaveLine(47557))
                {
                    a[PaneManagerContextEditor.SaveLine(47561)] += d0 * PaneManagerContextEditor.SaveLine(47565);
                    a[PaneManagerContextEditor.SaveLine(47569)] += d0 * PaneManagerContextEditor.SaveLine(47573);
                    a[PaneManagerContextEditor.SaveLine(47577)] += d0 * PaneManagerContextEditor.SaveLine(47581);
                }
                else
                {
                    // Otherwise ci steps by fixed amounts between four reads, and each byte, times
                    // the weight, goes to its own sum.
                    a[PaneManagerContextEditor.SaveLine(47585)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47589);
                    a[PaneManagerContextEditor.SaveLine(47593)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47597);
                    a[PaneManagerContextEditor.SaveLine(47601)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47605);
                    a[PaneManagerContextEditor.SaveLine(47609)] += d0 * d[ci];
                }

                // Second neighbour: one column on, same row. It is bounded again because dx plus
                // an offset can reach i1.
                c0x = dx + PaneManagerContextEditor.SaveLine(47613);
                if (c0x < PaneManagerContextEditor.SaveLine(47617))
                {
                    c0x = PaneManagerContextEditor.SaveLine(47621);
                }
                if ((c0x < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47625))
                {
                    c0x = i1 - PaneManagerContextEditor.SaveLine(47629);
                }

                ci = ((this.source.OrderComponent - c0y - PaneManagerContextEditor.SaveLine(47633)) * i1 + c0x) * rootUri;
                // The weight grows with the x fraction and shrinks with the y fraction.
                d0 = x * (PaneManagerContextEditor.SaveLine(47637) - y);

                if (d[ci + PaneManagerContextEditor.SaveLine(47641)] == PaneManagerContextEditor.SaveLine(47645))
                {
                    a[PaneManagerContextEditor.SaveLine(47649)] += d0 * PaneManagerContextEditor.SaveLine(47653);
                    a[PaneManagerContextEditor.SaveLine(47657)] += d0 * PaneManagerContextEditor.SaveLine(47661);
                    a[PaneManagerContextEditor.SaveLine(47665)] += d0 * PaneManagerContextEditor.SaveLine(47669);
                }
                else
                {
                    a[PaneManagerContextEditor.SaveLine(47673)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47677);
                    a[PaneManagerContextEditor.SaveLine(47681)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47685);
                    a[PaneManagerContextEditor.SaveLine(47689)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47693);
                    a[PaneManagerContextEditor.SaveLine(47697)] += d0 * d[ci];
                }

                // Third neighbour: column dx again and row dy plus an offset. Both bounds are
                // applied afresh because c0y changes here.
                c0x = dx;

                if (c0x < PaneManagerContextEditor.SaveLine(47701))
                {
                    c0x = PaneManagerContextEditor.SaveLine(47705);
                }
                if ((c0x < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47709))
                {
                    c0x = i1 - PaneManagerContextEditor.SaveLine(47713);
                }

                c0y = dy + PaneManagerContextEditor.SaveLine(47717);

                if (c0y < PaneManagerContextEditor.SaveLine(47721))
                {
                    c0y = PaneManagerContextEditor.SaveLine(47725);
                }
                if ((c0y < i2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47729))
                {
                    c0y = i2 - PaneManagerContextEditor.SaveLine(47733);
                }
                if ((c0y < i2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47737))
                {
                    c0y = i2 - PaneManagerContextEditor.SaveLine(47741);
                }

                ci = ((this.source.OrderComponent - c0y - PaneManagerContextEditor.SaveLine(47745)) * i1 + c0x) *
                    rootUri;
                // The weight grows with the y fraction and shrinks with the x fraction.
                d0 = (PaneManagerContextEditor.SaveLine(47749) - x) * y;

                if (d[ci + PaneManagerContextEditor.SaveLine(47753)] == PaneManagerContextEditor.SaveLine(47757))
                {
                    a[PaneManagerContextEditor.SaveLine(47761)] += d0 * PaneManagerContextEditor.SaveLine(47765);
                    a[PaneManagerContextEditor.SaveLine(47769)] += d0 * PaneManagerContextEditor.SaveLine(47773);
                    a[PaneManagerContextEditor.SaveLine(47777)] += d0 * PaneManagerContextEditor.SaveLine(47781);
                }
                else
                {
                    a[PaneManagerContextEditor.SaveLine(47785)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47789);
                    a[PaneManagerContextEditor.SaveLine(47793)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47797);
                    a[PaneManagerContextEditor.SaveLine(47801)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47805);
                    a[PaneManagerContextEditor.SaveLine(47809)] += d0 * d[ci];
                }

                // Fourth neighbour: it keeps the c0y bounded above and recomputes only the column.
                c0x = dx + PaneManagerContextEditor.SaveLine(47813);
                if (c0x < PaneManagerContextEditor.SaveLine(47817))
                {
                    c0x = PaneManagerContextEditor.SaveLine(47821);
                }
                if ((c0x < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47825))
                {
                    c0x = i1 - PaneManagerContextEditor.SaveLine(47829);
                }

                ci = ((this.source.OrderComponent - c0y - PaneManagerContextEditor.SaveLine(47833)) * i1 + c0x) *
                    rootUri;
                // This product of both fractions is largest when the sample point sits closest to
                // this neighbour.
                d0 = x * y;

                if (d[ci + PaneManagerContextEditor.SaveLine(47837)] == PaneManagerContextEditor.SaveLine(47841))
                {
                    a[PaneManagerContextEditor.SaveLine(47845)] += d0 * PaneManagerContextEditor.SaveLine(47849);
                    a[PaneManagerContextEditor.SaveLine(47853)] += d0 * PaneManagerContextEditor.SaveLine(47857);
                    a[PaneManagerContextEditor.SaveLine(47861)] += d0 * PaneManagerContextEditor.SaveLine(47865);
                }
                else
                {
                    a[PaneManagerContextEditor.SaveLine(47869)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47873);
                    a[PaneManagerContextEditor.SaveLine(47877)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47881);
                    a[PaneManagerContextEditor.SaveLine(47885)] += d0 * d[ci];
                    ci += PaneManagerContextEditor.SaveLine(47889);
                    a[PaneManagerContextEditor.SaveLine(47893)] += d0 * d[ci];
                }

                // Each sum is shifted down to remove the weight scale. One is also multiplied by
                // currentName and divided by a fixed value, and the four parts are shifted into
                // separate positions and added.
                lineAvailable[managerInitialized] =
                    (((a[PaneManagerContextEditor.SaveLine(47897)] >> PaneManagerContextEditor.SaveLine(47901)) *
                        currentName / PaneManagerContextEditor.SaveLine(47905) <<
                        PaneManagerContextEditor.SaveLine(47909)) +
                     (a[PaneManagerContextEditor.SaveLine(47913)] >> PaneManagerContextEditor.SaveLine(47917) <<
                         PaneManagerContextEditor.SaveLine(47921)) +
                     (a[PaneManagerContextEditor.SaveLine(47925)] >> PaneManagerContextEditor.SaveLine(47929) <<
                         PaneManagerContextEditor.SaveLine(47933)) +
                     (a[PaneManagerContextEditor.SaveLine(47937)] >> PaneManagerContextEditor.SaveLine(47941)));

                // managerInitialized advances and childVariable drops each pass; the do-while
                // writes at least one entry.
                managerInitialized += PaneManagerContextEditor.SaveLine(47945);
                this.interpolator = SpanInterpolator.Increment(this.interpolator);
                childVariable -= PaneManagerContextEditor.SaveLine(47949);
            }
            while (childVariable > PaneManagerContextEditor.SaveLine(47953));

            // Merge pass: it keeps the masked bits already in each output entry. To them it adds
            // b's masked bits times currentName, plus a fixed amount, shifted down and then up
            // into place.
            if (categorySet != null)
            {
                // x walks b from a fixed start by a fixed step and indexes lineAvailable from a0,
                // so the loop is bounded by b's length.
                for (int x = PaneManagerContextEditor.SaveLine(47957); x < b.Length;
                    x += PaneManagerContextEditor.SaveLine(47981))
                {
                    lineAvailable[a0 + x] = (lineAvailable[a0 + x] & PaneManagerContextEditor.SaveLine(47961)) +
                        ((b[x] & PaneManagerContextEditor.SaveLine(47965)) * currentName +
                         PaneManagerContextEditor.SaveLine(47969) >> PaneManagerContextEditor.SaveLine(47973) <<
                         PaneManagerContextEditor.SaveLine(47977));
                }
            }
        }
    }
}
