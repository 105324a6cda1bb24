/*
 * Flattens a cubic curve into a vertex list by recursive midpoint subdivision and then hands the
 * vertices out one at a time. JoinMenu scales the four control points, and JoinToolbar adds the
 * start point, lets FormatPackage append interior points in curve order and adds the end point.
 * JoinMenu then scales the results back. Vertices are made by the AddinResolver passed to
 * JoinMenu, which is kept for later calls. ClearDockingPane or ExtractTreeNode then read the list
 * through the shared builders cursor, which TestPage, JoinMenu and AddMemory reset.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ToolboxType
    {
        /// <summary>
        /// Threshold below which a cross product counts as zero, so that control point is treated
        /// as lying on the chord.
        /// </summary>
        private const Double addInTasks = 1.0000000031710769E-30;
        /// <summary>
        /// Limit for the summed absolute second differences in the nearly straight case.
        /// </summary>
        private Double startAccepting;
        /// <summary>
        /// Squared-distance factor: numerator squared equals distance squared times chord length
        /// squared, so 0.25 accepts control points within 0.5 scaled units of the chord.
        /// </summary>
        private Double checkinType;
        /// <summary>
        /// Enumeration cursor shared by ClearDockingPane and ExtractTreeNode.
        /// </summary>
        private Int32 builders;
        private List<GroupInfo> interactivityFactory;

        private AddinResolver debugWindow;

        #region methods...


        /// <summary>
        /// Only creates the empty list; none of the arguments are stored, and debugWindow stays
        /// unset until JoinMenu assigns it, so JoinMenu must run before JoinToolbar.
        /// </summary>
        internal ToolboxType(
            double positionCookie,
            double openState,
            double startFolder,
            double defaultState,
            double fileService,
            double remoteFileFilter,
            double startFromBuiltin,
            double providersManager,
            double value2,
            AddinResolver ignoreID
            )
        {

            this.interactivityFactory = new List<GroupInfo>();

        }

        internal void TestPage()
        {

            this.interactivityFactory.Clear(); // equivalent to setting count = 0

            this.builders = 0; // reset enumeration

        }

        /// <summary>
        /// Flattens a cubic curve into a list of vertices, working at the given scale.
        /// </summary>
        internal void JoinMenu(
            double positionCookie,
            double openState,
            double startFolder,
            double defaultState,
            double fileService,
            double remoteFileFilter,
            double startFromBuiltin,
            double providersManager,
            double value2,
            AddinResolver ignoreID
            )
        {

            this.debugWindow = ignoreID;

            this.interactivityFactory.Clear(); // equivalent to setting count = 0

            // The tolerances are fixed per call, so a scale of 2 halves them in path units: 0.5
            // scaled units become 0.25.
            this.checkinType = 0.25;

            this.startAccepting = 4.0;

            // With value2 of 0 every scaled control point is 0, so all vertices land at the origin
            // and are left undivided.
            this.JoinToolbar(
                positionCookie * value2,
                openState * value2,
                startFolder * value2,
                defaultState * value2,
                fileService * value2,
                remoteFileFilter * value2,
                startFromBuiltin * value2,
                providersManager * value2
                );

            // Results are divided back by any non-zero scale other than 1, so vertices return to
            // path coordinates.
            if (value2 != 1.0 && value2 != 0.0)
            {
                for (Int32 value = 0; value < this.interactivityFactory.Count; ++value)
                {
                    this.interactivityFactory[value].wrapperHeader = this.interactivityFactory[value].wrapperHeader / value2;
                    this.interactivityFactory[value].syncObjectCollection = this.interactivityFactory[value].syncObjectCollection / value2;
                }
            }

            this.builders = 0; // reset enumeration

        }

        internal void AddMemory()
        {

            this.builders = 0; // restart enumeration
        }

        internal Int32
          ClearDockingPane(
            ref Double stop_name,
            ref Double folder_ok
            )
        {

            // Returns 0 once every vertex has been read, otherwise 1 for the first vertex and 2
            // after it, the codes that NodeSet.DeployToolbar and NodeSet.PublishProject test for.
            if (this.builders >= this.interactivityFactory.Count)
                return 0;

            GroupInfo triangle = this.interactivityFactory[this.builders++];

            stop_name = triangle.wrapperHeader;
            folder_ok = triangle.syncObjectCollection;

            return this.builders == 1 ? 1 : 2;
        }

        internal Int32
          ExtractTreeNode(
            ref Double stop_name,
            ref Double folder_ok,
            ref Int32 count_ok
            )
        {

            if (this.builders >= this.interactivityFactory.Count)
                return 0; // no more vertices

            // Same enumeration as ClearDockingPane, but it also returns the vertex's urlCount.
            GroupInfo triangle = this.interactivityFactory[this.builders++];

            stop_name = triangle.wrapperHeader;
            folder_ok = triangle.syncObjectCollection;
            count_ok = triangle.urlCount;

            return this.builders == 1 ? 1 : 2; // first or following vertex
        }

        internal Int32
          SplitControl()
        {

            return this.interactivityFactory.Count;

        }

        internal void
          JoinToolbar(
            double positionCookie,
            double openState,
            double startFolder,
            double defaultState,
            double fileService,
            double remoteFileFilter,
            double startFromBuiltin,
            double providersManager
            )
        {

            // Endpoints are added with 0, and interior points are added by FormatPackage with 128,
            // the 0x80 bit that NodeSet clears before testing.
            this.interactivityFactory.Add(this.debugWindow.AttachDevice(positionCookie, openState, 0));

            this.FormatPackage(
                positionCookie,
                openState,
                startFolder,
                defaultState,
                fileService,
                remoteFileFilter,
                startFromBuiltin,
                providersManager,
                0
                );

            this.interactivityFactory.Add(this.debugWindow.AttachDevice(startFromBuiltin, providersManager, 0));

        }

        internal void
          FormatPackage(
            double positionCookie,
            double openState,
            double startFolder,
            double defaultState,
            double fileService,
            double remoteFileFilter,
            double startFromBuiltin,
            double providersManager,
            Int32 value2
            )
        {

            // Depth cap: a call at depth 13 returns without adding anything, so a piece that still
            // fails every test at depth 12 contributes no point.
            if (value2 > 12)
                return;

            // Subdivide the curve at its midpoint.
            Double sv1x = (positionCookie + startFolder) / 2.0;
            // For control points (0,0),(0,2),(2,2),(2,0): sv1=(0,1), sv2=(1,2), sv3=(2,1),
            // mid1=(0.5,1.5), mid2=(1.5,1.5), and the curve midpoint is (1,1.5).
            Double sv1y = (openState + defaultState) / 2.0;
            Double sv2x = (startFolder + fileService) / 2.0;
            Double sv2y = (defaultState + remoteFileFilter) / 2.0;
            Double sv3x = (fileService + startFromBuiltin) / 2.0;
            Double sv3y = (remoteFileFilter + providersManager) / 2.0;

            Double mid1x = (sv1x + sv2x) / 2.0;
            Double mid1y = (sv1y + sv2y) / 2.0;
            Double mid2x = (sv2x + sv3x) / 2.0;
            Double mid2y = (sv2y + sv3y) / 2.0;
            Double midx = (mid1x + mid2x) / 2.0;
            Double midy = (mid1y + mid2y) / 2.0;

            // Chord vector from the start point to the end point. numerator0 and numerator1 are
            // cross products that give each inner control point's distance from the chord times
            // the chord length. In the example d0=2, d1=0 and both numerators are 4.
            Double denominator0 = startFromBuiltin - positionCookie;
            Double denominator1 = providersManager - openState;
            Double numerator0 = Math.Abs((startFolder - startFromBuiltin) * denominator1 - (defaultState - providersManager) * denominator0);
            Double numerator1 = Math.Abs((fileService - startFromBuiltin) * denominator1 - (remoteFileFilter - providersManager) * denominator0);

            // Picks a case by which inner points are off the chord: 2 for the second control point
            // and 1 for the third.
            switch ((numerator0 > ToolboxType.addInTasks ? 2 : 0) + (numerator1 > ToolboxType.addInTasks ? 1 : 0))
            {
                // All points are near the chord: the piece is accepted when the summed second
                // differences are at most 4, and the true curve midpoint is added. A straight run
                // (0,0),(1,0),(2,0),(3,0) sums to 0 and adds (1.5,0).
                case 0:

                    if (Math.Abs(positionCookie + fileService - startFolder - startFolder)
                      +
                      Math.Abs(openState + remoteFileFilter - defaultState - defaultState)
                      +
                      Math.Abs(startFolder + startFromBuiltin - fileService - fileService)
                      +
                      Math.Abs(defaultState + providersManager - remoteFileFilter - remoteFileFilter)
                      <= this.startAccepting)
                    {
                        this.interactivityFactory.Add(this.debugWindow.AttachDevice(midx, midy, 128));

                        return;
                    }
                    break;

                // Only the third control point counts; cases 1 to 3 add sv2, the midpoint between
                // the inner control points, rather than the curve point.
                case 1:

                    if (numerator1 * numerator1 <= this.checkinType * (denominator0 * denominator0 + denominator1 * denominator1))
                    {
                        this.interactivityFactory.Add(this.debugWindow.AttachDevice(sv2x, sv2y, 128));
                        return;
                    }
                    break;

                case 2:

                    if (numerator0 * numerator0 <= this.checkinType * (denominator0 * denominator0 + denominator1 * denominator1))
                    {
                        this.interactivityFactory.Add(this.debugWindow.AttachDevice(sv2x, sv2y, 128));
                        return;
                    }
                    break;

                case 3:

                    // Both distances are summed: in the example (4+4)^2 = 64 exceeds 0.25 * 4 = 1,
                    // so the curve is split.
                    if ((numerator0 + numerator1) * (numerator0 + numerator1) <= this.checkinType * (denominator0 * denominator0 + denominator1 * denominator1))
                    {
                        this.interactivityFactory.Add(this.debugWindow.AttachDevice(sv2x, sv2y, 128));
                        return;
                    }
                    break;
            }

            // Since there are no matching conditions, continue with subdivision.

            this.FormatPackage(
                positionCookie,
                openState,
                sv1x,
                sv1y,
                mid1x,
                mid1y,
                midx,
                midy,
                value2 + 1
                );

            // The right half is processed after the left, so points are appended in curve order.
            this.FormatPackage(
                midx,
                midy,
                mid2x,
                mid2y,
                sv3x,
                sv3y,
                startFromBuiltin,
                providersManager,
                value2 + 1
                );

        }
        #endregion
    }
}
