/*
 * Wraps a single QueueType. The public constructor supplies a new ActivityAttribute, while the
 * internal one takes a given instance. BuildDomain lets code in the same assembly read or replace
 * the wrapped value.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class SymbolQueue
    {
        private QueueType firstContainer;

        #region Constructors

        internal SymbolQueue(QueueType firstContainer)
        {
            this.firstContainer = firstContainer;
        }

        public SymbolQueue()
            : this(new ActivityAttribute())
        {
        }
        #endregion

        internal QueueType BuildDomain
        {
            get { return this.firstContainer; }
            set { this.firstContainer = value; }
        }
    }
}
