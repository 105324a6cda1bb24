/*
 * Keeps a bounded stack of DomainOptions. The two factory methods build entries from an int and a
 * ClientScope, with the flag set to false or to the given value. FormatGroup pushes, ViewForm pops
 * and SearchContext peeks, and both of the last two return null on an empty stack instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.Win {
    internal class SelectionSerializer {
        Stack<DomainOptions> namesList;

        internal SelectionSerializer() {
            namesList = new Stack<DomainOptions>();
        }

        internal int DeleteControl {
            get {
                return namesList.Count;
            }
        }

        internal DomainOptions SelectConnection(int namesList, ClientScope nextUri) {
            return new DomainOptions() { JoinIcon = namesList, FormatGroup=nextUri, ViewForm = false };
        }

        internal DomainOptions JoinIcon(int namesList, ClientScope nextUri, bool nameInstance) {
            return new DomainOptions() { JoinIcon = namesList, FormatGroup = nextUri, ViewForm = nameInstance };
        }

        internal void FormatGroup(OutlineProvider namesList, DomainOptions nextUri) {
            // The push is silently dropped once the stack holds UncheckResource + 2 entries; e.g.
            // UncheckResource 3 allows 5 entries.
            if (this.namesList.Count < namesList.UncheckResource + 2) {
                this.namesList.Push(nextUri);
            }
        }

        internal DomainOptions ViewForm() {
            DomainOptions current = null;
            if (namesList.Count > 0) {
                current = namesList.Pop();
            }

            return current;
        }

        internal DomainOptions SearchContext() {
            DomainOptions current = null;
            if (namesList.Count > 0) {
                current = namesList.Peek();
            }

            return current;
        }
    }
}
