/*
 * Holds a double array whose length is tied to the item count of a Control's ListConfig. The
 * setter refuses any array of another length. Equality, hashing, cloning through EnablePage and
 * PrintNetwork all work on that array. The Control itself is kept by the base and read back
 * through ChangeNetwork.
 */
using System;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class DomainService : PluginResolver
    {
        private double[] previousContainer;

        #region Constructors
        public DomainService(Control firstContainer)
            : base(firstContainer)
        {
            // The base constructor has already run with the argument by the time this null check
            // throws.
            if (firstContainer == null) {throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(55717), ImageOptionsAspectDesigner.BuildDomain(56167));}
            // Starts with one entry per item in the control's list.
            this.previousContainer = new double[firstContainer.ListConfig.Count];
        }
        #endregion

        /// <summary>
        /// Gets the number collection.
        /// </summary>
        /// <value>The number collection.</value>
        public double[] DisconnectXmlFile
        {
            get
            {
                return this.previousContainer;
            }
            set
            {
                if (value == null) { throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(55917), ImageOptionsAspectDesigner.BuildDomain(55948)); }

                // The length is checked against the Control's current count when the setter runs,
                // not the count from construction. If the list has changed since then, a different
                // length is accepted.
                Control o = this.ChangeNetwork as Control;

                if (value.Length != o.ListConfig.Count)
                {
                    throw new ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(55917), ImageOptionsAspectDesigner.BuildDomain(56011));
                }

                this.previousContainer = value;
            }
        }

        public override bool Equals(object obj)
        {
            DomainService o = obj as DomainService;
            if (o == null) { return false; }
            // Two instances are equal only when their Controls are equal, their arrays have the
            // same length, and every element matches.
            if (!this.ChangeNetwork.Equals(o.ChangeNetwork)) {return false;}
            if (this.DisconnectXmlFile.Length != o.DisconnectXmlFile.Length) { return false; }
            bool x = true;
            for (int i = PaneScopeAspectDesigner.HideSolution(1300164); i < this.DisconnectXmlFile.Length; i += PaneScopeAspectDesigner.HideSolution(1300176))
            {
                if (this.DisconnectXmlFile[i] != o.DisconnectXmlFile[i]) 
                {
                    x = false;
                    break;
                }
            }
            return x;
        }
        
        public override int GetHashCode()
        {
            // The weight changes after each element, so two arrays holding the same values in a
            // different order usually hash differently.
            int firstContainer = PaneScopeAspectDesigner.HideSolution(1300180);
            double currentNode = PaneScopeAspectDesigner.ReduceAspect(1300184);
            for (int i = PaneScopeAspectDesigner.HideSolution(1300192); i < this.previousContainer.Length; i += PaneScopeAspectDesigner.HideSolution(1300200))
            {
                currentNode += this.previousContainer[i] * firstContainer;
                firstContainer *= PaneScopeAspectDesigner.HideSolution(1300196);
            }
            return currentNode.GetHashCode();
        }

        internal override int PrintNetwork(double[] firstContainer, int activeAddress)
        {
            int currentNode = this.previousContainer.Length;
            // Copies the whole array into the caller's buffer starting at activeAddress, then
            // returns the number of values written.
            Array.Copy(this.previousContainer, PaneScopeAspectDesigner.HideSolution(1300204), firstContainer, activeAddress, currentNode);
            return currentNode;
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public override PluginResolver EnablePage()
        {
            // The clone shares the same Control but gets its own array. Later edits to one
            // instance's values therefore do not reach the other.
            DomainService o = new DomainService(this.ChangeNetwork as Control);
            o.DisconnectXmlFile = new double[this.previousContainer.Length];

            Array.Copy(this.previousContainer, o.DisconnectXmlFile, this.previousContainer.Length);

            return o;
        }
    }
}
