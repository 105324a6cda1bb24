namespace MivaFen.Inspector
{
    /// <summary>
    ///  Represents a numeric object that can be integer or a real number.
    /// </summary>
    public class AspectService : PartitionSite
    {
        /// <summary>
        /// Wraps a numeric object; the integer view truncates any fractional part.
        /// </summary>
        private Component dictionary;

        /// <summary>
        ///  Initializes a new instance of the AspectService class.
        /// </summary>
        public AspectService()
        {
            this.dictionary = new Component();
        }

        /// <summary>
        /// Initializes a new instance of the AspectService class.
        /// </summary>
        public AspectService(int value)
        {
            // The integer is stored as a double, so values round-trip exactly within the double's
            // integer range.
            this.dictionary = new Component((double)value);
        }

        internal AspectService(Component dictionary)
        {
            this.dictionary = dictionary;
        }

        public OptionsConverter ReplaceTextFile
        {
            get
            {
                return this.dictionary;
            }
        }

        public int HidePartition
        {
            get
            {
                // The cast truncates toward zero; for example 2.7 reads as 2 and -2.7 as -2.
                return (int)this.dictionary.AddMethod;
            }
            set
            {
                this.dictionary.AddMethod = value;
            }
        }

    }
}
