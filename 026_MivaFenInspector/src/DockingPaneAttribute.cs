/*
 * Abstract base for tool-window objects. It owns a SolutionList, filled with five default entries
 * at construction, and a NetworkSerializer that derived classes set through the protected field
 * and callers read through RemoveProcess.
 */
using System.ComponentModel;

using DevExpress.XtraTreeList.Nodes;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents tool window for XtraTreeList.
    /// </summary>
    public abstract class DockingPaneAttribute
    {
        private SolutionList lineAvailable;
        protected NetworkSerializer managerInitialized
;

        #region Constructors

        public DockingPaneAttribute()
        {
            // Derived classes may replace this list or set it to null through EditConfig, as
            // ComponentEditor does straight after this constructor runs.
            lineAvailable = new SolutionList();
            lineAvailable.ExtractOutline(WindowTree.PublishNode);
            lineAvailable.ExtractOutline(SelectionLoader.urlAvailable);
            lineAvailable.ExtractOutline(new Component(PaneManagerContextEditor.AttachDrive(1664852)));
            lineAvailable.ExtractOutline(new Component(PaneManagerContextEditor.AttachDrive(1664860)));
            lineAvailable.ExtractOutline(new Component(PaneManagerContextEditor.AttachDrive(1664868)));
        }

        #endregion

        #region Internal properties

        /// <summary>
        /// The setter accepts null, so readers must handle a missing list.
        /// </summary>
        internal SolutionList EditConfig
        {
            get
            {
                return lineAvailable;
            }
            set
            {
                lineAvailable = value;
            }
        }

        #endregion Internal properties

        #region Public properties

        public NetworkSerializer RemoveProcess
        {
            get
            {
                return managerInitialized;
            }
        }

        #endregion Public properties
    }
}
