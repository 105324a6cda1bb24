/*
 * Carries a DatabaseSerializer together with flags, a coordinate array, bounding boxes and an int
 * array. QuoteNode builds an instance from a stream and settings. Assistant reads the serializer
 * through FormatConfig when remapping keys, and OrderView maps the stored coordinates through a
 * PdfMatrix.
 */
namespace MivaFen.Render.Win
{
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

    internal class ComponentContext
    {
        private DatabaseSerializer versionAvailable;
        private bool generator;
        private bool parentCaption;
        private bool handlerEnabled;
        private double[] urlInitialized;
        private bool colorDisposed;
        private BoundingBox[] dataInitialized;
        private int[] firstAddress;

        /// <summary>
        /// Clones ClearEditor so that the stored array is not the one handed to TransformPoints,
        /// then returns that clone after the call. ClearEditor must be set first, or Clone throws.
        /// </summary>
        internal double[] OrderView(int versionAvailable, PdfMatrix generator, double[] parentCaption)
        {
            parentCaption = (double[]) this.urlInitialized.Clone();
            generator.TransformPoints(parentCaption);
            return parentCaption;
        }

        internal static ComponentContext QuoteNode(Stream versionAvailable, string generator, string parentCaption, int handlerEnabled, bool urlInitialized, bool colorDisposed, bool dataInitialized)
        {
            ComponentContext context = new ComponentContext();
            // Any exception from ReplaceServer is swallowed, so FormatBookmark stays null and
            // Assistant.AddControl returns keys unmapped; the caller still receives a usable
            // context.
            try
            {
                context.FormatBookmark = DatabaseSerializer.ReplaceServer(versionAvailable, generator, parentCaption, handlerEnabled, colorDisposed, dataInitialized);
            }
            catch
            {
            }
            // Assigned whether or not loading succeeded.
            context.JoinActivity = urlInitialized;
            return context;
        }

        /// <summary>
        /// Null when QuoteNode could not load a serializer; Assistant.AddControl checks this before
        /// any remapping.
        /// </summary>
        internal DatabaseSerializer FormatBookmark
        {
            get => 
                this.versionAvailable;
            set => 
                this.versionAvailable = value;
        }

        internal bool SaveNode
        {
            get => 
                this.generator;
            set => 
                this.generator = value;
        }

        internal bool DeployAction
        {
            get => 
                this.parentCaption;
            set => 
                this.parentCaption = value;
        }

        internal bool TestEmulator
        {
            get => 
                this.handlerEnabled;
            set => 
                this.handlerEnabled = value;
        }

        internal double[] ClearEditor
        {
            get => 
                this.urlInitialized;
            set => 
                this.urlInitialized = value;
        }

        internal bool JoinActivity
        {
            get => 
                this.colorDisposed;
            set => 
                this.colorDisposed = value;
        }

        internal BoundingBox[] BuildTextFile
        {
            get => 
                this.dataInitialized;
            set => 
                this.dataInitialized = value;
        }

        internal int[] JoinSelection
        {
            get => 
                this.firstAddress;
            set => 
                this.firstAddress = value;
        }
    }
}
