/*
 * Stores a character, an integer and a byte array behind read/write properties, and turns the byte
 * array into a double count in a virtual method that OutlineType overrides.
 */
namespace MivaFen.Win
{
    internal class ComponentSet
    {
        protected char lastFont;
        protected int lastPath;
        protected byte[] wrapperCount;

        internal ComponentSet()
        {
        }

        /// <summary>
        /// Keeps the caller's array reference rather than a copy, so later changes to that array
        /// show up in OrderDockingPane.
        /// </summary>
        internal ComponentSet(char lastFont, int lastPath, byte[] wrapperCount)
        {
            this.lastFont = lastFont;
            this.lastPath = lastPath;
            this.wrapperCount = wrapperCount;
        }

        internal char SelectSolution
        {
            get
            {
                return this.lastFont;
            }
            set
            {
                this.lastFont = value;
            }
        }

        internal int DisconnectMemory
        {
            get
            {
                return this.lastPath;
            }
            set
            {
                this.lastPath = value;
            }
        }                

        internal byte[] GenerateToolbar
        {
            get
            {
                return this.wrapperCount;
            }
            set
            {
                this.wrapperCount = value;
            }
        }

        /// <summary>
        /// Returns 0.0 when the array is null, and also for an empty array. With bytes {0,3,5}, an
        /// argument of exactly 1.0 gives the byte sum 8. Any other argument gives 1+2+2 = 5 for
        /// 2.0, because each byte above 1 adds the argument and each other byte adds 1.
        /// </summary>
        internal virtual double OrderDockingPane(double lastFont)
        {
            double events = 0.0;
            // Stays 1 throughout, so the weight for bytes above 1 is just the argument.
            double handlerSlots = 1;

            if (this.wrapperCount != null)
            {
                // This is an exact floating-point test, so an argument such as 0.9999 takes the
                // counting branch instead of summing.
                if (lastFont == 1.0)
                {
                    for (int i = 0; i < this.wrapperCount.Length; i++)
                    {
                        events += this.wrapperCount[i];
                    }
                }
                else
                {
                    for (int i = 0; i < this.wrapperCount.Length; i++)
                    {
                        if (wrapperCount[i] > 1)
                        {
                            events += lastFont * handlerSlots;
                        }
                        else
                        {
                            events += handlerSlots;
                        }
                    }
                }
            }

            return events;
        }
    }
}
