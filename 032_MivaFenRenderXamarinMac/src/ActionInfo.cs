/*
 * Holds one item's rendering data: a command set, several flags, an array of point coordinates,
 * bounding boxes and an int array. OpenDisk returns a transformed copy of the stored coordinates
 * and leaves the stored array unchanged. The static factory DisableNetwork builds an instance from
 * a stream, falls back to an empty command set if loading fails, and always records the dataList
 * flag.
 */
using System.IO;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActionInfo
    {
        private CommandSet _UncheckPartition;
        private bool _UnregisterView;
        private bool _ConnectRegistry;
        private bool _BatchBuildTemplate;
        private double[] _SelectComponent;
        private bool _ExitDomain;
        private BoundingBox[] _PublishBookmark;
        private int[] _ViewTreeNode;

        public ActionInfo()
        {
        }

        internal CommandSet UncheckPartition
        {
            get { return _UncheckPartition; }
            set { _UncheckPartition = value; }
        }

        internal bool UnregisterView
        {
            get { return _UnregisterView; }
            set { _UnregisterView = value; }
        }

        internal bool ConnectRegistry
        {
            get { return _ConnectRegistry; }
            set { _ConnectRegistry = value; }
        }

        internal bool BatchBuildTemplate
        {
            get { return _BatchBuildTemplate; }
            set { _BatchBuildTemplate = value; }
        }

        internal double[] SelectComponent
        {
            get { return _SelectComponent; }
            set { _SelectComponent = value; }
        }

        internal bool ExitDomain
        {
            get { return _ExitDomain; }
            set { _ExitDomain = value; }
        }

        internal BoundingBox[] PublishBookmark
        {
            get { return _PublishBookmark; }
            set { _PublishBookmark = value; }
        }

        internal int[] ViewTreeNode
        {
            get { return _ViewTreeNode; }
            set { _ViewTreeNode = value; }
        }

        internal double[] OpenDisk(int fontHeader, PdfMatrix reasonPosition, double[] messageToken)
        {
            // The incoming messageToken array is replaced by a clone, so the in-place
            // TransformPoints below never alters _SelectComponent. This throws if _SelectComponent
            // is null.
            messageToken = (double[])_SelectComponent.Clone();

            reasonPosition.TransformPoints(messageToken);

            return messageToken;
        }

        internal static ActionInfo DisableNetwork(Stream fontHeader, string reasonPosition, string messageToken, int outputHeader, bool dataList, bool nodeCollection, bool variableList)
        {
            ActionInfo modification = new ActionInfo();

            try
            {
                // Any exception from ExitStream is caught and discarded, leaving UncheckPartition
                // null; XmlFileOptions.FreeSelection treats a null command set as "no mapping".
                // dataList is not passed to ExitStream.
                modification.UncheckPartition = CommandSet.ExitStream(fontHeader, reasonPosition, messageToken, outputHeader, nodeCollection, variableList);
            }
            catch
            {

            }

            // ExitDomain is assigned whether or not the command set loaded.
            modification.ExitDomain = dataList;
            return modification;
        }
    }
}
