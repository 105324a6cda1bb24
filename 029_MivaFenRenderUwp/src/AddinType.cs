/*
 * Every method body is empty: none changes state, and CleanPane returns 0 without altering its ref
 * arguments.
 */
using MivaFen.Graphics;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp {
    internal class AddinType {
        public AddinType() { }

        internal void ReduceTreeNode() {
        }

        internal void LoadResource(double first, double second, int kind) {
        }

        private void ChangeAspect() {
        }

        private void ResolveTemplate(int kind) {
        }

        internal int CleanPane(ref double first, ref double second) {
            return 0;
        }
    }
}
