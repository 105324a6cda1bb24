/*
 * Calls JoinSelection on each of the first BatchBuildAction entries of a DomainType's
 * PackageManager array, without segmenting or filtering, and always returns false.
 */
using Pdf = MivaFen;

namespace MivaFen.Win
{
    internal class MethodOptions : MemoryQueue
    {
        public MethodOptions()
        {
        }

        public bool CloseView(DatabaseHelper activeMessage, Pdf.Graphics.Fonts.Otf.OtfFont nextReason, DomainType activeLock)
        {
            PackageManager[] caption = activeLock.ChangeAddin;

            for (int colorAvailable = activeLock.BatchBuildAction, lockFlags = 0; lockFlags < colorAvailable; lockFlags++)
            {
                caption[lockFlags].JoinSelection();
            }

            return false;
        }
    }
}
