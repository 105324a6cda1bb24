/*
 * A list of PathTree items that only code in the same assembly can construct.
 */
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
    class BitmapScope : List<PathTree>
    {
        internal BitmapScope()
            : base()
        {
        }
    }
}
