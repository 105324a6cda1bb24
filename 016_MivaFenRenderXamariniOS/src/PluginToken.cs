/*
 * Wraps a ResourceStack loaded from a stream, together with flags, a coordinate array and bounding
 * boxes. OrderForm builds an instance and tolerates a failed load by leaving BatchBuildTreeNode
 * null, which ConfigQueue.ConnectStub treats as no mapping. PrintControl returns transformed
 * copies of the stored coordinates.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class PluginToken
    {
        private ResourceStack nodeInitialized;
        private bool nextData;
        private bool childId;
        private bool sessionLength;
        private double[] containerSet;
        private bool syncObjectSet;
        private Rendering.Core.BoundingBox[] userDataHeader;
        private int[] valuesEnabled;
        internal ResourceStack BatchBuildTreeNode { get { return nodeInitialized; } set { nodeInitialized = value; } }
        internal bool UpdateOptions { get { return nextData; } set { nextData = value; } }
        internal bool DisableDrive { get { return childId; } set { childId = value; } }
        internal bool DisconnectPartition { get { return sessionLength; } set { sessionLength = value; } }
        internal double[] CloseMenuItem { get { return containerSet; } set { containerSet = value; } }
        internal bool BuildFile { get { return syncObjectSet; } set { syncObjectSet = value; } }
        internal Rendering.Core.BoundingBox[] UpdateGroup { get { return userDataHeader; } set { userDataHeader = value; } }
        internal int[] ExitGroup { get { return valuesEnabled; } set { valuesEnabled = value; } }

        /// <summary>
        /// Clones CloseMenuItem before calling TransformPoints, so the stored array object is not
        /// the one passed in. The incoming childId value is replaced, and nodeInitialized is not
        /// read. CloseMenuItem must be set before the call.
        /// </summary>
        internal double[] PrintControl(int nodeInitialized, Graphics.PdfMatrix nextData, double[] childId)
        {
            childId = (double[])containerSet.Clone();
            nextData.TransformPoints(childId);
            return childId;
        }
        internal static PluginToken OrderForm(System.IO.Stream nodeInitialized, string nextData, string childId, int sessionLength, bool containerSet, bool syncObjectSet, bool userDataHeader)
        {
            PluginToken valuesEnabled = new PluginToken();
            // Any exception from loading is swallowed, which leaves BatchBuildTreeNode null so the
            // caller still gets a usable token.
            try { valuesEnabled.BatchBuildTreeNode = ResourceStack.ToggleBookmark(nodeInitialized, nextData, childId, sessionLength, syncObjectSet, userDataHeader); }
            catch { }
            // BuildFile is taken from containerSet, which is not passed to ToggleBookmark.
            valuesEnabled.BuildFile = containerSet;
            return valuesEnabled;
        }
    }
}
