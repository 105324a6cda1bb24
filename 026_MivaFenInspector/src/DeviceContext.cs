/*
 * Sets up a ToolbarHelper subclass. CopyAssembly keeps the base setup, then overrides two flags, a
 * caption array and two integer settings from the HideSolution lookup, and IncreaseTemplate
 * returns a fixed string from BuildDomain.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class DeviceContext : ToolbarHelper
    {
        #region Constructors (1) 

        public DeviceContext()
        {
        }
        public DeviceContext(string firstContainer)
            : base(firstContainer)
        {
        }

        #endregion Constructors 

        #region Methods (2) 

        // Protected Methods (2) 

        protected override void CopyAssembly()
        {
            // The base runs first so the assignments below replace any values it set.
            base.CopyAssembly();
            optionsAvailable = PaneScopeAspectDesigner.HideSolution(1292055) != 0;
            propStoreHeader = PaneScopeAspectDesigner.HideSolution(1292059) != 0;
            // All caption slots stay zero except the one index written next.
            int[] caption = new int[PaneScopeAspectDesigner.HideSolution(1292063)];
            caption[PaneScopeAspectDesigner.HideSolution(1292067)] = PaneScopeAspectDesigner.HideSolution(1292071);
            firstCaption = caption;
            nextUrl = PaneScopeAspectDesigner.HideSolution(1292075);
            currentNames = PaneScopeAspectDesigner.HideSolution(1292079);
        }

        protected override string IncreaseTemplate()
        {
            return ImageOptionsAspectDesigner.BuildDomain(54788);
        }

        #endregion Methods 
    }
}
