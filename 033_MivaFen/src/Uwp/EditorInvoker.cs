/*
 * Holds the numeric codes one to eight. The extension readers compare lookup types against these
 * codes, and PageAttribute compares its format number against codes one and two.
 */
namespace MivaFen.Uwp
{
    internal class EditorInvoker
    {
        internal const ushort keywordsToken = 1;

        internal const ushort idInitialized = 2;

        internal const ushort pathAvailable = 3;

        internal const ushort handler = 4;

        internal const ushort nodeMap = 5;

        internal const ushort wrapperAvailable = 6;

        internal const ushort childGenerator = 7;

        internal const ushort filterCollection = 8;

        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.EditorInvoker class
        /// </summary>
        public EditorInvoker() { }
    }
}
