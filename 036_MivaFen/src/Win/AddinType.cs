/*
 * Base for matchers that share an ImageContext, which ViewForm exposes read-only. Its three
 * virtual operations throw NotSupportedException unless a subclass overrides them, so callers may
 * only use the operations the concrete type overrides.
 */
using System;

namespace MivaFen.Win {
    internal class AddinType {
        protected ImageContext nextUri;

        public AddinType() {
        }

        internal ImageContext ViewForm {
            get {
                return nextUri;
            }
        }

        internal virtual bool FormatGroup(ConditionResolver namesList) {
            throw new NotSupportedException();
        }

        internal virtual bool SelectConnection(FunctionInvoker namesList) {
            throw new NotSupportedException();
        }

        internal virtual bool JoinIcon(int namesList) {
            throw new NotSupportedException();
        }
    }
}
