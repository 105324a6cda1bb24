/*
 * Holds the state for one path source: a TreeNodeContext, flags, a coordinate array, boxes and an
 * int array. The static ConnectMemory builds an instance from a stream. IncreaseSelection returns
 * a matrix-transformed copy of the coordinates, and PaneEditor reads SelectDisk to decide whether
 * codes are mapped.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
    internal class PathToken
    {
        public PathToken()
        { }

        TreeNodeContext lastFont;
        bool lastPath;
        bool wrapperCount;
        bool propStoreHeader;
        double[] handlerHandle;
        bool wrapperMap;
        BoundingBox[] rootUrl;
        int[] urlHandle;

        internal TreeNodeContext SelectDisk {
            get { return lastFont; }
            set { lastFont = value; }
        }
        internal bool FindComponent {
            get { return lastPath; }
            set { lastPath = value; }
        }
        internal bool ReduceGroup {
            get { return wrapperCount; }
            set { wrapperCount = value; }
        }
        internal bool BatchBuildDatabase {
            get { return propStoreHeader; }
            set { propStoreHeader = value; }
        }
        internal double[] OpenRegistry {
            get { return handlerHandle; }
            set { handlerHandle = value; }
        }
        internal bool DisconnectFile {
            get { return wrapperMap; }
            set { wrapperMap = value; }
        }
        internal BoundingBox[] AllocatePartition {
            get { return rootUrl; }
            set { rootUrl = value; }
        }
        internal int[] OrderEditor {
            get { return urlHandle; }
            set { urlHandle = value; }
        }


        /// <summary>
        /// OpenRegistry must be non-null. The result is a fresh clone transformed by the matrix, so
        /// the stored coordinates stay untouched, and neither the code nor the passed-in array
        /// affects the result.
        /// </summary>
        internal double[] IncreaseSelection(int lastFont, PdfMatrix lastPath, double[] wrapperCount) {
            wrapperCount = (double[])handlerHandle.Clone();
            lastPath.TransformPoints(wrapperCount);
            return wrapperCount;
        }

        static internal PathToken ConnectMemory(Stream lastFont, string lastPath, string wrapperCount, int propStoreHeader, bool handlerHandle, bool wrapperMap, bool rootUrl) {
            PathToken urlHandle = new PathToken();
            // Any exception from CleanMethod is swallowed, leaving SelectDisk null, so
            // PaneEditor.AllocateAssistant then passes codes through unmapped.
            try {
                urlHandle.SelectDisk = TreeNodeContext.CleanMethod(lastFont, lastPath, wrapperCount, propStoreHeader, wrapperMap, rootUrl);
            }
            catch {
            }
            // Set even when loading failed, so every call returns an instance with DisconnectFile
            // matching the flag.
            urlHandle.DisconnectFile = handlerHandle;
            return urlHandle;
        }
    }
}
