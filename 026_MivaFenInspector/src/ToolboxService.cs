/*
 * Holds a PluginResolver that may not be an OptionsResolver, two doubles, a WindowSettings, a
 * StoreService and an optional double array. The main constructor assigns through the properties,
 * so the virtual Join setter and the UncheckEmulator setter both run. Setting the array to null
 * also resets CleanEditor. The copy constructor writes fields directly, replacing the resolver
 * with the result of its EnablePage and cloning the array.
 */
using System;
namespace MivaFen.Inspector
{
    public class ToolboxService
    {
        protected PluginResolver activeAddress;
        private double userDataDisposed;
        private WindowSettings currentNode;
        private StoreService addressSet;
        private double queryHeader;
        private double[] addressMap;
        public ToolboxService(PluginResolver firstContainer, double activeAddress)
        {
            // Join is virtual, so a derived class's setter runs here before that class's own
            // constructor body.
            Join = firstContainer;
            ReplaceConnection = activeAddress;
            DetachControl = (WindowSettings)PaneScopeAspectDesigner.HideSolution(1398597);
            FormatPackage = (StoreService)PaneScopeAspectDesigner.HideSolution(1398601);
            CleanEditor = PaneScopeAspectDesigner.ReduceAspect(1398605);
            // The setter sees null and overwrites the CleanEditor value set just above with its
            // reset constant.
            UncheckEmulator = null;
        }
        public ToolboxService() : this(new OptionsOptions(), PaneScopeAspectDesigner.ReduceAspect(1398613))
        {
        }
        /// <summary>
        /// Rejects a null source and any ProcessEditor. Fields are written directly, bypassing the
        /// setters' checks and the reset.
        /// </summary>
        public ToolboxService(ToolboxService firstContainer)
        {
            if (firstContainer is null)
            {
                throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(99749));
            }
            if (firstContainer is ProcessEditor)
            {
                throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(99756));
            }
            if (firstContainer.Join != null)
            {
                // The source's resolver is replaced by the result of its EnablePage; a null source
                // resolver leaves the field null.
                activeAddress = firstContainer.Join.EnablePage();
            }
            userDataDisposed = firstContainer.ReplaceConnection;
            currentNode = firstContainer.DetachControl;
            addressSet = firstContainer.FormatPackage;
            if (firstContainer.UncheckEmulator != null)
            {
                // Clone makes a separate array of doubles, so later edits to either copy do not
                // affect the other.
                addressMap = (double[])firstContainer.UncheckEmulator.Clone();
            }
            // Copied last and directly, so the source's value is kept even when the array is null.
            queryHeader = firstContainer.CleanEditor;
        }
        public virtual PluginResolver Join
        {
            get => activeAddress;
            set
            {
                // null passes this test, so Join can be cleared in the base type.
                if (value is OptionsResolver)
                {
                    throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(99644));
                }
                activeAddress = value;
            }
        }
        public double ReplaceConnection
        {
            get => userDataDisposed;
            set => userDataDisposed = value;
        }
        public WindowSettings DetachControl
        {
            get => currentNode;
            set => currentNode = value;
        }
        public StoreService FormatPackage
        {
            get => addressSet;
            set => addressSet = value;
        }
        public double CleanEditor
        {
            get => queryHeader;
            set => queryHeader = value;
        }
        public double[] UncheckEmulator
        {
            get => addressMap;
            // Clearing the array also resets CleanEditor to a constant; a non-null array leaves
            // CleanEditor alone.
            set
            {
                addressMap = value;
                if (addressMap == null)
                {
                    queryHeader = PaneScopeAspectDesigner.ReduceAspect(1398589);
                }
            }
        }
    }
}
