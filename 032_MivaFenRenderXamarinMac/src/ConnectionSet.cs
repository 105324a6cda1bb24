/*
 * Stores a 2-D point as two doubles. ChangeServer measures the Euclidean distance to another
 * point, caches it in urlLength, and reports whether the two points lie farther apart than the
 * tiny generatorCollection threshold.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ConnectionSet
    {
        internal const double generatorCollection = 9.99999982451670e-15;
        internal double previousColor, lastLog, urlLength;

        internal ConnectionSet(double generatorCollection, double previousColor)
        {
            this.previousColor = generatorCollection;
            this.lastLog = previousColor;
            this.urlLength = 0.0;
        }

        internal bool ChangeServer(ConnectionSet generatorCollection)
        {
            double deltaX = generatorCollection.previousColor - previousColor;
            double deltaY = generatorCollection.lastLog - lastLog;

            urlLength = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);

            // False means the two points are effectively coincident.
            return (urlLength > ConnectionSet.generatorCollection);
        }
    }
}
