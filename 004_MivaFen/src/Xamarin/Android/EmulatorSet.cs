/*
 * Holds a character, a number and a byte array, and measures the array through the virtual
 * FreeBitmap.
 */
namespace MivaFen.Xamarin.Android
{
    internal class EmulatorSet
    {
        protected char rootSyncObject;
        protected int childReason;
        protected byte[] uriLength;

        internal EmulatorSet() { }

        internal EmulatorSet(char character, int number, byte[] data)
        {
            this.rootSyncObject = character;
            this.childReason = number;
            this.uriLength = data;
        }

        internal char CheckDatabase
        {
            get
            {
                return rootSyncObject;
            }
            set
            {
                rootSyncObject = value;
            }
        }

        internal int DisconnectAssistant
        {
            get
            {
                return childReason;
            }
            set
            {
                childReason = value;
            }
        }

        internal byte[] CheckComponent
        {
            get
            {
                return uriLength;
            }
            set
            {
                uriLength = value;
            }
        }

        /// <summary>
        /// With factor 1 the bytes are summed. Otherwise each byte above 1 adds factor and each 0
        /// or 1 adds 1. For data {0, 2, 1}, factor 1 gives 3 and factor 1.5 gives 3.5. A null array
        /// yields 0. The comparison with 1 is exact, so 1.0000001 takes the counting branch.
        /// </summary>
        internal virtual double FreeBitmap(double factor)
        {
            double total = 0;

            double unit = 1;

            if (this.uriLength != null)
            {
                if (factor == 1)
                {
                    for (int index = 0; index < this.uriLength.Length; index++)
                    {
                        total += this.uriLength[index];
                    }
                }
                else
                {
                    for (int index = 0; index < this.uriLength.Length; index++)
                    {
                        if (this.uriLength[index] > 1)
                        {
                            total += factor * unit;
                        }
                        else
                        {
                            total += unit;
                        }
                    }
                }
            }
            return total;
        }
    }
}
