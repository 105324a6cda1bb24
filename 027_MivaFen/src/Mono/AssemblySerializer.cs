/*
 * Subclass of LineInfo that passes its three constructor values straight to the base and adds one
 * query that reports whether any nonzero value is present in timerLength or in the first
 * lineInitialized entries of parentWindow.
 */
namespace MivaFen.Mono
{
    internal class AssemblySerializer : LineInfo
    {
        internal AssemblySerializer(int previousName, int idInstance, byte variableCache)
            : base(previousName, idInstance, variableCache)
        {
            
        }

        internal virtual bool DisconnectOptions
        {
            get
            {
                // A nonzero timerLength is enough on its own, and the array is examined only when
                // it is zero.
                if ((int)this.timerLength != 0)
                {
                    return true;
                }
                if (this.parentWindow != null)
                {
                    // The scan runs from index lineInitialized - 1 down to 0, so entries at or
                    // past that count are ignored. Null entries are skipped before the int cast.
                    for (int i = this.lineInitialized - 1; i >= 0; i--)
                    {
                        if (this.parentWindow[i] != null && (int)this.parentWindow[i] != 0)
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
