/*
 * Specializes IconQueueAspectDesigner with two single-value byte tests and an OrderPackage that
 * hands both strings to ara.SaveLine.
 */
using BitMiracle.Jpeg2k;

namespace MivaFen.Inspector
{
    class MenuItemTableAspectDesigner : IconQueueAspectDesigner
    {
        #region Public Constructors

        public MenuItemTableAspectDesigner(EmulatorAttributeContextEditor firstContainer) : base(firstContainer)
        {
        }

        #endregion Public Constructors

        #region Protected Methods

        protected override bool BuildDomain(byte firstContainer)
        {
            return firstContainer == PaneScopeAspectDesigner.HideSolution(2972581);
        }

        protected override bool HideSolution(byte firstContainer)
        {
            return firstContainer == PaneScopeAspectDesigner.HideSolution(2972585);
        }

        /// <summary>
        /// Unlike IconResolverAspectDesigner, this passes the caller's activeAddress through
        /// instead of a fixed string; userDataDisposed is not used.
        /// </summary>
        protected override bool OrderPackage(string firstContainer, string activeAddress, PackageHelperAspectDesigner userDataDisposed)
        {
            return ara.SaveLine(firstContainer, activeAddress);
        }

        #endregion Protected Methods
    }
}
