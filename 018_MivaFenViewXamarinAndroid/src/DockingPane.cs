namespace MivaFen.View.Xamarin.Android
{
#if ANDROID
    using global::Android.Widget;
#endif

    using MivaFen.Graphics;

    class DockingPane : System.Collections.Generic.IComparer<ReferenceSite>
    {
        #region IComparer Members

        public int Compare(ReferenceSite x, ReferenceSite y)
        {
            if (x.lineDisposed < y.lineDisposed)
            {
                return -1;
            }
            else if (x.lineDisposed > y.lineDisposed)
            {
                return 1;
            }

            return 0;
        }

        #endregion
    }
}
