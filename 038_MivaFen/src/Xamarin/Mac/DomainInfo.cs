/*
 * Two fixed marker instances; the private constructor stops other code from creating more.
 */
namespace MivaFen.Xamarin.Mac
{
	sealed class DomainInfo
    {
        private DomainInfo()
        {
        }

        internal static readonly DomainInfo previousFilter = new DomainInfo();
        internal static readonly DomainInfo firstValues = new DomainInfo();
    }
}
