/*
 * Stores a character code, an integer and a byte array behind read/write properties, and derives a
 * number from the bytes in ExtractIcon, which subclasses may replace.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class ConfigTable
    {
        protected char valuesEnabled;
        protected int optionsCollection;
        protected byte[] currentMessage;

        internal ConfigTable()
        {
        }

        internal ConfigTable(char charCode, int index, byte[] data)
        {
            this.valuesEnabled = charCode;
            this.optionsCollection = index;
            this.currentMessage = data;
        }

        internal char AddDatabase
        {
            get { return valuesEnabled; }
            set { valuesEnabled = value; }
        }

        internal int ChangeGroup
        {
            get { return optionsCollection; }
            set { optionsCollection = value; }
        }

        internal byte[] CloneXmlFile
        {
            get { return currentMessage; }
            set { currentMessage = value; }
        }

        /// <summary>
        /// With factor 1 the result is the plain sum of the bytes; with any other factor each byte
        /// above 1 adds factor and each other byte adds 1. Example: bytes {1, 4} give 5 with factor
        /// 1 and 1 + 2 = 3 with factor 2. A null array gives 0.
        /// </summary>
        internal virtual double ExtractIcon(double factor)
        {
            double result = 0;
            double space = 1;

            if (this.currentMessage != null)
            {
                if (factor == 1)
                {
                    for (int i = 0; i < this.currentMessage.Length; i++)
                    {
                        result += this.currentMessage[i];
                    }
                }
                else
                {
                    for (int i = 0; i < this.currentMessage.Length; i++)
                    {
                        if (this.currentMessage[i] > 1)
                        {
                            result += factor * space;
                        }
                        else
                        {
                            result += space;
                        }
                    }
                }
            }
            return result;
        }
    }
}
