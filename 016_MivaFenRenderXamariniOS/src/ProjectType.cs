/*
 * Holds two double values, given together to the constructor or set one at a time through
 * properties.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class ProjectType
    {
        /// <summary>
        /// Both values stay zero until they are set.
        /// </summary>
        internal ProjectType() { }
        internal ProjectType(double value1, double value2)
        {
            this.RemoveAddin = value1;
            this.UpdateEmulator = value2;
        }
        internal double RemoveAddin { get; set; }
        internal double UpdateEmulator { get; set; }
    }
}
