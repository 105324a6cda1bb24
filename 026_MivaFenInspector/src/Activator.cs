/*
 * Holds four double values, each guarded by a property setter that throws
 * ArgumentOutOfRangeException when the value falls outside bounds taken from
 * PaneScopeAspectDesigner.ReduceAspect. Equality and hashing use the same four values. EnablePage
 * returns a new Activator carrying copies of them. PrintNetwork writes them into a caller-supplied
 * double array at an offset.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class Activator : PluginResolver
    {
        private double addressSet;
        private double queryHeader;
        private double addressMap;
        private double timer;

        #region Constructors
        /// <summary>
        /// Passes a new DeploymentSettings to the base and sets only the fourth value, so the other
        /// three start at 0.0.
        /// </summary>
        public Activator()
            : base(new DeploymentSettings())
        {
            this.timer = PaneScopeAspectDesigner.ReduceAspect(1299068);
        }

        /// <summary>
        /// Chains to the default constructor first, so the base setup and the default fourth value
        /// happen before these assignments. The assignments write the fields directly and skip the
        /// range checks in the property setters.
        /// </summary>
        public Activator(double firstContainer, double activeAddress, double userDataDisposed, double currentNode)
            : this()
        {
            this.addressSet = firstContainer;
            this.queryHeader = activeAddress;
            this.addressMap = userDataDisposed;
            this.timer = currentNode;
        }
        #endregion

        public double SearchConnection
        {
            get
            {
                return this.addressSet;
            }
            set
            {
                // Both bounds are inclusive: a value equal to either bound is accepted, and only
                // values strictly below or above are rejected.
                if ((value < PaneScopeAspectDesigner.ReduceAspect(1298940)) || (value > PaneScopeAspectDesigner.ReduceAspect(1298948)))
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(34754), ImageOptionsAspectDesigner.BuildDomain(55658));
                }
                this.addressSet = value;
            }
        }

        public double FreeCommand
        {
            get
            {
                return this.queryHeader;
            }
            set
            {
                if ((value < PaneScopeAspectDesigner.ReduceAspect(1298960)) || (value > PaneScopeAspectDesigner.ReduceAspect(1298968)))
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(34781), ImageOptionsAspectDesigner.BuildDomain(55658));
                }
                this.queryHeader = value;
            }
        }
       
        public double AllocatePane
        {
            get
            {
                return this.addressMap;
            }
            set
            {
                if ((value < PaneScopeAspectDesigner.ReduceAspect(1298980)) || (value > PaneScopeAspectDesigner.ReduceAspect(1298988)))
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(34811), ImageOptionsAspectDesigner.BuildDomain(55658));
                }
                this.addressMap = value;
            }
        }

        public double SortActivator
        {
            get
            {
                return this.timer;
            }
            set
            {
                if ((value < PaneScopeAspectDesigner.ReduceAspect(1299000)) || (value > PaneScopeAspectDesigner.ReduceAspect(1299008)))
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(34775), ImageOptionsAspectDesigner.BuildDomain(55658));
                }
                this.timer = value;
            }
        }


        public override bool Equals(object obj)
        {
            // The `as` cast also accepts subclasses of Activator, and a non-Activator or null
            // argument yields false.
            Activator o = obj as Activator;
            if (o == null)
            {
                return false;
            }

            // Uses == on doubles, so two instances holding NaN in the same field compare unequal.
            return (o.SearchConnection == this.addressSet) && (o.FreeCommand == this.queryHeader) && (o.AllocatePane == this.addressMap) && (o.SortActivator == this.timer);
        }

        public override int GetHashCode()
        {
            // Folds the four values into one weighted double sum and hashes that. Equal instances
            // have identical fields, so they get the same hash.
            return ((this.addressSet * PaneScopeAspectDesigner.ReduceAspect(1299028)) + (this.queryHeader * PaneScopeAspectDesigner.ReduceAspect(1299036)) + (this.addressMap * PaneScopeAspectDesigner.ReduceAspect(1299044)) + this.timer).GetHashCode();
        }

        /// <summary>
        /// The new instance is built through the four-argument constructor, so it copies the
        /// current values as they are without re-running the setter checks.
        /// </summary>
        public override PluginResolver EnablePage()
        {
            return new Activator(this.addressSet, this.queryHeader, this.addressMap, this.timer);
        }

        /// <summary>
        /// The caller must size the array so that activeAddress plus the largest offset used here
        /// is in range, or an IndexOutOfRangeException results. The return value is a constant and
        /// does not depend on the instance's state.
        /// </summary>
        internal override int PrintNetwork(double[] firstContainer, int activeAddress)
        {
            firstContainer[activeAddress] = this.addressSet;
            firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1299052)] = this.queryHeader;
            firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1299056)] = this.addressMap;
            firstContainer[activeAddress + PaneScopeAspectDesigner.HideSolution(1299060)] = this.timer;
            return PaneScopeAspectDesigner.HideSolution(1299064);

        }

    }
}
