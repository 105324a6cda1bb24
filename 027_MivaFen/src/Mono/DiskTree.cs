/*
 * Defines a second set of named int constants, mostly large values with a few small ones, in a
 * stateless struct that serves only as a scope for the names.
 */
namespace MivaFen.Mono;

internal struct DiskTree
{
    /// <summary>
    /// Many names repeat those in DialogLayout but carry different values and types, so a name does
    /// not denote the same value across the two structs.
    /// </summary>
    internal const int syncObjectHandle = 1651532643;
    internal const int firstNode = 1919251299;
    internal const int nodeInstance = 1667523942;
    internal const int handlerID = 1668246642;
    internal const int nodeID = 1668112752;
    internal const int lastCaption = 1785737827;
    /// <summary>
    /// optionsLength, colorCount and activeColor are all zero, so they cannot be told apart by
    /// value.
    /// </summary>
    internal const int optionsLength = 0;
    internal const int outputList = 17;
    internal const int nodePosition = 16;
    internal const int nodeAvailable = 1;
    internal const int colorCount = 0;
    internal const int filterHeader = 1919251300;
    internal const int rootTimer = 1718909296;
    internal const int variableCollection = 1785737760;
    internal const int childWrapper = 1768449138;
    internal const int urlInstance = 7;
    internal const int activeColor = 0;
    internal const int firstLine = 1;
    internal const int propStoreCollection = 256;
    internal const int activeNode = 1685074537;
    internal const int logCount = 1785737832;
    internal const int valuesSet = 1783636000;
    internal const int containerLength = 1885564018;
    internal const int nextGenerator = 1920099697;
    internal const int lineCache = 1919251232;
    internal const int idCollection = 1970433056;
    internal const int keywordsInitialized = 1970628964;
    internal const int firstManager = 1969843814;
    internal const int sessionMap = 1969451892;
    internal const int parentFilter = 2020437024;
}
