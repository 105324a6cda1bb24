/*
 * Holds a fixed table of named short and int constants in a struct with no instance state, so the
 * type serves only as a scope for the names. Each use of a constant is inlined into the calling
 * code at compile time.
 */
namespace MivaFen.Mono;

internal struct DialogLayout
{
    /// <summary>
    /// The short members hold small negative or positive values and are typed short, so they can be
    /// used where a 16-bit value is expected without a cast.
    /// </summary>
    internal const short syncObjectHandle = -173;
    internal const short firstNode = -174;
    internal const short nodeInstance = -156;
    internal const short handlerID = -157;
    internal const short nodeID = -39;
    internal const short lastCaption = -110;
    internal const short optionsLength = 2;
    internal const int outputList = 2;
    internal const int nodePosition = 1;
    internal const int nodeAvailable = 38;
    /// <summary>
    /// colorCount, filterHeader and firstLine all equal 65535, which exceeds short's maximum of
    /// 32767, so they are int. Because values repeat here and elsewhere in the table, a value alone
    /// cannot be mapped back to one name.
    /// </summary>
    internal const int colorCount = 65535;
    internal const int filterHeader = 65535;
    internal const short rootTimer = -169;
    internal const short variableCollection = -168;
    internal const short childWrapper = -161;
    internal const short urlInstance = -160;
    internal const short activeColor = -159;
    internal const int firstLine = 65535;
    internal const short propStoreCollection = -163;
    internal const short activeNode = -164;
    internal const short logCount = 1;
    internal const short valuesSet = -162;
    internal const int containerLength = 0;
    internal const int nextGenerator = 1;
    internal const int lineCache = 2;
    internal const int idCollection = 8;
    internal const int keywordsInitialized = 1;
    internal const int firstManager = 4;
    internal const int sessionMap = 2;
    internal const int parentFilter = 16;
    internal const short childFont = -175;
    internal const short wrapperCache = -177;
    internal const short managerHandle = -109;
    internal const short parentWrapper = -111;
    internal const short generatorHeader = 6;
    internal const short nodeHandle = -112;
    internal const int urlInitialized = 31;
    internal const int namesHeader = 3;
    internal const int categoryInitialized = 7;
    internal const int keywordsList = 5;
    internal const int urlID = 0;
    internal const int timerAvailable = 1;
    internal const int childUri = 2;
    internal const int outputPosition = 0;
    internal const int currentWindow = 7;
    internal const short cancelInitialized = -171;
}
