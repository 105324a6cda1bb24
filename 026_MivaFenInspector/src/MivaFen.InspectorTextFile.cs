/*
 * Holds one int array sized at construction; NavigateXmlFile returns that same array, so writes
 * through it persist, as TestOutline relies on.
 */
namespace MivaFen.Inspector {
    internal class TextFileCollection {
        private int[] lineAvailable;
        internal TextFileCollection () {
            lineAvailable = new int[PaneManagerContextEditor.SaveLine(1477444)];
        }
        internal int[] NavigateXmlFile {
            get { 
                return this.lineAvailable;
            }
        }
    }
}
