/*
 * Gives the partial ControlCollection class a public parameterless constructor that does nothing.
 */
namespace MivaFen.Xamarin.Mac
{
    partial class ControlCollection
    {
        public ControlCollection()
        {
            
        }
    }
}
