/*
 * Three small mutable holders: DesignerEntry groups an index, a VectorDesigner and a flag,
 * PairStack keeps up to 63 integer pairs, and ValuePair holds one pair. PairStack reuses its
 * ValuePair objects in place, so a pair handed out by Peek changes when a later Push writes to its
 * slot.
 */
namespace MivaFen.Wpf {
    internal class DesignerEntry {
        private int index;
        private VectorDesigner designer;
        private bool flag;
        public DesignerEntry() {
        }
        internal int Index {
            get {
                return index;
            }
            set {
                index = value;
            }
        }
        internal VectorDesigner Designer {
            get {
                return designer;
            }
            set {
                designer = value;
            }
        }
        internal bool Flag {
            get {
                return flag;
            }
            set {
                flag = value;
            }
        }
    }
    internal class PairStack {
        private ValuePair[] items;
        private int count;
        internal PairStack() {
            items = new ValuePair[63];
            count = 0;
        }
        /// <summary>
        /// Returns 1 after storing the pair, or 0 without change once 63 pairs are held; each
        /// slot's ValuePair is created on first use and overwritten afterwards.
        /// </summary>
        internal int Push(int first, int second) {
            if (this.count < 63) {
                if (this.items[this.count] == null) {
                    this.items[this.count] = new ValuePair();
                }
                this.items[this.count].First = first;
                this.items[this.count].Second = second;
                this.count++;
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Removing at least as many pairs as are held empties the stack: with count 5, Pop(7) sets
        /// count to 0.
        /// </summary>
        internal void Pop(int amount) {
            if (count > amount) {
                count -= amount;
                return;
            }
            count = 0;
        }
        /// <summary>
        /// Depth 1 yields the top pair; when depth exceeds count (count 3, depth 4 gives position
        /// -1) it returns 0 and leaves pair untouched.
        /// </summary>
        internal int Peek(ref ValuePair pair, int depth) {
            int position = this.count - depth;
            if (position >= 0) {
                pair = this.items[position];
                return 1;
            }
            return 0;
        }
    }
    internal class ValuePair {
        private int first;
        private int second;
        public ValuePair() {
        }
        internal int First {
            get {
                return first;
            }
            set {
                first = value;
            }
        }
        internal int Second {
            get {
                return second;
            }
            set {
                second = value;
            }
        }
    }
}
