/*
 * Keeps an ordered list of points and drops a point that lies on top of its neighbour.
 * CloneDirectory appends, Register overwrites the tail, and DeployDatabase cleans up the tail at
 * the end. All three use SymbolEventArgs.DisconnectFile, which returns false when two points are
 * no more than 1E-14 apart.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    internal class ClientLayout
    {
        internal List<SymbolEventArgs> syncObjectHandle;

        internal ClientLayout()
        {
            syncObjectHandle = new List<SymbolEventArgs>();
        }

        /// <summary>
        /// Before appending, checks whether the current last point coincides with the one before it
        /// and drops it if so. The incoming point is always appended, even if it coincides with the
        /// tail.
        /// </summary>
        internal void CloneDirectory(SymbolEventArgs ANewPoint)
        {
            int count = syncObjectHandle.Count;
            if (count > 1)
            {
                // The distance is stored on the earlier point, in its handlerID.
                if (!syncObjectHandle[count - 2].DisconnectFile(syncObjectHandle[count - 1]))
                {
                    syncObjectHandle.RemoveAt(count - 1);
                }
            }
            syncObjectHandle.Add(ANewPoint);
        }

        /// <summary>
        /// Replaces the last point, or adds the point if the list is empty.
        /// </summary>
        internal void Register(SymbolEventArgs APoint)
        {
            if (syncObjectHandle.Count > 0)
            {
                syncObjectHandle[syncObjectHandle.Count - 1] = APoint;
            }
            else
            {
                syncObjectHandle.Add(APoint);
            }
        }

        /// <summary>
        /// Removes coincident points from the tail. If AIncludeFirstPoint is true, it also removes
        /// tail points that coincide with the first point.
        /// </summary>
        internal void DeployDatabase(bool AIncludeFirstPoint)
        {
            int count = syncObjectHandle.Count;
            while (count > 1)
            {
                if (syncObjectHandle[count - 2].DisconnectFile(syncObjectHandle[count - 1]))
                {
                    break;
                }
                else
                {
                    // The newest point survives. With A, B, B' and B' at B, the list becomes A, B'
                    // and is checked again.
                    SymbolEventArgs last = syncObjectHandle[count - 1];
                    syncObjectHandle.RemoveAt(count - 1);
                    count = syncObjectHandle.Count;
                    syncObjectHandle[count - 1] = last;
                }
            }
            if (AIncludeFirstPoint)
            {
                // The count stays above one, so the first point itself is never removed.
                while (count > 1)
                {
                    if (syncObjectHandle[count - 1].DisconnectFile(syncObjectHandle[0]))
                    {
                        break;
                    }
                    else
                    {
                        syncObjectHandle.RemoveAt(count - 1);
                        count = syncObjectHandle.Count;
                    }
                }
            }
        }
    }
}
