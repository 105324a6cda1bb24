/*
 * Wraps a pair of doubles, read and written through AttachDevice for the first and LoadConfig for
 * the second; the parameterless constructor leaves both at zero.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class CommandDictionary
    {
        private double first;
        private double second;
        
        internal CommandDictionary()
        {

        }
        
        /// <summary>
        /// No check is made on either value, so anything passed, NaN included, is stored as given.
        /// </summary>
        internal CommandDictionary(double first, double second)
        {
            this.first = first;
            this.second = second;
        }

        internal double AttachDevice
        {
            get
            {
                return first;
            }
            set
            {
                first = value;
            }
        }

        internal double LoadConfig
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
    }
}
