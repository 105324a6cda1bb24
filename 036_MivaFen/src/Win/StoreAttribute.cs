/*
 * A mutable record that holds a name, a single text, a text array, six long numbers and a
 * PdfCosArray; EditorDesigner collects these records in a list. It has no behaviour beyond its
 * accessors.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
    internal class StoreAttribute
    {
        private string name;
        private string text;
        private string[] texts;
        private PdfCosArray cosArray;
        /// <summary>
        /// All six numbers start at long.MaxValue instead of 0, so a number that was never assigned
        /// reads as long.MaxValue.
        /// </summary>
        private long firstNumber = long.MaxValue;
        private long secondNumber = long.MaxValue;
        private long thirdNumber = long.MaxValue;
        private long fourthNumber = long.MaxValue;
        private long fifthNumber = long.MaxValue;
        private long sixthNumber = long.MaxValue;

        internal StoreAttribute() { }

        /// <summary>
        /// Name and text have no defaults and read as null until they are set.
        /// </summary>
        internal string ReplaceMenuItem
        {
            get { return name; }
            set { name = value; }
        }

        internal string PublishDatabase
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// The setter stores the array reference, so later changes to the caller's array show
        /// through.
        /// </summary>
        internal string[] SaveTreeNode
        {
            get { return texts; }
            set { texts = value; }
        }

        internal long ShowStore
        {
            get { return firstNumber; }
            set { firstNumber = value; }
        }

        internal long DisconnectView
        {
            get { return secondNumber; }
            set { secondNumber = value; }
        }

        internal long DisconnectClient
        {
            get { return thirdNumber; }
            set { thirdNumber = value; }
        }

        internal long ExtractConfig
        {
            get { return fourthNumber; }
            set { fourthNumber = value; }
        }

        internal long NavigateMemory
        {
            get { return fifthNumber; }
            set { fifthNumber = value; }
        }

        internal long IncreaseControl
        {
            get { return sixthNumber; }
            set { sixthNumber = value; }
        }

        /// <summary>
        /// Stored as given, with no check; null is accepted.
        /// </summary>
        internal PdfCosArray OrderOptions
        {
            get
            {
                return cosArray;
            }
            set
            {
                cosArray = value;
            }
        }
    }
}
