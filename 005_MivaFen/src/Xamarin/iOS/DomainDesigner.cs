/*
 * Declares an internal partial class whose public parameterless constructor does nothing.
 */
namespace MivaFen.Xamarin.iOS
{
    internal partial class DomainDesigner
    {
        public DomainDesigner()
        {
        }
    }
}
