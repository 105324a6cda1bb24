/*
 * Wraps a ProjectProvider built from two numbers and exposes parts of its SelectToolbox store as
 * properties. The constructor seeds six store entries, two of them from its own arguments. Most
 * getters then read back through the provider, and several setters write new StoreStack values
 * into the same store. ClearFile moves a six-number array between a PartitionCollection and the
 * WindowInfo kept under the nextCancel key.
 */
using System.ComponentModel;
using System.Security.Permissions;

namespace MivaFen.Inspector
{
    public abstract class ActionConverter : ToolbarResolver
    {
        protected ProjectProvider nodeInstance;
        public ActionConverter(double logID, double firstContainer)
        {
            // The two arguments are used twice: they are handed to the provider's constructor, and
            // they are written into the store as StoreStack values on the last two lines.
            this.nodeInstance = new ProjectProvider(logID, firstContainer);
            this.nodeInstance.SelectToolbox[TextFileConverter.messageCollection] = TextFileConverter.namesAvailable;
            this.nodeInstance.SelectToolbox[TextFileConverter.timerHeader] = null;
            this.nodeInstance.SelectToolbox[TextFileConverter.childId] = new StoreStack(1);
            this.nodeInstance.SelectToolbox[TextFileConverter.reasonMap] = new StoreStack(1);
            this.nodeInstance.SelectToolbox[TextFileConverter.rootManager] = new StoreStack(logID);
            this.nodeInstance.SelectToolbox[TextFileConverter.captionLength] = new StoreStack(firstContainer);
        }

        /// <summary>
        /// The attribute hides this property from editor completion. Assigning a different provider
        /// makes every other property read from it, and the entries the constructor seeded are not
        /// carried over to the new one.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ProjectProvider CopyDeployment
        {
            get { return nodeInstance; }
            set { this.nodeInstance = value; }
        }

        internal override PackageLoader UnregisterDirectory
        {
            get { return this.nodeInstance.SelectToolbox; }
        }

        public FunctionConverter DisableAction
        {
            get
            {
                return this.nodeInstance.ClearTreeNode;
            }
        }
        public double RegisterResource
        {
            get
            {
                // When the provider is a QueueTree, this returns the width its ExtractPath stored
                // under "SvgPathSegIruleslist".
                return this.nodeInstance.DisableEditor;
            }
        }
        public double UnregisterComponent
        {
            get
            {
                // When the provider is a QueueTree, this returns the height its ExtractPath stored
                // under "HistoryProcessor".
                return this.nodeInstance.InsertProject;
            }
        }
        public double DisconnectConnection
        {
            get
            {
                // The getter reads a named entry through ToggleVector, passing 0 as the second
                // argument. The setter writes the rootManager key instead, which the constructor
                // also filled from its first argument.
                return this.nodeInstance.SelectToolbox.ToggleVector("LogicalPageSizeHeight", 0);
            }
            set
            {
                this.nodeInstance.SelectToolbox[TextFileConverter.rootManager] =
                    new StoreStack(value);
            }
        }
        public double ToggleNetwork
        {
            get
            {
                return this.nodeInstance.SelectToolbox.ToggleVector("LogicalPageSizeWidth", 0);
            }
            set
            {
                this.nodeInstance.SelectToolbox[TextFileConverter.captionLength] =
                    new StoreStack(value);
            }
        }
        public PartitionCollection ClearFile
        {
            get
            {
                PartitionCollection partition = null;

                // Only a WindowInfo under nextCancel counts: a missing entry or an entry of
                // another type makes the getter return null. QueueTree.ExtractPath writes a
                // six-number WindowInfo under this key.
                WindowInfo partitionBox = this.nodeInstance.SelectToolbox[TextFileConverter.nextCancel] as WindowInfo;
                if (partitionBox != null)
                {
                    double[] vaddr = partitionBox.ExtractImage();
                    partition = new PartitionCollection(vaddr);
                }

                return partition;
            }
            set
            {
                WindowInfo vaddr = null;

                if (value != null)
                {
                    // The six values are packed in the order below, and the getter passes the
                    // stored array back to PartitionCollection's constructor. A round trip returns
                    // the same values only if that constructor reads them in this order.
                    double[] partitionBox = new double[6];
                    partitionBox[0] = value.ClearFile;
                    partitionBox[1] = value.CopyDeployment;
                    partitionBox[2] = value.DisableAction;
                    partitionBox[3] = value.RegisterResource;
                    partitionBox[4] = value.UnregisterComponent;
                    partitionBox[5] = value.DisconnectConnection;

                    double[] list = partitionBox;

                    vaddr = new WindowInfo(list);
                }

                // A null value stores null under nextCancel, so the getter then returns null.
                this.nodeInstance.SelectToolbox[TextFileConverter.nextCancel] = vaddr;
            }
        }
    }
}
