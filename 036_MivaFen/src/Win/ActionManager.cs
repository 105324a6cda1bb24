/*
 * Marks, in each segment of a DomainType's PackageManager array, the first entry passing
 * SplitToolbox by setting its OrderConnection to 18. It looks only at the leading entries of each
 * segment that share bits with a mask read from the DatabaseHelper, and it always returns false.
 */
namespace MivaFen.Win
{
    internal class ActionManager : MemoryQueue
    {
        public ActionManager()
        {
        }

        public bool CloseView(DatabaseHelper activeMessage, MivaFen.Graphics.Fonts.Otf.OtfFont nextReason, DomainType activeLock)
        {
            // DeleteDeployment must hold a ComponentOptions, which DatabaseHelper.RegisterWindow
            // may store there; a zero mask means nothing can qualify, so the walk is skipped.
            int nextReason1 = ((ComponentOptions)activeMessage.DeleteDeployment).activeMessage;

            if (nextReason1 == 0)
            {
                return false;
            }

            PackageManager[] sequenceNumber = activeLock.ChangeAddin;

            int activeLock1 = activeLock.BatchBuildAction, colorAvailable = 0, lockFlags = activeLock1 != 0 ? activeLock.ReduceEmulator(0) : 0;

            while (colorAvailable < activeLock1)
            {
                int lockFlags1 = colorAvailable;

                // Scanning a segment stops at the first entry sharing no bit with the mask; for
                // example, mask 4 stops at an entry whose DisableEditor is 3.
                while (lockFlags1 < lockFlags && (sequenceNumber[lockFlags1].DisableEditor & nextReason1) != 0)
                {
                    if (sequenceNumber[lockFlags1].SplitToolbox())
                    {
                        sequenceNumber[lockFlags1].OrderConnection = 18;
                        break;
                    }

                    lockFlags1++;
                }

                colorAvailable = lockFlags;
                lockFlags = activeLock.ReduceEmulator(colorAvailable);
            }

            return false;
        }
    }
}
