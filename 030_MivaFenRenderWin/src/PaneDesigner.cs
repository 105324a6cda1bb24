namespace MivaFen.Render.Win {
    /// <summary>
    /// Holds a pair of doubles through the SortTeltanex and CloneStore properties. The parameterless
    /// constructor leaves both at zero.
    /// </summary>
    internal class PaneDesigner {
        private double reasonSet;

        private double wrapperSet;

        internal PaneDesigner() {
        }

        internal PaneDesigner(double reasonSet, double wrapperSet) {
            this.reasonSet = reasonSet;
            this.wrapperSet = wrapperSet;
        }

        internal double SortTeltanex {
            get {
                return reasonSet;
            }
            set {
                reasonSet = value;
            }
        }

        internal double CloneStore {
            get {
                return wrapperSet;
            }
            set {
                wrapperSet = value;
            }
        }
    }
}
