/*
 * Holds two doubles exposed through ReduceDialog and InsertBookmark, with no checks or derived
 * values.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class MenuSet
    {
        private double keywordsAvailable;
        private double lastUserData;

        internal MenuSet()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves both at 0; this one stores the first argument
        /// behind ReduceDialog and the second behind InsertBookmark.
        /// </summary>
        internal MenuSet(double keywordsAvailable, double lastUserData)
        {
            this.keywordsAvailable = keywordsAvailable;
            this.lastUserData = lastUserData;
        }

        internal double ReduceDialog
        {
            get
            {
                return this.keywordsAvailable;
            }
            set
            {
                this.keywordsAvailable = value;
            }
        }

        internal double InsertBookmark
        {
            get
            {
                return this.lastUserData;
            }
            set
            {
                this.lastUserData = value;
            }
        }
    }
}
