/*
 * Small helper types: a reusable singly linked list of nodes, a base class with no-op virtual
 * hooks, and two plain holders of fields. ToolbarTree keeps a head node that it never hands out.
 * AllocateDirectory appends after the last node, or refills the node already linked there.
 * ResolveCommand rewinds to the head, so the calls after it refill existing nodes instead of
 * allocating new ones.
 */
using CoreGraphics;
using CoreText;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using ObjCRuntime;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ToolbarTree
    {
        private DriveSettings firstNode = null;
        private DriveSettings lastNode = null;

        internal ToolbarTree()
        {
            ChangeDatabase();
        }

        /// <summary>
        /// After three calls and a ResolveCommand, the next three calls return the same three node
        /// objects with their coordinates and kind overwritten.
        /// </summary>
        internal DriveSettings AllocateDirectory(double x, double y, int kind)
        {
            DriveSettings node = lastNode.nextVersion;
            if (node == null)
            {
                node = new DriveSettings(x, y, kind);
                lastNode.nextVersion = node;
            }
            else
            {
                node.nodeInitialized = x;
                node.categoryToken = y;
                node.optionsInstance = kind;
            }

            lastNode = lastNode.nextVersion;

            return node;
        }

        internal void ResolveCommand()
        {
            // Rewinds to the head; the nodes after it stay linked for reuse.
            lastNode = firstNode;
        }

        internal void ChangeDatabase()
        {
            // Makes a fresh head, which drops any chain that hung off the old one.
            firstNode = lastNode = new DriveSettings(0.0, 0.0, 0);
        }
    }

    internal class StoreInfo
    {
        public StoreInfo() {}

        /// <summary>
        /// The base hooks do nothing: DetachAspect returns 0 and leaves x and y unchanged.
        /// </summary>
        internal virtual int DetachAspect(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void ListDirectory(int pathType_)
        {
        }
    }

    internal class DirectoryLoader
    {
        internal float x, y;
        internal int pathType;

        private DirectoryLoader()
        {
        }
        private DirectoryLoader(float x, float y, int pathType = 0)
        {
            this.x = x; this.y = y;
            this.pathType = pathType;
        }
    }

    internal class AspectResolver
    {
        internal double[] x4Points, y4Points;
        internal double[] sourceMap;
        internal double[] closePoints;
        internal double iter;

        internal int clockBorder;
        internal int leftTail;
        internal int topHead;
        internal int rightHead;

        internal double[] endPoints;
        internal double[] outsidePoints;

        internal double xDelta;
        internal double maxX;

        internal int yExtent;
        internal int nextMap;
        internal double minWeight;
        internal int parentIndex;
        internal uint bitDepth;
        internal int minOpacity, maxOpacity;

        internal AspectResolver()
        {
        }
    }
}
