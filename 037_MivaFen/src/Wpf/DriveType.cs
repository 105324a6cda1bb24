/*
 * Holds a character, an integer and a byte array, and computes a weighted total over the array.
 */
using MivaFen.Core;

namespace MivaFen.Wpf
{
    class DriveType
    {
        protected char dataPosition;
        protected int activeNode;
        protected byte[] previousVersion;

        internal DriveType()
        {
        }

        /// <summary>
        /// The array is stored by reference, not copied, so later changes made by the caller show
        /// through here.
        /// </summary>
        internal DriveType(char character, int number, byte[] data)
        {
            this.dataPosition = character;
            this.activeNode = number;
            this.previousVersion = data;
        }

        internal char CloneSelection
        {
            get
            {
                return dataPosition;
            }

            set
            {
                dataPosition = value;
            }
        }

        internal int NavigateMemory
        {
            get
            {
                return activeNode;
            }

            set
            {
                activeNode = value;
            }
        }

        internal byte[] UnregisterBuilder
        {
            get
            {
                return previousVersion;
            }

            set
            {
                previousVersion = value;
            }
        }

        /// <summary>
        /// With factor 1 the result is the plain sum of the bytes. For any other factor, each byte
        /// counts 1, or counts factor when it exceeds 1, so the byte values themselves no longer
        /// matter. For bytes {0, 5}, factor 1 gives 5 and factor 2 gives 1 + 2 = 3. A null array
        /// yields 0.
        /// </summary>
        internal virtual double BatchBuildTemplate(double factor)
        {
            double result = 0;

            double value = 1;

            if (previousVersion != null)
            {
                if (factor == 1)
                {
                    for (int i = 0; i < previousVersion.Length; ++i)
                    {
                        result += previousVersion[i];
                    }
                }
                else
                {
                    for (int i = 0; i < previousVersion.Length; ++i)
                    {
                        if (previousVersion[i] > 1)
                        {
                            result += factor * value;
                        }
                        else
                        {
                            result += value;
                        }
                    }
                }
            }

            return result;
        }
    }
}
