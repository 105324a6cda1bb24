/*
 * Keeps a reusable linked list of DatabaseOptions nodes behind a dummy head node. PublishTeltanex
 * rewinds the cursor to the head. Each SplitImage call moves to the next node, overwriting it if
 * it exists or appending one if not, so later passes reuse earlier nodes. DisposeSelection drops
 * the whole list and starts a fresh head.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class StubSerializer
    {
        DatabaseOptions firstTrace, trace;

        internal StubSerializer()
        {
            DisposeSelection();
        }

        internal DatabaseOptions SplitImage(double x, double y, int value)
        {
            DatabaseOptions nextTrace = this.trace.previousVersion;

            if (nextTrace == null)
            {
                nextTrace = new DatabaseOptions(x, y, value);
                this.trace.previousVersion = nextTrace;
            }
            else
            {
                nextTrace.centerPointX = x;
                nextTrace.centerPointY = y;
                nextTrace.previousSession = value;
            }

            trace = trace.previousVersion;

            return nextTrace;
        }

        internal void PublishTeltanex()
        {
            this.trace = this.firstTrace;
        }

        internal void DisposeSelection()
        {
            this.firstTrace = this.trace = new DatabaseOptions(0.0, 0.0, 0);
        }
    }
}
