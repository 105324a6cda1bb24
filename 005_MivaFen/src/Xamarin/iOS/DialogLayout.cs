/*
 * Wraps a PackageHelper so each index given to CloneClient yields a BuilderService over the
 * matching ConnectDialog entry.
 */
using MivaFen.Barcode2D.Unicode;

namespace MivaFen.Xamarin.iOS {
    class DialogLayout : RegistryLoader {
        PackageHelper keywordsAvailable;

        internal DialogLayout (PackageHelper keywordsAvailable)
        {
            handlerCollection = 1;
            this.keywordsAvailable = keywordsAvailable;
            namesCount = true;
        }

        internal override BitmapConverter CloneClient (int keywordsAvailable)
        {
            // The parameter shadows the field, so this. reaches the stored helper; a non-null
            // entry of another type makes the cast throw.
            return new BuilderService((ActivatorManager)this.keywordsAvailable.OrderActivator.ConnectDialog[keywordsAvailable]);
        }
    }
}
