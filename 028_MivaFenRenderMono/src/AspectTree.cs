/*
 * Holds a pair of doubles that the two properties read and write; the parameterless constructor
 * leaves both at zero.
 */
namespace MivaFen.Render.Mono {
    internal class AspectTree {
        private double first;
        private double second;

        internal AspectTree() { }

        internal AspectTree(double first, double second) {
            this.first = first;
            this.second = second;
        }

        internal double DetachPage {
            get { return first; }
            set { first = value; }
        }

        internal double RebuildTreeNode {
            get { return second; }
            set { second = value; }
        }
    }
}
