/*
 * Walks a DomainType's PackageManager array segment by segment, each segment ending at the index
 * ReduceEmulator returns. In each segment it sets OrderConnection to 22 on the first entry whose
 * SplitToolbox returns true, and it always returns false.
 */
namespace MivaFen.Win
{
    internal class AspectEditor : MemoryQueue
    {
        public AspectEditor()
        {
        }

        public bool CloseView(DatabaseHelper activeMessage, MivaFen.Graphics.Fonts.Otf.OtfFont nextReason, DomainType activeLock)
        {
            PackageManager[] caption = activeLock.ChangeAddin;

            int colorAvailable = activeLock.BatchBuildAction, lockFlags = 0, parentReason = colorAvailable != 0 ? activeLock.ReduceEmulator(0) : 0;

            while (lockFlags < colorAvailable)
            {
                // Unlike the ActionManager walk, no mask limits this scan, so every entry in the
                // segment is tried until one matches.
                for (int currentMessage = lockFlags; currentMessage < parentReason; currentMessage++)
                {
                    if (caption[currentMessage].SplitToolbox())
                    {
                        caption[currentMessage].OrderConnection = 22;
                        break;
                    }
                }

                lockFlags = parentReason;
                parentReason = activeLock.ReduceEmulator(lockFlags);
            }

            return false;
        }
    }
}
