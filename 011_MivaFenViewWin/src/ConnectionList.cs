/*
 * Holds the inputs and the running state for one job: a synchronization context, a component list,
 * two int arrays, a PackageStack, a render list and two doubles. ClearDirectory, QuoteMethod and
 * ResolveSelection wrap fields that can be changed. Every other property exposes a constructor
 * argument read-only. The list and the arrays are kept by reference, so a change a caller makes to
 * them later is visible through this object.
 */
using System.Windows.Forms;
using MivaFen.Drawing;
using MivaFen.Actions;
using MivaFen.Forms;
using MivaFen.Destinations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class ConnectionList
    {
        private System.Threading.SynchronizationContext context;
        private System.Collections.Generic.List<ComponentAttribute> components;
        private uint stamp;
        private int[] indices;
        private PackageStack packageStack;
        private MivaFen.Rendering.PdfRenderList renderList;
        private int[] pageIndices;
        private int count;
        private bool flag;
        private double firstFactor;
        private double secondFactor;
        /// <summary>
        /// No argument is checked or copied. Nulls are stored as given and are returned by the
        /// matching property.
        /// </summary>
        internal ConnectionList(System.Threading.SynchronizationContext context, System.Collections.Generic.List<ComponentAttribute> components, int[] indices, double firstFactor, double secondFactor, PackageStack packageStack, MivaFen.Rendering.PdfRenderList renderList, int[] pageIndices)
        {
            this.context = context;
            this.components = components;
            this.indices = indices;
            this.firstFactor = firstFactor;
            this.secondFactor = secondFactor;
            this.packageStack = packageStack;
            this.renderList = renderList;
            this.pageIndices = pageIndices;
        }
        internal System.Threading.SynchronizationContext ExitNode
        {
            get
            {
                return context;
            }
        }
        internal System.Collections.Generic.List<ComponentAttribute> RegisterDialog
        {
            get
            {
                return components;
            }
        }
        /// <summary>
        /// Starts at zero, because the constructor never assigns stamp.
        /// </summary>
        internal uint ClearDirectory
        {
            get
            {
                return stamp;
            }
            set
            {
                stamp = value;
            }
        }
        internal int[] DisconnectImage
        {
            get
            {
                return indices;
            }
        }
        internal PackageStack AttachBuilder
        {
            get
            {
                return packageStack;
            }
        }
        internal MivaFen.Rendering.PdfRenderList IncreaseTemplate
        {
            get
            {
                return renderList;
            }
        }
        internal int[] ShowPage
        {
            get
            {
                return pageIndices;
            }
        }
        /// <summary>
        /// Starts at zero, and ResolveSelection starts at false, because the constructor sets
        /// neither field.
        /// </summary>
        internal int QuoteMethod
        {
            get
            {
                return count;
            }
            set
            {
                count = value;
            }
        }
        internal bool ResolveSelection
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
            }
        }
        /// <summary>
        /// ClearTemplate returns firstFactor and RemoveXmlFile returns secondFactor, in the order
        /// the constructor received them.
        /// </summary>
        internal double ClearTemplate
        {
            get
            {
                return firstFactor;
            }
        }
        internal double RemoveXmlFile
        {
            get
            {
                return secondFactor;
            }
        }
    }
}
