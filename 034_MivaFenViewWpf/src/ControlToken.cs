/*
 * Pairs an owner, fixed at construction and exposed read-only, with a State object that callers
 * may read and replace freely.
 */
namespace MivaFen.View.Wpf {
    internal class ControlToken {
        protected VectorEventArgs owner;
        protected object state;

        internal ControlToken(VectorEventArgs owner) {
            this.owner = owner;
        }

        internal VectorEventArgs Owner {
            get {
                return owner;
            }
        }

        internal object State {
            get {
                return state;
            }
            set {
                state = value;
            }
        }
    }
}
