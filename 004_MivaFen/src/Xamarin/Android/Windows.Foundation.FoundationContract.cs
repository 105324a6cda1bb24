/*
 * Groups fixed integer constants under one struct so that callers can refer to them by name. Each
 * const is substituted into the calling code at compile time, and the struct itself carries no
 * instance data.
 */
namespace MivaFen.Xamarin.Android
{
    internal struct StoreStack
    {
        internal const int versionCache =  1651532643;
        internal const int currentHandler =  1919251299;
        internal const int activeTimer =  1667523942;
        internal const int optionsCount =  1668246642;
        internal const int sessionSet =  1668112752;
        internal const int nodeCache =  1785737827;
        /// <summary>
        /// Several constants share a value: lastWrapper, rootCancel and valuesHeader are all 0, and
        /// messageHandle and windowList are both 1. A switch on an int therefore cannot use two of
        /// them as case labels, and comparisons cannot tell them apart.
        /// </summary>
        internal const int lastWrapper =  0;
        internal const int lineDisposed =  17;
        internal const int containerPosition =  16;
        internal const int messageHandle =  1;
        internal const int rootCancel =  0;
        internal const int rootReason =  1919251300;
        internal const int currentCategory =  1718909296;
        internal const int previousTimer =  1785737760;
        internal const int idPosition =  1768449138;
        internal const int windowPosition =  7;
        internal const int valuesHeader =  0;
        internal const int windowList =  1;
        internal const int optionsDisposed =  256;
        internal const int pathToken =  1685074537;
        internal const int userDataDisposed =  1785737832;
        internal const int parentFont =  1783636000;
        internal const int lockLength =  1885564018;
        internal const int childOutput =  1920099697;
        internal const int categoryCache =  1919251232;
        internal const int uriSet =  1970433056;
        internal const int previousValues =  1970628964;
        internal const int logLength =  1969843814;
        internal const int captionSet =  1969451892;
        internal const int managerPosition =  2020437024;
    }
}
