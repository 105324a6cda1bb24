/*
 * Holds integer constants and two static string arrays of 25 entries each. Every entry is fetched
 * through FunctionResolver.OpenNode with a numeric id when the type is first initialized, so an
 * exception thrown by OpenNode would surface as a TypeInitializationException. The arrays are
 * neither readonly nor copied on access, so any caller can replace or edit them for the whole
 * program.
 */
namespace MivaFen.Xamarin.Android
{
    #pragma warning disable 1591
    internal class ProjectConverter
    {
        /// <summary>
        /// This and containerCache share the value -1, so code comparing against them cannot tell
        /// the two apart.
        /// </summary>
        internal const int versionCache = -1;

        internal const int rootContainer = 63;

        internal const int containerCache = -1;

        internal const int cancelEnabled = 61;

        internal const int outputList = 125;

        /// <summary>
        /// Evaluates to 8205. It sits one above optionsMap, which is 8204.
        /// </summary>
        internal const int activeCancel = 8192 + 13;

        internal const int optionsMap = 8192 + 12;

        /// <summary>
        /// The ids step by 9 from 82417 to 82633, giving 25 entries.
        /// </summary>
        internal static string[] reasonHeader = new string[] { FunctionResolver.OpenNode(82417), FunctionResolver.OpenNode(82426), FunctionResolver.OpenNode(82435), FunctionResolver.OpenNode(82444), FunctionResolver.OpenNode(82453), FunctionResolver.OpenNode(82462), FunctionResolver.OpenNode(82471), FunctionResolver.OpenNode(82480), FunctionResolver.OpenNode(82489), FunctionResolver.OpenNode(82498), FunctionResolver.OpenNode(82507), FunctionResolver.OpenNode(82516), FunctionResolver.OpenNode(82525), FunctionResolver.OpenNode(82534), FunctionResolver.OpenNode(82543), FunctionResolver.OpenNode(82552), FunctionResolver.OpenNode(82561), FunctionResolver.OpenNode(82570), FunctionResolver.OpenNode(82579), FunctionResolver.OpenNode(82588), FunctionResolver.OpenNode(82597), FunctionResolver.OpenNode(82606), FunctionResolver.OpenNode(82615), FunctionResolver.OpenNode(82624), FunctionResolver.OpenNode(82633) };

        /// <summary>
        /// The first two entries use the same ids as reasonHeader's first two, so both arrays start
        /// with the same strings. The rest of the ids are not evenly spaced, and the third and
        /// eleventh lie outside the 82417–82756 block.
        /// </summary>
        internal static string[] pathEnabled = new string[] { FunctionResolver.OpenNode(82417), FunctionResolver.OpenNode(82426), FunctionResolver.OpenNode(33841), FunctionResolver.OpenNode(82642), FunctionResolver.OpenNode(82647), FunctionResolver.OpenNode(82650), FunctionResolver.OpenNode(82655), FunctionResolver.OpenNode(82660), FunctionResolver.OpenNode(82665), FunctionResolver.OpenNode(82670), FunctionResolver.OpenNode(12252), FunctionResolver.OpenNode(82675), FunctionResolver.OpenNode(82678), FunctionResolver.OpenNode(82683), FunctionResolver.OpenNode(82688), FunctionResolver.OpenNode(82695), FunctionResolver.OpenNode(82700), FunctionResolver.OpenNode(82707), FunctionResolver.OpenNode(82714), FunctionResolver.OpenNode(82721), FunctionResolver.OpenNode(82728), FunctionResolver.OpenNode(82735), FunctionResolver.OpenNode(82742), FunctionResolver.OpenNode(82749), FunctionResolver.OpenNode(82756) };
    }
}
