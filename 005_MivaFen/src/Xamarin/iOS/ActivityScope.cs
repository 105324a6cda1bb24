/*
 * ActivityScope holds only named compile-time constants and no instance state, so code elsewhere
 * reads them as ActivityScope.name without ever creating an instance. The first group is declared
 * as short and is mostly negative, ranging from -177 to -39, plus the two positive values uri and
 * currentUri. The second group is declared as int and mostly holds small non-negative values.
 * categoryCount and colorSet sit apart from the groups.
 */
namespace MivaFen.Xamarin.iOS
{
    internal struct ActivityScope
    {
        internal const short urlPosition = -171;
        internal const short timerList = -173;
        internal const short reasonLength = -174;
        internal const short categoryAvailable = -156;
        internal const short nameSet = -157;
        internal const short nameInstance = -169;
        internal const short childColor = -168;
        internal const short lastPath = -163;
        internal const short lastUserData = -161;
        internal const short optionsList = -160;
        internal const short valuesSet = -164;
        internal const short nextVariable = -159;
        internal const short optionsDisposed = -162;
        internal const short firstNode = -175;
        internal const short uriMap = -177;
        internal const short messageCollection = -110;
        internal const short previousUri = -39;
        internal const short activeReason = -109;
        internal const short @lock = -111;
        internal const short keywords = -112;
        internal const short uri = 6;
        internal const short currentUri = 1;
        internal const int windowPosition = 31;
        internal const int messagePosition = 3;
        internal const int outputSet = 8;
        internal const int activeSession = 2;
        internal const int handlerToken = 38;
        /// <summary>
        /// handlerCache, variableDisposed and namesAvailable all equal 65535, the largest value a
        /// ushort can hold, so a ushort compared against them never exceeds them.
        /// </summary>
        internal const int handlerCache = 65535;
        internal const int variableDisposed = 65535;
        internal const int namesAvailable = 65535;
        internal const int filterPosition = 2;
        internal const int wrapperCount = 1;
        internal const int outputToken = 7;
        internal const int containerToken = 16;
        /// <summary>
        /// lastWindow, activeTimer and versionCollection all share the value 0, so a switch over
        /// these constants cannot use more than one of them as a case label.
        /// </summary>
        internal const int lastWindow = 0;
        internal const int reasonDisposed = 1;
        internal const int queryList = 2;
        internal const int lineDisposed = 5;
        internal const int activeTimer = 0;
        internal const int versionCollection = 0;
        internal const int childPath = 1;
        internal const int categoryID = 4;
        internal const int categorySet = 2;
        internal const int lastOutput = 1;
        internal const short categoryCount = 2;
        internal const int colorSet = 7;
    }
}
