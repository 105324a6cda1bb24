/*
 * Reads a small header through StubCollection and uses its SortSymbol value (1 to 5) to pick one
 * of five subclass parsers. That parser reads its body from the stream position the header leaves
 * behind, and the header is then attached to the result. DetachFunction is a virtual two-ushort
 * lookup whose base answer is 0; each subclass replaces it with its own rule.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class ActionToken : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        /// <summary>
        /// Header read before the body, assigned only by UncheckOutline after the subclass parser
        /// returns, and exposed through DeployPlugin.
        /// </summary>
        protected StubCollection nodeLength;

        internal ActionToken()
        {
        }

        internal StubCollection DeployPlugin => nodeLength;

        internal static ActionToken UncheckOutline(Stream logPosition, uint managerInitialized)
        {
            ActionToken actionToken = null;
            // A size of 0 skips StubCollection's up-front length check, so only the individual
            // reads can clear its validity.
            StubCollection stubCollection = StubCollection.UncheckOutline(logPosition, 0u);
            // managerInitialized is forwarded only to cases 1 and 3; FileDesigner uses it as its
            // element count. Any SortSymbol outside 1 to 5 matches no case and leaves actionToken
            // null.
            switch (stubCollection.SortSymbol)
            {
                case 1:
                    actionToken = ConditionType.UncheckOutline(logPosition, managerInitialized);
                    break;
                case 2:
                    actionToken = ImageManager.UncheckOutline(logPosition);
                    break;
                case 3:
                    actionToken = FileDesigner.UncheckOutline(logPosition, managerInitialized);
                    break;
                case 4:
                    actionToken = ContextLoader.UncheckOutline(logPosition);
                    break;
                case 5:
                    actionToken = ToolbarStream.UncheckOutline(logPosition);
                    break;
            }
            // Skips the assignment when no case matched, so the method returns null for an unknown
            // SortSymbol and callers must test for it.
            if (actionToken != null)
            {
                actionToken.nodeLength = stubCollection;
            }
            return actionToken;
        }

        /// <summary>
        /// Default for any token whose class does not override it: every pair of inputs gives 0.
        /// </summary>
        internal virtual uint DetachFunction(ushort logPosition, ushort managerInitialized)
        {
            return 0u;
        }
    }
}
