/*
 * Bundles an AssemblyProvider parsed from a stream with flags, stored points, bounding boxes and
 * an int table. ViewBookmark is the factory that parses the stream and sets DeleteTemplate.
 * TestWindow returns the stored points mapped through a matrix.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    #region Class ResourceInfo

    internal class ResourceInfo
    {
        #region Fields

        private AssemblyProvider addDockingPane;
        private bool detachStub;
        private bool disconnectAspect;
        private bool resolveActivator;
        private double[] splitMemory;
        private bool deleteTemplate;
        private BoundingBox[] generateProcess;
        private int[] extractToolbox;
        #endregion

        #region Methods

        /// <summary>
        /// Clones SplitMemory before transforming, so the stored array stays untouched between
        /// calls and each call returns a new array; SplitMemory must be set.
        /// </summary>
        internal double[] TestWindow(int index, PdfMatrix matrix, double[] points)
        {
            points = (double[]) splitMemory.Clone();
            matrix.TransformPoints(points);
            return points;
        }

        /// <summary>
        /// The two option flags go to the parser, and deleteTemplate goes only to the result.
        /// </summary>
        internal static ResourceInfo ViewBookmark(Stream stream, string firstText, string secondText, int index, bool deleteTemplate, bool firstOption, bool secondOption)
        {
            ResourceInfo instance = new ResourceInfo();

            #region Parse And Get AssemblyProvider

            // Any exception from parsing is swallowed and AddDockingPane stays null, so a bad
            // stream still yields an instance. MethodEventArgs.AllocateComponent checks for that
            // null before using the provider.
            try
            {
                instance.AddDockingPane = AssemblyProvider.RebuildTextFile(stream, firstText, secondText, index, firstOption, secondOption);
            }
            catch
            {
            }
            #endregion

            // Set whether or not parsing succeeded.
            instance.DeleteTemplate = deleteTemplate;
            return instance;
        }
        #endregion

        #region Properties

        internal AssemblyProvider AddDockingPane
        {
            get { return addDockingPane; }
            set { addDockingPane = value; }
        }

        internal bool DetachStub
        {
            get { return detachStub; }
            set { detachStub = value; }
        }

        internal bool DisconnectAspect
        {
            get { return disconnectAspect; }
            set { disconnectAspect = value; }
        }

        internal bool ResolveActivator
        {
            get { return resolveActivator; }
            set { resolveActivator = value; }
        }

        internal double[] SplitMemory
        {
            get { return splitMemory; }
            set { splitMemory = value; }
        }

        internal bool DeleteTemplate
        {
            get { return deleteTemplate; }
            set { deleteTemplate = value; }
        }

        internal BoundingBox[] GenerateProcess
        {
            get { return generateProcess; }
            set { generateProcess = value; }
        }

        internal int[] ExtractToolbox
        {
            get { return extractToolbox; }
            set { extractToolbox = value; }
        }
        #endregion
    }
    #endregion
}
