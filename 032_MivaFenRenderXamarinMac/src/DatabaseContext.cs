/*
 * Holds state for one item: an ActivityType read from a stream, several flags, a coordinate array,
 * bounding boxes and an int array, each exposed through a plain get/set property. CleanFile builds
 * an instance by reading the stream into the ActivityType and recording one flag, and
 * RebuildTreeNode maps the stored coordinates through a PdfMatrix.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.IO;

    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    
    internal class DatabaseContext
    {
        ActivityType activeContainer;
        bool versionToken;
        bool activeWrapper;
        bool keywordsLength;
        /// <summary>
        /// Backs TestLine and is the only source of points for RebuildTreeNode, so it must be set
        /// before that call or Clone throws a NullReferenceException.
        /// </summary>
        double[] colorHandle;
        bool currentContainer;
        BoundingBox[] childTimer;
        int[] firstLock;

        public DatabaseContext()
        {
        }

        internal ActivityType UnregisterOptions
        {
            get { return this.activeContainer; }
            set { this.activeContainer = value; }
        }

        internal bool RemoveActivity
        {
            get { return this.versionToken; }
            set { this.versionToken = value; }
        }

        internal bool CloseDockingPane
        {
            get { return this.activeWrapper; }
            set { this.activeWrapper = value; }
        }
        
        internal bool AddForm
        {
            get { return this.keywordsLength; }
            set { this.keywordsLength = value; }
        }

        internal double[] TestLine
        {
            get { return this.colorHandle; }
            set { this.colorHandle = value; }
        }
        
        internal bool RebuildDatabase
        {
            get { return this.currentContainer; }
            set { this.currentContainer = value; }
        }

        internal BoundingBox[] CloneRegistry
        {
            get { return this.childTimer; }
            set { this.childTimer = value; }
        }

        internal int[] ExtractAssistant
        {
            get { return this.firstLock; }
            set { this.firstLock = value; }
        }

        internal double[] RebuildTreeNode(int versionToken, PdfMatrix activeWrapper, double[] keywordsLength)
        {
            // Works on a shallow copy of TestLine, so whatever TransformPoints does to its array
            // never touches the stored coordinates.
            keywordsLength = (double[])this.TestLine.Clone();
            activeWrapper.TransformPoints(keywordsLength);

            return keywordsLength;
        }

        internal static DatabaseContext CleanFile(Stream deviceContext, string versionToken, string activeWrapper, int keywordsLength, bool colorHandle, bool currentContainer, bool childTimer)
        {
            var updatedTreeNodes = new DatabaseContext();
            // If QuoteNode throws, the exception is swallowed and UnregisterOptions keeps its
            // default value, so callers must check it.
            try
            {
                updatedTreeNodes.UnregisterOptions = ActivityType.QuoteNode(deviceContext, versionToken, activeWrapper, keywordsLength, currentContainer, childTimer);
            }
            catch
            {
            }
            // Set after the try block, so this flag is recorded whether or not the stream was
            // read.
            updatedTreeNodes.RebuildDatabase = colorHandle;
            return updatedTreeNodes;
        }       
    }
}
