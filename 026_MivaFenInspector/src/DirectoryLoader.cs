/*
 * Holds a pane's settings as an extension of PaneDesigner. Each double array pairs with a
 * LineHelper: setting one clears the other, so at most one of each pair is held. ExitReference
 * resets the state and reads two values through HideSolution. DisablePane copies the state from
 * another DirectoryLoader after the base copy has run.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using DevExpress.XtraEditors;

namespace MivaFen.Inspector
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DirectoryLoader : PaneDesigner
    {
        #region Fields
        private string firstContainer;

        private LineHelper activeAddress;
        private LineHelper userDataDisposed;
        private TextFileLayout currentNode;
        private bool addressSet;
        private int queryHeader;
        private SymbolCollection addressMap;
        private List<MenuList> timer;
        private AssistantSettings managerInstance;
        private ProjectLayout previousContainer;
        private ProjectLayout generatorCache;
        #endregion

        #region Constructors and Destructors
        /// <summary>
        /// Builds a fresh instance by running the same reset path that ExitReference uses,
        /// including the two HideSolution reads.
        /// </summary>
        internal DirectoryLoader()
        {
            this.ExitReference();
        }

        /// <summary>
        /// Builds a copy of the given loader instead of resetting. Only previousContainer is
        /// created here, because DisablePane needs it.
        /// </summary>
        internal DirectoryLoader(DirectoryLoader firstContainer)
        {
            // This must come before DisablePane, which calls FindBuilder on previousContainer and
            // would hit a null reference without it.
            this.previousContainer = new ProjectLayout(this);
            this.DisablePane(firstContainer);
        }
        #endregion


        #region Public Methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void ExitReference()
        {
            base.ExitReference();

            // Both layouts are built with this instance passed to them, and they replace any
            // layouts an earlier reset made.
            this.previousContainer = new ProjectLayout(this);
            this.generatorCache = new ProjectLayout(this);

            // A nonzero result counts as true. The two keys are passed through unchanged.
            this.addressSet = (PaneScopeAspectDesigner.HideSolution(32004) != 0);
            this.queryHeader = PaneScopeAspectDesigner.HideSolution(32008);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void DisablePane(PaneDesigner firstContainer)
        {
            base.DisablePane(firstContainer);

            // The source must be a DirectoryLoader. Any other PaneDesigner makes pt null, and the
            // next line would throw.
            DirectoryLoader pt = firstContainer as DirectoryLoader;
            this.activeAddress = pt.CheckDisk;
            this.userDataDisposed = pt.ShowBookmark;
            this.addressMap = pt.addressMap;

            // The copy gets its own list, so adding or removing items on either loader leaves the
            // other's list alone. The elements are still shared. When the source list is null,
            // this loader keeps the list it already had.
            if (pt.BatchBuildDeployment != null)
            {
                this.timer = new List<MenuList>();
                this.timer.AddRange(pt.BatchBuildDeployment);
            }

            // The source layout goes through FindBuilder on this loader's own layout object; the
            // reference itself is not taken over.
            this.previousContainer.FindBuilder(pt.DeployPartition);
            this.addressSet = pt.addressSet;
            // currentNode and addressMap are shared by reference with the source, not duplicated.
            this.currentNode = pt.currentNode;
            this.queryHeader = pt.queryHeader;
        }
        #endregion

        internal string DisposeDirectory
        {
            get { return this.firstContainer; }
            set { this.firstContainer = value; }
        }

        #region Public Properties
        public override double[] CopyAddin
        {
            get { return base.CopyAddin; }
            set
            {
                // The LineHelper on the other side of the pair is dropped once an array is set.
                base.CopyAddin = value;
                this.activeAddress = null;
            }
        }

        public override double[] OpenDeployment
        {
            get { return base.OpenDeployment; }
            set
            {
                base.OpenDeployment = value;
                this.userDataDisposed = null;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineHelper CheckDisk
        {
            get { return this.activeAddress; }
            set
            {
                // This writes straight to the base property, so the override does not run and the
                // new helper assigned next is not wiped out.
                base.CopyAddin = null;
                this.activeAddress = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public LineHelper ShowBookmark
        {
            get { return this.userDataDisposed; }
            set
            {
                // Same pairing as CheckDisk: the array form is cleared through base before the new
                // helper is stored.
                base.OpenDeployment = null;
                this.userDataDisposed = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TextFileLayout BuildDialog
        {
            get { return this.currentNode; }
            set { this.currentNode = value; }
        }

        internal bool AttachAspect
        {
            get { return this.addressSet; }
            set { this.addressSet = value; }
        }

        internal int RemoveToolbar
        {
            get { return this.queryHeader; }
            set { this.queryHeader = value; }
        }

        internal SymbolCollection DisposeOutline
        {
            get { return this.addressMap; }
            set { this.addressMap = value; }
        }

        internal List<MenuList> BatchBuildDeployment
        {
            get { return this.timer; }
            set { this.timer = value; }
        }

        internal AssistantSettings DeleteProject
        {
            get { return this.managerInstance; }
            set { this.managerInstance = value; }
        }

        internal ProjectLayout DeployPartition
        {
            get { return this.previousContainer; }
            set { this.previousContainer = value; }
        }

        internal ProjectLayout ReplaceTemplate
        {
            get { return this.generatorCache; }
            set { this.generatorCache = value; }
        }
        #endregion
    }

}
