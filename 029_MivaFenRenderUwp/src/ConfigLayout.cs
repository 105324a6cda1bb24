/*
 * Keeps a reusable singly linked chain of coordinate-and-value nodes behind a zero sentinel head,
 * and defines a cubic B-spline kernel.
 */
namespace MivaFen.Render.Uwp {
    class ConfigLayout {
        SymbolContext head;
        SymbolContext current;
        internal ConfigLayout() {
            AllocateSymbol();
        }
        /// <summary>
        /// Writes into the node after current, allocating one only where the chain ends, then
        /// advances current. After HideBookmark the same nodes are overwritten in order with no new
        /// allocation.
        /// </summary>
        internal SymbolContext CheckToolbox(double x, double y, int value) {
            SymbolContext node = current.captionEnabled;
            if (node == null) {
                node = new SymbolContext(x, y, value);
                current.captionEnabled = node;
            } else {
                node.timer = x;
                node.nextContainer = y;
                node.valuesMap = value;
            }
            current = current.captionEnabled;
            return node;
        }
        internal void HideBookmark() {
            current = head;
        }
        /// <summary>
        /// Discards the old chain by starting from a fresh sentinel.
        /// </summary>
        internal void AllocateSymbol() {
            head = current = new SymbolContext(0, 0, 0);
        }
    }
    class SymbolContext {
        internal double timer;
        internal double nextContainer;
        internal int valuesMap;
        internal SymbolContext captionEnabled = null;
        internal SymbolContext(double x, double y, int value)
        {
            this.timer = x;
            this.nextContainer = y;
            this.valuesMap = value;
        }
    }
    /// <summary>
    /// Bicubic distortion image resolution
    /// </summary>
    class SelectionManager : SymbolLayout {
        internal SelectionManager() {
            timer = 2.0;
        }
        internal override double ResolveControl(double x) {
            // Cubic B-spline built from truncated cubes: x = 0 gives 4/6, x = 1 gives 1/6, and |x|
            // >= 2 gives 0.
            return 1.0 / 6.0 * (PositiveCube(x + 2) - 4 * PositiveCube(x + 1) + 6 * PositiveCube(x) - 4 * PositiveCube(x - 1));
        }
        private double PositiveCube(double x) {
            return x <= 0 ? 0 : x * x * x;
        }
    }
}
