/*
 * Six named integer constants with the values 0 through 5, in declaration order.
 */
namespace MivaFen.Xamarin.iOS {
	internal class ResourceService {
		
		internal const int uriCollection = 0;
		
		internal const int containerCache = 1;
		
		internal const int filterInitialized = 2;
		
		internal const int nextVersion = 3;
		
		internal const int addressMap = 4;
		
		internal const int filterID = 5;
    }
}
