/*
 * Builds a list of path points, dropping any point that lies within SymbolDesigner's distance
 * threshold of its neighbour. Each ViewServer call also leaves the earlier point's fontHeader
 * holding its segment length.
 */
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TextFileSerializer
    {
        internal List<SymbolDesigner> handlerID;
        internal TextFileSerializer()
        {
            handlerID = new List<SymbolDesigner>();
        }

        internal void EditDockingPane(SymbolDesigner point)
        {
            int count = handlerID.Count;
            if (count > 1)
            {
                // The check runs one step behind: the newest point is compared only when the next
                // one arrives, or in ExitTreeNode.
                if (!handlerID[count - 2].ViewServer(handlerID[count - 1]))
                    handlerID.RemoveAt(count - 1);

            }
            handlerID.Add(point);
        }

        internal void ReplaceVector(SymbolDesigner point)
        {
            if (handlerID.Count > 0)
            {
                handlerID[handlerID.Count - 1] = point;
            }
            else
            {
                handlerID.Add(point);
            }
        }

        internal void ExitTreeNode(bool closed)
        {
            int count = handlerID.Count;
            while (count > 1)
            {
                if (handlerID[count - 2].ViewServer(handlerID[count - 1]))
                    break;
                // The later of two coincident points survives, moved into the earlier slot:
                // A(0,0), B(1,0), C(1,0) becomes A, C.
                SymbolDesigner dsPoint = handlerID[count - 1];
                handlerID.RemoveAt(count - 1);
                count = handlerID.Count;
                handlerID[count - 1] = dsPoint;
            }

            // For a closed path, trailing points that coincide with the first point are removed,
            // so no zero-length closing segment remains.
            if (closed)
                for (; count > 1; count = handlerID.Count)
                {
                    if (handlerID[count - 1].ViewServer(handlerID[0]))
                        break;
                    handlerID.RemoveAt(count - 1);
                }
        }
    }
}
