/*
 * Fills an int array with one packed value per output position by reading the single texel nearest
 * each sample point from a byte array passed to the constructor. Generate starts the shared
 * interpolator at the span origin shifted by addressAvailable and lockMap. For each position it
 * turns the interpolated coordinates into a column and a row, bounds them against SaveAspect and
 * OrderComponent, and asks the virtual SelectProcess for a texel index. It then packs four bytes
 * from dataHeader into one int. The interpolator is replaced by SpanInterpolator.Increment after
 * every position, so each step builds on the one before.
 */
namespace MivaFen.Inspector
{
    internal class ContextScope : PdfSpanGenerator
    {
        /// <summary>
        /// Holds a reference to the caller's array, not a copy, so later changes by the caller show
        /// up in the next Generate.
        /// </summary>
        private byte[] dataHeader;

        internal ContextScope(StubDictionary lineAvailable, SpanInterpolator managerInitialized, byte[] activeMessage, byte
            lastPropStore) : base(lineAvailable, managerInitialized, lastPropStore)
        {
            rootUri = PaneManagerContextEditor.SaveLine(47449);
            dataHeader = activeMessage;
        }

        /// <summary>
        /// Returns the texel index for a column and a flipped row. Generate multiplies it by
        /// the per-texel stride.
        /// </summary>
        internal virtual int SelectProcess(int lineAvailable, int managerInitialized)
        {
            return PaneManagerContextEditor.SaveLine(47341);
        }

        internal override void Generate(int[] lineAvailable, int managerInitialized, int activeMessage, int
            lastPropStore, int childVariable)
        {
            this.interpolator.Begin(activeMessage + addressAvailable, lastPropStore + lockMap, childVariable);

            // i1 bounds columns and i2 bounds rows; both are read once, so changes to source
            // during a span are not seen.
            int i1 = this.source.SaveAspect;
            int i2 = this.source.OrderComponent;

            do
            {
                int x = PaneManagerContextEditor.SaveLine(47345), y = PaneManagerContextEditor.SaveLine(47349);

                this.interpolator.Coordinates(ref x, ref y);

                // An arithmetic right shift drops the low bits, turning interpolator units into
                // whole texel steps; negative values round toward minus infinity.
                int dx = x >> PaneManagerContextEditor.SaveLine(47353);
                int dy = y >> PaneManagerContextEditor.SaveLine(47357);

                if (dx < PaneManagerContextEditor.SaveLine(47361))
                {
                    dx = PaneManagerContextEditor.SaveLine(47365);
                }
                // The result of dx < i1, as 0 or 1, is compared with a fixed value, and on a match
                // dx is reset to i1 minus an offset; the same pattern bounds dy against i2 below.
                if ((dx < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47369))
                {
                    dx = i1 - PaneManagerContextEditor.SaveLine(47373);
                }
                if (dy < PaneManagerContextEditor.SaveLine(47377))
                {
                    dy = PaneManagerContextEditor.SaveLine(47381);
                }
                if ((dy < i2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(47385))
                {
                    dy = i2 - PaneManagerContextEditor.SaveLine(47389);
                }
                // The row handed to SelectProcess is counted from the far end, OrderComponent
                // minus dy minus a fixed value, so a larger dy selects a row nearer the start.
                int im0 = SelectProcess(dx, this.source.OrderComponent - dy - PaneManagerContextEditor.SaveLine(47393));

                // Four bytes at fixed offsets from a fixed stride times im0 are shifted into
                // separate positions and summed; the shifts must not overlap, or one byte would
                // carry into the next.
                lineAvailable[managerInitialized] =
                    (dataHeader[PaneManagerContextEditor.SaveLine(47397) * im0 + PaneManagerContextEditor.SaveLine(47401)] <<
                        PaneManagerContextEditor.SaveLine(47405)) +
                    (dataHeader[PaneManagerContextEditor.SaveLine(47409) * im0] << PaneManagerContextEditor.SaveLine(47413))
                        +
                    (dataHeader[PaneManagerContextEditor.SaveLine(47417) * im0 + PaneManagerContextEditor.SaveLine(47421)]
                        << PaneManagerContextEditor.SaveLine(47425))
                    + dataHeader[PaneManagerContextEditor.SaveLine(47429) * im0 + PaneManagerContextEditor.SaveLine(47433)];

                managerInitialized += PaneManagerContextEditor.SaveLine(47437);
                this.interpolator = SpanInterpolator.Increment(this.interpolator);
                // The do-while runs its body once even when childVariable already fails the loop
                // test, so a span of zero length still writes one entry.
                childVariable -= PaneManagerContextEditor.SaveLine(47441);
            }
            while (childVariable > PaneManagerContextEditor.SaveLine(47445));
        }
    }
}
