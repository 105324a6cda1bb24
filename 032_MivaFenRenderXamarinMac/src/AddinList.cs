/*
 * Bundles a PluginResolver opened from a stream with several flags, a coordinate array, bounding
 * boxes and an int array, and is built through the static ExitToolbox factory. ExitToolbox leaves
 * ExtractDisk null when resolver creation throws, so callers such as ServerToken.ClearLine test it
 * before use. ClearMenuItem gives back transformed coordinates taken from a copy of ProcessMemory.
 */
using MivaFen;
using MivaFen.Graphics;
using System.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Shading.Axial;
using MivaFen.Rendering.Core.Shading.Radial;
using MivaFen.Rendering.Core.Shading.TensorProduct;
using MivaFen.Rendering.Core.Shading.Gouraud;
using MivaFen.Rendering.Core.Shading.Coons;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class AddinList
    {
        public AddinList()
        {

        }

        /// <summary>
        /// Backing store for ExtractDisk; it stays null if PluginResolver.ShowConnection threw
        /// inside ExitToolbox.
        /// </summary>
        private PluginResolver dataAvailable;

        internal PluginResolver ExtractDisk
        {
            get
            {
                return dataAvailable;
            }
            set
            {
                dataAvailable = value;
            }
        }

        private bool wrapperEnabled;

        internal bool BuildLine
        {
            get
            {
                return wrapperEnabled;
            }
            set
            {
                wrapperEnabled = value;
            }
        }

        private bool timerList;

        internal bool AttachNetwork
        {
            get
            {
                return timerList;
            }
            set
            {
                timerList = value;
            }
        }

        private bool syncObjectCollection;

        internal bool SelectPage
        {
            get
            {
                return syncObjectCollection;
            }
            set
            {
                syncObjectCollection = value;
            }
        }

        /// <summary>
        /// Backing store for ProcessMemory; ClearMenuItem clones it without a null test, so it must
        /// be set before that call.
        /// </summary>
        private double[] variableCollection;

        internal double[] ProcessMemory
        {
            get
            {
                return variableCollection;
            }
            set
            {
                variableCollection = value;
            }
        }

        private bool queryID;
        internal bool ExtractReference
        {
            get
            {
                return queryID;
            }
            set
            {
                queryID = value;
            }
        }

        private BoundingBox[] firstReason;
        internal BoundingBox[] PrintIcon
        {
            get
            {
                return firstReason;
            }
            set
            {
                firstReason = value;
            }
        }

        private int[] optionsCache;

        internal int[] PublishTreeNode
        {
            get
            {
                return optionsCache;
            }
            set
            {
                optionsCache = value;
            }
        }

        /// <summary>
        /// Clones ProcessMemory, hands the clone to the matrix's TransformPoints and returns that
        /// clone, so the stored array itself is never passed to the matrix and each call returns a
        /// new array.
        /// </summary>
        internal double[] ClearMenuItem(int dataAvailable, PdfMatrix wrapperEnabled, double[] timerList)
        {
            timerList = (double[])variableCollection.Clone();

            wrapperEnabled.TransformPoints(timerList);

            return timerList;
        }

        /// <summary>
        /// Builds an instance in two steps: first the resolver, from the stream, both strings, the
        /// int and the last two flags; then ExtractReference from the remaining flag, which never
        /// reaches ShowConnection.
        /// </summary>
        internal static AddinList ExitToolbox(System.IO.Stream dataAvailable, string wrapperEnabled, string timerList, int syncObjectCollection, bool variableCollection, bool queryID, bool firstReason)
        {
            AddinList LoadManager = new AddinList();

            // Any exception from ShowConnection is caught here, so the factory still returns an
            // instance, with ExtractDisk null and ExtractReference set.
            try
            {
                LoadManager.ExtractDisk = PluginResolver.ShowConnection(dataAvailable, wrapperEnabled, timerList, syncObjectCollection, queryID, firstReason);
            }
            catch
            {

            }

            LoadManager.ExtractReference = variableCollection;

            return LoadManager;
        }
    }
}
