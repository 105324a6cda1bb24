/*
 * Ties the inherited firstContainer call to a ResourceManagerAspectDesigner. The constructor first
 * calls it with a null buffer, and CleanEditor passes the emulator's rz buffer and sc value.
 * UncheckEmulator updates sessionMap and then passes a small fixed byte array that the static
 * constructor builds once.
 */
using System;
using System.Xml.Serialization;

namespace MivaFen.Inspector
{
    internal class ProjectSetAspectDesigner : ProjectProviderAspectDesigner
    {
        private static readonly Byte[] firstContainer;

        protected ResourceManagerAspectDesigner activeAddress;

        /// <summary>
        /// Initializes a new instance of the ProjectSetAspectDesigner class.
        /// </summary>
        public ProjectSetAspectDesigner(ResourceManagerAspectDesigner firstKeyUnicode)
        {
            // Runs before activeAddress is assigned, so activeAddress is still null during this
            // call.
            base.firstContainer(null, PaneScopeAspectDesigner.HideSolution(2917617));
            activeAddress = firstKeyUnicode;
        }

        #region ProjectSetAspectDesigner()

        /// <summary>
        /// Builds the shared array once for the type; every instance that calls UncheckEmulator,
        /// subclasses included, passes this same array.
        /// </summary>
        static ProjectSetAspectDesigner()
        {
            Byte[] bytes = new Byte[PaneScopeAspectDesigner.HideSolution(2917621)];
            bytes[PaneScopeAspectDesigner.HideSolution(2917625)] = (Byte)PaneScopeAspectDesigner.HideSolution(2917629);
            bytes[PaneScopeAspectDesigner.HideSolution(2917633)] = (Byte)PaneScopeAspectDesigner.HideSolution(2917637);
            ProjectSetAspectDesigner.firstContainer = bytes;
        }

        #endregion

        public override void CleanEditor()
        {
            // rz and sc are read from the emulator at call time, so each call picks up their
            // current values.
            EmulatorProviderAspectDesigner activeAddress1 = activeAddress.userDataDisposed();

            base.firstContainer(activeAddress1.rz, activeAddress1.sc);
        }

        public override Boolean UncheckEmulator()
        {
            activeAddress.sessionMap.previousContainer((DirectoryHelperAspectDesigner)PaneScopeAspectDesigner.HideSolution(2917605));

            base.firstContainer(firstContainer, PaneScopeAspectDesigner.HideSolution(2917609));

            return PaneScopeAspectDesigner.HideSolution(2917613) != 0;
        }
    }
}
