/*
 * Keeps a reusable singly linked chain of EmulatorFactory nodes behind a sentinel. Register fills
 * the node after the cursor, allocating one only when the chain ends there. DeployDatabase rewinds
 * the cursor so later Register calls overwrite existing nodes. AddOutline discards the whole
 * chain.
 */
namespace MivaFen.Render.Mono
{
    internal class TreeNodeToken
    {
        private EmulatorFactory _start;
        private EmulatorFactory _next;

        internal TreeNodeToken()
        {
            AddOutline();
        }

        /// <summary>
        /// A reused node keeps its old link and its old handlerID; only the coordinates and the
        /// length are overwritten.
        /// </summary>
        internal EmulatorFactory Register(double ANewCos, double ANewSin, int ANewLength)
        {
            EmulatorFactory result = _next.lastCaption;
            if (result == null)
            {
                result = new EmulatorFactory(ANewCos, ANewSin, ANewLength);
                _next.lastCaption = result;
            }
            else
            {
                result.firstNode = ANewCos;
                result.nodeInstance = ANewSin;
                result.nodeID = ANewLength;
            }
            // Moves the cursor onto the node just filled, so the next call fills the node after
            // it.
            _next = _next.lastCaption;
            return result;
        }

        internal void DeployDatabase()
        {
            _next = _start;
        }

        /// <summary>
        /// The sentinel at 0,0 is never returned by Register.
        /// </summary>
        internal void AddOutline()
        {
            _start = _next = new EmulatorFactory(0, 0, 0);
        }
    }

    /// <summary>
    /// A point that also carries an int length and a link to the next node in TreeNodeToken's
    /// chain.
    /// </summary>
    internal class EmulatorFactory : SymbolEventArgs
    {
        internal int nodeID;
        internal EmulatorFactory lastCaption;

        internal EmulatorFactory(double ANewCos, double ANewSin, int ANewLength)
            : base(ANewCos, ANewSin)
        {
            nodeID = ANewLength;
        }
    }
}
