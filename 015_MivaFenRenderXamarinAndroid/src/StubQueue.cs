/*
 * Flattens a cubic Bézier curve, given as four control points to the constructor, into a list of
 * points by recursive midpoint subdivision, then hands the points out one at a time. Points are
 * made by the StubStream passed in and tagged 0 for the two curve endpoints and 128 for points
 * found between them. ExitIcon and DisableFile advance a shared read cursor. RebuildQueue empties
 * the list, and DeleteDockingPane rewinds the cursor so the same points can be read again.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Android
{
    internal class StubQueue
    {
        /// <summary>
        /// Near-zero threshold: an offset at or below this value counts as an inner control point
        /// lying on the chord.
        /// </summary>
        private const double windowCount = 1.0000000031710769E-30;
        private double logSet;
        private double activeLog;
        private int userDataPosition;
        private List<ProcessQueue> generatorToken;
        private StubStream valuesMap;

        internal StubQueue(double windowCount, double logSet, double activeLog, double userDataPosition, double generatorToken, double valuesMap, double containerEnabled, double nameCount, double rootGenerator, StubStream timerCache)
        {
            this.generatorToken = new List<ProcessQueue>();
            this.valuesMap = timerCache;
            AllocatePath(windowCount, logSet, activeLog, userDataPosition, generatorToken, valuesMap, containerEnabled, nameCount, rootGenerator);
        }

        internal void RebuildQueue()
        {
            generatorToken.Clear();
            userDataPosition = 0;
        }

        private void AllocatePath(double windowCount, double logSet, double activeLog, double userDataPosition, double generatorToken, double valuesMap, double containerEnabled, double nameCount, double rootGenerator)
        {
            this.generatorToken.Clear();

            // Flatness limits: 0.25 is the squared distance tolerance, so an inner control point
            // may sit up to 0.5 units from the chord, and 4.0 bounds the summed second differences
            // in the collinear case.
            this.logSet = 0.25;
            this.activeLog = 4.0;

            // Coordinates are scaled by rootGenerator before flattening and divided back
            // afterwards, so the 0.5 tolerance applies in scaled units. A scale of 4 makes it
            // 0.125 in the caller's units.
            LoadDomain(windowCount * rootGenerator, logSet * rootGenerator, activeLog * rootGenerator, userDataPosition * rootGenerator, generatorToken * rootGenerator, valuesMap * rootGenerator, containerEnabled * rootGenerator, nameCount * rootGenerator);
            if (rootGenerator != 1.0)
            {
                for (int i = 0; i < this.generatorToken.Count; i++)
                {
                    this.generatorToken[i].windowCount = this.generatorToken[i].windowCount / rootGenerator;
                    this.generatorToken[i].logSet = this.generatorToken[i].logSet / rootGenerator;
                }
            }

            this.userDataPosition = 0;
        }

        internal void DeleteDockingPane()
        {
            userDataPosition = 0;
        }

        /// <summary>
        /// Returns 0 once all points are read, 1 for the first point and 2 for any later point, and
        /// writes the point's two coordinates to the ref arguments.
        /// </summary>
        internal int ExitIcon(ref double windowCount, ref double logSet)
        {
            if (userDataPosition >= generatorToken.Count)
                return 0;

            ProcessQueue userDataPosition = generatorToken[this.userDataPosition++];
            windowCount = userDataPosition.windowCount;
            logSet = userDataPosition.logSet;

            if (this.userDataPosition == 1)
                return 1;
            else
                return 2;
        }

        /// <summary>
        /// Works like ExitIcon, and also returns the point's activeLog value.
        /// </summary>
        internal int DisableFile(ref double windowCount, ref double logSet, ref int activeLog)
        {
            if (userDataPosition >= generatorToken.Count)
                return 0;

            ProcessQueue userDataPosition = generatorToken[this.userDataPosition++];
            windowCount = userDataPosition.windowCount;
            logSet = userDataPosition.logSet;
            activeLog = userDataPosition.activeLog;
            if (this.userDataPosition == 1)
                return 1;
            else
                return 2;
        }

        internal int JoinOptions()
        {
            return generatorToken.Count;
        }

        /// <summary>
        /// Adds the start point, then the subdivided interior, then the end point. The list is not
        /// cleared here, so a second call appends another curve.
        /// </summary>
        internal void LoadDomain(double windowCount, double logSet, double activeLog, double userDataPosition, double generatorToken, double valuesMap, double containerEnabled, double nameCount)
        {
            this.generatorToken.Add(this.valuesMap.ClearMemory(windowCount, logSet, 0));
            NavigateSymbol(windowCount, logSet, activeLog, userDataPosition, generatorToken, valuesMap, containerEnabled, nameCount, 0);
            this.generatorToken.Add(this.valuesMap.ClearMemory(containerEnabled, nameCount, 0));
        }

        internal void NavigateSymbol(double windowCount, double logSet, double activeLog, double userDataPosition, double generatorToken, double valuesMap, double containerEnabled, double nameCount, int rootGenerator)
        {
            // Calls deeper than 12 levels return without adding a point, which caps how far a
            // curve is split.
            if (rootGenerator > 12) return;

            // De Casteljau midpoints: first the midpoints of the three control-polygon edges, then
            // the midpoints of those. buildClient and loadControl give the curve point at t = 0.5,
            // which splits the curve into two halves.
            double filterCollection = (windowCount + activeLog) / 2;
            double commandLine = (logSet + userDataPosition) / 2;
            double lineHelper = (activeLog + generatorToken) / 2;
            double timerCache = (userDataPosition + valuesMap) / 2;
            double innerX = (generatorToken + containerEnabled) / 2;
            double innerY = (valuesMap + nameCount) / 2;

            double enhanceColor = (filterCollection + lineHelper) / 2;
            double averageImages = (commandLine + timerCache) / 2;
            double distillToPercent = (lineHelper + innerX) / 2;
            double releaseInstance = (timerCache + innerY) / 2;
            double buildClient = (enhanceColor + distillToPercent) / 2;
            double loadControl = (averageImages + releaseInstance) / 2;

            // Each offset is the cross product of an inner control point, taken relative to the
            // end point, with the chord. It equals that point's distance from the chord line times
            // the chord length.
            double setSelection = containerEnabled - windowCount;
            double spanY = nameCount - logSet;
            double firstOffset = System.Math.Abs((activeLog - containerEnabled) * spanY - (userDataPosition - nameCount) * setSelection);
            double secondOffset = System.Math.Abs((generatorToken - containerEnabled) * spanY - (valuesMap - nameCount) * setSelection);
            // The case number has bit 1 set when the first inner point is off the chord and bit 0
            // set when the second is.
            switch ((firstOffset > StubQueue.windowCount ? 2 : 0) + (secondOffset > StubQueue.windowCount ? 1 : 0))
            {
                case 0:
                    // Both inner points lie on the chord: the curve counts as flat when the summed
                    // absolute second differences are at most 4.0, and its t = 0.5 point is added.
                    if (System.Math.Abs(windowCount + generatorToken - activeLog - activeLog) + System.Math.Abs(logSet + valuesMap - userDataPosition - userDataPosition) + System.Math.Abs(activeLog + containerEnabled - generatorToken - generatorToken) + System.Math.Abs(userDataPosition + nameCount - valuesMap - valuesMap) <= this.activeLog)
                    {
                        this.generatorToken.Add(this.valuesMap.ClearMemory(buildClient, loadControl, 128));
                        return;
                    }
                    break;
                case 1:
                    // Squared test: offset² ≤ 0.25 × chord² means the distance is at most 0.5.
                    // When it passes, the midpoint of the two inner control points is added.
                    if (secondOffset * secondOffset <= this.logSet * (setSelection * setSelection + spanY * spanY))
                    {
                        this.generatorToken.Add(this.valuesMap.ClearMemory(lineHelper, timerCache, 128));
                        return;
                    }
                    break;
                case 2:
                    if (firstOffset * firstOffset <= this.logSet * (setSelection * setSelection + spanY * spanY))
                    {
                        this.generatorToken.Add(this.valuesMap.ClearMemory(lineHelper, timerCache, 128));
                        return;
                    }
                    break;
                case 3:
                    // Both inner points are off the chord, so their distances are summed before
                    // the same test.
                    if ((firstOffset + secondOffset) * (firstOffset + secondOffset) <= this.logSet * (setSelection * setSelection + spanY * spanY))
                    {
                        this.generatorToken.Add(this.valuesMap.ClearMemory(lineHelper, timerCache, 128));
                        return;
                    }
                    break;
            }
            // Not flat yet: the left half is subdivided before the right, so points are added in
            // order along the curve.
            NavigateSymbol(windowCount, logSet, filterCollection, commandLine, enhanceColor, averageImages, buildClient, loadControl, rootGenerator + 1);
            NavigateSymbol(buildClient, loadControl, distillToPercent, releaseInstance, innerX, innerY, containerEnabled, nameCount, rootGenerator + 1);
        }
    }
}
