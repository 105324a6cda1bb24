/*
 * Pairs a bitmap dictionary read from a stream with a few flags, a coordinate array, bounding
 * boxes and an integer array, all exposed through plain get/set properties. HideStub builds an
 * instance from a stream: it tries to load the dictionary and sets one flag even when that load
 * fails. ExtractPackage returns the stored coordinates mapped through a matrix without changing
 * the stored values.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.IO;

namespace MivaFen.Render.Mono
{
    class NetworkTree
    {
        BitmapDictionary parentUserData;
        bool urlEnabled;
        bool categoryHeader;
        bool propStoreHeader;
        double[] childSyncObject;
        bool pathMap;
        BoundingBox[] propStoreSet;
        int[] cancelToken;

        internal BitmapDictionary ToggleGroup
        {
            get { return this.parentUserData; }
            set { this.parentUserData = value; }
        }

        internal bool DisableAddin
        {
            get { return this.urlEnabled; }
            set { this.urlEnabled = value; }
        }

        internal bool AttachPage
        {
            get { return this.categoryHeader; }
            set { this.categoryHeader = value; }
        }

        internal bool LoadActivity
        {
            get { return this.propStoreHeader; }
            set { this.propStoreHeader = value; }
        }

        internal double[] BatchBuildDrive
        {
            get { return this.childSyncObject; }
            set { this.childSyncObject = value; }
        }

        internal bool BatchBuildClient
        {
            get { return this.pathMap; }
            set { this.pathMap = value; }
        }

        internal BoundingBox[] PrintClient
        {
            get { return this.propStoreSet; }
            set { this.propStoreSet = value; }
        }

        internal int[] RebuildDeployment
        {
            get { return this.cancelToken; }
            set { this.cancelToken = value; }
        }

        /// <summary>
        /// Clones the stored array before calling TransformPoints, so the matrix is applied to the
        /// copy and BatchBuildDrive keeps its original values. The caller gets that new array back,
        /// not the array it passed in. Throws if BatchBuildDrive was never set.
        /// </summary>
        internal double[] ExtractPackage(int parentUserData, PdfMatrix urlEnabled, double[] categoryHeader)
        {
            categoryHeader = (double[])this.childSyncObject.Clone();
            urlEnabled.TransformPoints(categoryHeader);
            return categoryHeader;
        }

        internal static NetworkTree HideStub(Stream parentUserData, string urlEnabled, string categoryHeader, int propStoreHeader, bool childSyncObject, bool pathMap, bool propStoreSet)
        {
            NetworkTree result = new NetworkTree();
            // Any exception from the load is swallowed, which leaves ToggleGroup null.
            // PageType.EnableBookmark checks for exactly that null.
            try
            {
                result.ToggleGroup = BitmapDictionary.ToggleEditor(parentUserData, urlEnabled, categoryHeader, propStoreHeader, pathMap, propStoreSet);
            }
            catch { }
            result.BatchBuildClient = childSyncObject;
            return result;
        }
    }
}
