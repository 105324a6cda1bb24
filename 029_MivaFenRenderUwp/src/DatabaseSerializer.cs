/*
 * A linked node holding two doubles and an int, with versionList pointing at the next node.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class DatabaseSerializer
    {
        internal int lockInstance;

        internal double firstCancel;

        internal double childSession;

        internal DatabaseSerializer versionList;

        /// <summary>
        /// The int argument is stored first, in lockInstance; the two doubles go to firstCancel and
        /// childSession.
        /// </summary>
        internal DatabaseSerializer(double lockInstance, double firstCancel, int childSession)
        {
            this.lockInstance = childSession;
            this.firstCancel = lockInstance;
            this.childSession = firstCancel;
        }
    }
}
