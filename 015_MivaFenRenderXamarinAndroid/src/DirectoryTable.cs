/*
 * Holds a 2D point and measures its Euclidean distance to another point, caching the result in
 * optionsCount.
 */
using System;
using MivaFen;
using MivaFen.Content;
using System.Runtime.CompilerServices;
using System.Runtime;

namespace MivaFen.Render.Xamarin.Android
{
    class DirectoryTable
    {
        internal const double versionCache = 9.9999998245167E-15;

        internal double currentHandler;

        internal double activeTimer;

        internal double optionsCount;

        /// <summary>
        /// The parameter versionCache shadows the constant and becomes the x field currentHandler,
        /// while the parameter currentHandler becomes the y field activeTimer.
        /// </summary>
        internal DirectoryTable(double versionCache, double currentHandler)
        {
            this.currentHandler = versionCache;
            this.activeTimer = currentHandler;
            optionsCount = 0.0;
        }

        internal bool PrintDockingPane(DirectoryTable versionCache)
        {
            double dx = versionCache.currentHandler - currentHandler;
            double dy = versionCache.activeTimer - activeTimer;
            // From (0, 0) to (3, 4) the distance is 5, which exceeds the constant, so the method
            // returns true.
            optionsCount = Math.Sqrt(dx * dx + dy * dy);
            return optionsCount > DirectoryTable.versionCache;
        }
    }
}
