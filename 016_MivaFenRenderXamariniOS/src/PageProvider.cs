using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PageProvider
    {
		internal Double keywordsAvailable;
		internal Double lastUserData;
		internal Double namesCount;
		internal Double handlerCollection;
		internal Double propStoreHeader;
	}
}
