namespace MivaFen.View.Xamarin.Android
{
    using System;

#if ANDROID
    using global::Android.Graphics;
    using View = global::Android.Views.View;
#else
    using UIView = System.Object;
#endif

    using MivaFen;
    using MivaFen.Graphics;

    class GroupCollection
    {
        internal int versionCache;
        internal int currentHandler;

        internal GroupCollection(int first, int second)
        {
            this.versionCache = first;
            this.currentHandler = second;
        }
    }
}
