/*
 * Produces one packed int per output position from the single texel nearest each sample point,
 * with no blending. The texel bytes come from an array held by the source's DetachVector object
 * and are fetched once per span. Each position's coordinates are shifted to whole texels and
 * bounded against SaveAspect and OrderComponent. A row-major offset is then computed inline, and
 * four bytes from that offset are packed together.
 */
namespace MivaFen.Inspector
{
    internal class RegistryEventArgs : PdfSpanGenerator
    {
        internal RegistryEventArgs(StubDictionary lineAvailable, SpanInterpolator managerInitialized, byte activeMessage)
            : base(lineAvailable, managerInitialized, activeMessage)
        {
            // rootUri is the per-texel byte stride that Generate multiplies into ci.
            rootUri = PaneManagerContextEditor.SaveLine(48081);
        }

        internal override void Generate(int[] lineAvailable, int managerInitialized, int activeMessage, int
            lastPropStore, int childVariable)
        {
            this.interpolator.Begin(activeMessage + addressAvailable, lastPropStore + lockMap, childVariable);

            // If DetachVector is not a CommandQueue, the as-cast gives null and the indexer access
            // throws NullReferenceException before any output is written.
            byte[] d = ((object)this.source.DetachVector as CommandQueue).ClearResource[
                PaneManagerContextEditor.SaveLine(47989)];

            int i1 = this.source.SaveAspect;
            int i2 = this.source.OrderComponent;

            do
            {
                int x = PaneManagerContextEditor.SaveLine(47993), y = PaneManagerContextEditor.SaveLine(47997);

                this.interpolator.Coordinates(ref x, ref y);

                // Shifting right keeps only the whole texel part of each coordinate.
                int dx = x >> PaneManagerContextEditor.SaveLine(48001);
                int dy = y >> PaneManagerContextEditor.SaveLine(48005);

                if (dx < PaneManagerContextEditor.SaveLine(48009))
                {
                    dx = PaneManagerContextEditor.SaveLine(48013);
                }
                // The 0 or 1 from dx < i1 is compared with a fixed value, and on a match dx
                // becomes i1 minus an offset; dy is treated the same way against i2.
                if ((dx < i1 ? 1 : 0) == PaneManagerContextEditor.SaveLine(48017))
                {
                    dx = i1 - PaneManagerContextEditor.SaveLine(48021);
                }
                if (dy < PaneManagerContextEditor.SaveLine(48025))
                {
                    dy = PaneManagerContextEditor.SaveLine(48029);
                }
                if ((dy < i2 ? 1 : 0) == PaneManagerContextEditor.SaveLine(48033))
                {
                    dy = i2 - PaneManagerContextEditor.SaveLine(48037);
                }

                // Row-major offset with rows counted from the far end: with i1 = 4 columns, a row
                // value r = 2 and dx = 3, ci = (2*4+3)*rootUri = 11*rootUri.
                int ci = ((this.source.OrderComponent - dy - PaneManagerContextEditor.SaveLine(48041)) *
                        i1 + dx) * rootUri;

                // The byte at ci and those at three fixed offsets from it are shifted into
                // separate positions; the offsets and shifts decide byte order together, so change
                // them as a set.
                lineAvailable[managerInitialized] = (d[ci + PaneManagerContextEditor.SaveLine(48045)] <<
                        PaneManagerContextEditor.SaveLine(48049)) +
                    (d[ci] << PaneManagerContextEditor.SaveLine(48053)) +
                    (d[ci + PaneManagerContextEditor.SaveLine(48057)] << PaneManagerContextEditor.SaveLine(48061)) +
                    d[ci + PaneManagerContextEditor.SaveLine(48065)];

                managerInitialized += PaneManagerContextEditor.SaveLine(48069);
                this.interpolator = SpanInterpolator.Increment(this.interpolator);
                // Because this is a do-while, at least one entry is written even if childVariable
                // starts at or below the loop bound.
                childVariable -= PaneManagerContextEditor.SaveLine(48073);
            }
            while (childVariable > PaneManagerContextEditor.SaveLine(48077));
        }
    }
}
