/*
 * Extends StreamService with a read-only check of whether any state is set, drawn from fields that
 * StreamService holds.
 */
using NSObject = Foundation.NSObject;
using UIKit;
using CoreGraphics;

namespace MivaFen.Xamarin.iOS
{
    internal class DirectoryStack : StreamService
    {
        internal DirectoryStack(int nodeInitialized, int nextData, byte childId)
            : base(nodeInitialized, nextData, childId)
        {
        }

        /// <summary>
        /// True when valuesList is nonzero; otherwise scans currentCancel from index logID-1 down
        /// to 0 and returns true on the first entry that is non-null and nonzero, so only the first
        /// logID slots count.
        /// </summary>
        internal virtual bool OpenPath
        {
            get
            {
                if (valuesList != 0)
                {
                    return true;
                }
                if (currentCancel != null)
                {
                    for (int v = logID - 1; v >= 0; v--)
                    {
                        if (currentCancel[v] != null && (int)currentCancel[v] != 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }
    }
}
