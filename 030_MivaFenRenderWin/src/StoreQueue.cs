/*
 * StoreQueue holds a 2D point in keywordsList and lineList; LoadRegistry stores the Euclidean
 * distance to another point in valuesHandle and reports whether it exceeds the dataSet tolerance.
 * ImageInvoker adds an int and a link to another ImageInvoker.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class StoreQueue
    {
        internal const double dataSet = 9.9999998245167e-15;
        internal double keywordsList;
        internal double lineList;
        internal double valuesHandle;

        internal StoreQueue(double dataSet, double keywordsList)
        {
            this.keywordsList = dataSet;
            this.lineList = keywordsList;
            this.valuesHandle = 0.0;
        }

        internal bool LoadRegistry(StoreQueue dataSet)
        {
            double managerCache = dataSet.keywordsList - keywordsList;
            double messageLength = dataSet.lineList - lineList;
            // From (0,0) to (3,4) this stores 5 and returns true; identical points store 0 and
            // return false.
            valuesHandle = System.Math.Sqrt(managerCache * managerCache + messageLength * messageLength);
            return valuesHandle > StoreQueue.dataSet;
        }
    }

    internal class ImageInvoker : StoreQueue
    {
        internal int previousQuery;
        internal ImageInvoker managerCache;

        internal ImageInvoker(double dataSet, double keywordsList, int lineList)
            : base(dataSet, keywordsList)
        {
            previousQuery = lineList;
        }
    }
}
