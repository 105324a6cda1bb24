/*
 * Reorders and flags the QueueProvider entries of a TeltanexTree, one segment at a time. Register
 * first keeps the result of AddinTree.BatchBuildTeltanex and then walks the segments twice, using
 * DeleteIcon to find where each one ends. In the first walk, DeployDatabase moves entries within
 * the segment. In the second, the first entry whose InsertEmulator returns true is marked. Each
 * move is preceded by a ResolveQueue call on the affected range, and AddOutline decides which
 * entries count as boundaries.
 */
namespace MivaFen.Mono
{
     using System.Runtime.CompilerServices;
     using Microsoft.Win32.SafeHandles;

     internal class DirectoryHelper : MivaFen.Mono.AssemblyProvider
     #region Internal Class Constructors

     {  public DirectoryHelper()
          { }

          /// <summary>
          /// Bit mask built by OR-ing SelectTreeNode results. DeployDatabase tests DisposeMethod of
          /// an entry's ClearServer against it to detect a boundary. Parameters named
          /// syncObjectHandle hide this field, so it is read through the class name.
          /// </summary>
          private static long syncObjectHandle = PackageConverter.SelectTreeNode (24) | PackageConverter.SelectTreeNode (25) | PackageConverter.SelectTreeNode (26) | PackageConverter.SelectTreeNode (45) | PackageConverter.SelectTreeNode (46) | PackageConverter.SelectTreeNode (47) | PackageConverter.SelectTreeNode (27) | PackageConverter.SelectTreeNode (28) | PackageConverter.SelectTreeNode (29) | PackageConverter.SelectTreeNode (30) | PackageConverter.SelectTreeNode (33) | PackageConverter.SelectTreeNode (34) | PackageConverter.SelectTreeNode (35) | PackageConverter.SelectTreeNode (22) | PackageConverter.SelectTreeNode (37) | PackageConverter.SelectTreeNode (38) | PackageConverter.SelectTreeNode (39) | PackageConverter.SelectTreeNode (23);
    #endregion


    #region Internal Class Methods
          public bool Register (FormLoader syncObjectHandle,
                                MivaFen.Graphics.Fonts.Otf.OtfFont firstNode,
                                TeltanexTree nodeInstance)
         {
              bool applied = false;

              int flags = 0;

              if (AddinTree.BatchBuildTeltanex (firstNode,
                                                        nodeInstance,
                                                        7,
                                                        1,
                                                        18,
                                                        flags))
              {            applied = true;

              }            int count;

              QueueProvider[] items;

              // AttachConfig is the entry count, and DeleteIcon(start) gives the exclusive end of
              // the segment starting at start. Each loop below makes progress only if it returns a
              // value past start.
              count = nodeInstance.AttachConfig;


              int start = 0;


              // With no entries, end stays 0 and the loop body never runs.
              int end = count != 0 ? nodeInstance.DeleteIcon (0) : 0;


              while (start < count)
              {            DeployDatabase (nodeInstance,
                                                     start,
                                                     end);

                                start = end;


                                end = nodeInstance.DeleteIcon (start);

              }


              // Read after the first pass, so these values follow any moves DeployDatabase made.
              items = nodeInstance.ClearServer;

              count = nodeInstance.AttachConfig;


              start = 0;


              end = count != 0 ? nodeInstance.DeleteIcon (0) : 0;


              while (start < count)
              {            for (int index = start;
                                        index < end;
                                        index++)
                             {            if (items[index].InsertEmulator ())
                                          {            items[index].ClearServer = 22;


                                                  // Only the first matching entry in a segment gets
                                                  // ClearServer 22, and the rest of that segment is
                                                  // skipped.
                                                  break;


                                           }


                             }


                                start = end;


                                end = nodeInstance.DeleteIcon (start);


              }


              // True only when the BatchBuildTeltanex step applied; the reordering and flagging run
              // either way.
              return (applied);
         }


        /// <summary>
        /// Works on the half-open range [firstNode, nodeInstance). It does nothing unless the
        /// category of the first entry's low four CloneReference bits falls in the
        /// ListPage(0,1,2,5,7) mask.
        /// </summary>
        private void DeployDatabase (TeltanexTree syncObjectHandle,
                                     int firstNode,
                                     int nodeInstance)
        {            if ((PackageConverter.AddOutline (syncObjectHandle.ClearServer[firstNode].CloneReference & 15) & (PackageConverter.ListPage (0) | PackageConverter.ListPage (1) | PackageConverter.ListPage (2) | PackageConverter.ListPage (5) | PackageConverter.ListPage (7))) == 0)
                         return;


              QueueProvider[] items = syncObjectHandle.ClearServer;

              int insertAt;


              // First move: if the segment has more than one entry and starts with ClearServer 18,
              // that entry is rotated forward. It ends up just before the first boundary, or at
              // the segment's end if there is no boundary.
              if (items[firstNode].ClearServer == 18 && nodeInstance - firstNode > 1)
              {            int index;

                                for (index = firstNode + 1; index < nodeInstance; ++index)
                                {            bool isBoundary = (PackageConverter.DisposeMethod (items[index].ClearServer) & DirectoryHelper.syncObjectHandle) != 0L || this.AddOutline (items[index]);

                                                    if (isBoundary || index == nodeInstance - 1)
                                                    {            QueueProvider moved;

                                                                          // Stepping back leaves the boundary entry in place.
                                                                          // If the boundary directly follows the first entry,
                                                                          // index becomes firstNode and nothing moves.
                                                                          if (isBoundary)
                                                                             --index;


                                                                          syncObjectHandle.ResolveQueue (firstNode,
                                                                                            index + 1);


                                                                          moved = items[firstNode];


                                                                          // Example: with A,B,C,D and a boundary at D, index
                                                                          // is 2 after stepping back, so A,B,C becomes B,C,A.
                                                                          for (int offset = 0; offset < index - firstNode; ++offset)
                                                                              items[firstNode + offset] = items[firstNode + offset + 1];


                                                                          items[index] = moved;


                                                                          break;


                                                     }


                                        }


              }


              // Second move: entries in the ListPage(22,23) category whose RemoveDomain is 0 are
              // pulled back to insertAt. insertAt starts at firstNode and jumps past each
              // boundary.
              insertAt = firstNode;


                                for (int position = firstNode; position < nodeInstance; ++position)
                                {            int category = PackageConverter.AddOutline (items[position].ClearServer);


                                              bool isBoundary = this.AddOutline (items[position]);


                                              if (isBoundary)
                                                  insertAt = position + 1;

                                              else if ((category & (PackageConverter.ListPage (22) | PackageConverter.ListPage (23))) != 0 &&
                                                         items[position].RemoveDomain () == 0 && insertAt < position)
                                              {            QueueProvider moved;

                                                                 syncObjectHandle.ResolveQueue (insertAt,
                                                                                   position + 1);


                                                                 moved =
                                                                   items[position];


                                                                 // insertAt is not advanced, so later matches land in
                                                                 // front of earlier ones. With A,B,X,Y where X and Y
                                                                 // match, X gives X,A,B,Y and then Y gives Y,X,A,B.
                                                                 for (int offset = position - insertAt - 1; offset >= 0; --offset)
                                                                     items[insertAt + 1 + offset] = items[insertAt + offset];


                                                                 items[insertAt] = moved;


                                                }


              }


       }


        /// <summary>
        /// An entry is a boundary only when its ClearServer is 12, 53 or 44 and IncreasePackage
        /// returns false.
        /// </summary>
        private bool AddOutline (QueueProvider syncObjectHandle)
       {            if (syncObjectHandle.ClearServer == 12 || syncObjectHandle.ClearServer == 53 || syncObjectHandle.ClearServer == 44)
                  return (!syncObjectHandle.IncreasePackage ());


            return false;
       }
    #endregion
}
}
