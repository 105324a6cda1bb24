/*
 * Sets up a ToolbarHelper subclass whose CopyAssembly runs the base setup, then replaces two
 * flags, the caption array and two integer settings with values from the HideSolution lookup.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public class QueueLoader : ToolbarHelper
    {
        #region Constructors (1) 

        public QueueLoader()
        {
        }
        public QueueLoader(string firstContainer)
            : base(firstContainer)
        {
        }

        #endregion Constructors 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override void CopyAssembly()
        {
            // Called first so the assignments below take precedence over the base values.
            base.CopyAssembly();
            optionsAvailable = PaneScopeAspectDesigner.HideSolution(1288883) != 0;
            propStoreHeader = PaneScopeAspectDesigner.HideSolution(1288887) != 0;
            // Zero-filled, with only one slot set.
            int[] caption = new int[PaneScopeAspectDesigner.HideSolution(1288891)];
            caption[PaneScopeAspectDesigner.HideSolution(1288895)] = PaneScopeAspectDesigner.HideSolution(1288899);
            firstCaption = caption;
            nextUrl = PaneScopeAspectDesigner.HideSolution(1288903);
            currentNames = PaneScopeAspectDesigner.HideSolution(1288907);
        }

        #endregion Methods 
    }
}
