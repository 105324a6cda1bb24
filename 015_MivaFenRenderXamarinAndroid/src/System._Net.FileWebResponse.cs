/*
 * Holds a mutable pair of doubles: x is read and written through ResolvePage, and y through
 * ViewConnection.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ConfigAttribute
    {
        #region Fields
         
        private double x;
        private double y;

        #endregion
         
        #region Constructors
         
        /// <summary>
        /// Leaves both coordinates at 0.
        /// </summary>
        internal ConfigAttribute() { }
         
        /// <summary>
        /// Stores the pair as given, with no checks.
        /// </summary>
        internal ConfigAttribute(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        #endregion
         
        #region Properties
         
        internal double ResolvePage
        {
            get { return x; }
            set { x = value; }
        }
         
        internal double ViewConnection
        {
            get { return y; }
            set { y = value; }
        }

        #endregion
    }
}
