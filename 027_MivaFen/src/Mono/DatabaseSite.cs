/*
 * Fills the inherited nextWrapper array with captionCollection float values built from a
 * TreeNodeScope. DatabaseSite makes a power curve from 0 to 1 whose exponent is the scope's first
 * value; NetworkEventArgs linearly resamples the scope's values to the new count.
 */
using System;


namespace MivaFen.Mono
{
    internal class DatabaseSite : StreamDictionary
    {
        internal double queryHandle = -1;


        internal DatabaseSite(TreeNodeScope rootPath, int captionCollection)
            : base(rootPath, captionCollection)
        {

            queryHandle = TreeNodeScope.CloseToolbox(rootPath.RemoveQueue(0));

            for (var i = 0; i < captionCollection; i++)
                nextWrapper[i] = (float)Math.Pow((float)i / (float)(captionCollection - 1), queryHandle);
        }


    }





    internal class NetworkEventArgs : StreamDictionary
    {


        internal NetworkEventArgs(TreeNodeScope rootPath, int captionCollection)
            : base(rootPath, captionCollection)
        {


            // Scales an output index to a source position; 5 source values resampled to 9 gives cf
            // = 0.5, so i = 3 maps to 1.5 and blends values 1 and 2 equally.
            double cf = (float)(rootPath.captionCollection - 1) / (float)(captionCollection - 1);
            {
                int i, id0, id1;
                double ff, t, ft, cv0, cv1;

                for (i = 0; i < captionCollection; i++)
                {
                    t = i * cf;

                    ft = Math.Floor(t); id0 = (int)ft;
                    id1 = (int)Math.Ceiling(t);

                    // An integral position takes the source value directly; this also covers the
                    // last output, which lands exactly on the last source value.
                    if (id0 == id1)
                        nextWrapper[i] = (float)TreeNodeScope.FormatFunction(rootPath.RemoveQueue(id0));
                    else
                    {
                        cv0 = TreeNodeScope.FormatFunction(rootPath.RemoveQueue(id0));
                        cv1 = TreeNodeScope.FormatFunction(rootPath.RemoveQueue(id1));
                        ff = cv0 + (cv1 - cv0) * (t - ft);


                        nextWrapper[i] = (float)ff;
                    }
                }
            }
        }




    }
}
