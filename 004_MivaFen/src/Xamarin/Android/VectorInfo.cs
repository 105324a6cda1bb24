/*
 * Wraps a base SolutionSet and forwards each overridden call to the same-named method on the
 * inherited rootReason, first passing one int argument through the inherited addressHeader's
 * UncheckPane. The class declares no fields of its own. Instances are normally made through the
 * static ReplaceAspect factory.
 */
using Android.Graphics;

namespace MivaFen.Xamarin.Android
{
    internal class VectorInfo : SolutionSet
    {
        /// <summary>
        /// Hands both arguments straight to the base constructor; nothing else is set up here.
        /// </summary>
        protected internal VectorInfo(StoreHelper versionCache, MenuManager currentHandler) : base(versionCache, currentHandler)
        {
        }
        /// <summary>
        /// Factory returning the new wrapper typed as StoreHelper, so callers see it only through
        /// that type.
        /// </summary>
        internal static StoreHelper ReplaceAspect(StoreHelper versionCache, MenuManager currentHandler)
        {
            return new VectorInfo(versionCache, currentHandler);
        }
        /// <summary>
        /// Only the int is mapped through UncheckPane; the ClientToken reaches rootReason
        /// unchanged.
        /// </summary>
        internal override ClientToken ExtractDialog(ClientToken versionCache, int currentHandler)
        {
            return this.rootReason.ExtractDialog(versionCache, this.addressHeader.UncheckPane(currentHandler));
        }
        /// <summary>
        /// Same shape as ExtractDialog: the token passes through and only the int is mapped.
        /// </summary>
        internal override ClientToken DeletePane(ClientToken versionCache, int currentHandler)
        {
            return this.rootReason.DeletePane(versionCache, this.addressHeader.UncheckPane(currentHandler));
        }
        /// <summary>
        /// Each single-int override from here to ChangeToolbar maps its argument with UncheckPane
        /// and returns rootReason's result without change.
        /// </summary>
        internal override int UpdateControl(int versionCache)
        {
            return this.rootReason.UpdateControl(this.addressHeader.UncheckPane(versionCache));
        }
        internal override int SortPath(int versionCache)
        {
            return this.rootReason.SortPath(this.addressHeader.UncheckPane(versionCache));
        }
        internal override int CheckIcon(int versionCache)
        {
            return this.rootReason.CheckIcon(this.addressHeader.UncheckPane(versionCache));
        }
        internal override int Disconnect(int versionCache)
        {
            return this.rootReason.Disconnect(this.addressHeader.UncheckPane(versionCache));
        }
        internal override int RebuildNetwork(int versionCache)
        {
            return this.rootReason.RebuildNetwork(this.addressHeader.UncheckPane(versionCache));
        }
        internal override int BuildToolbox(int versionCache)
        {
            return this.rootReason.BuildToolbox(this.addressHeader.UncheckPane(versionCache));
        }
        internal override int EditLine(int versionCache)
        {
            return this.rootReason.EditLine(this.addressHeader.UncheckPane(versionCache));
        }
        internal override int ChangeToolbar(int versionCache)
        {
            return this.rootReason.ChangeToolbar(this.addressHeader.UncheckPane(versionCache));
        }
        /// <summary>
        /// The first int goes through as given; only the second is mapped.
        /// </summary>
        internal override int SearchToolbox(int versionCache, int currentHandler)
        {
            return this.rootReason.SearchToolbox(versionCache, this.addressHeader.UncheckPane(currentHandler));
        }
        /// <summary>
        /// Same split as SearchToolbox: first int unchanged, second mapped.
        /// </summary>
        internal override int UpdateBitmap(int versionCache, int currentHandler)
        {
            return this.rootReason.UpdateBitmap(versionCache, this.addressHeader.UncheckPane(currentHandler));
        }
    }
}
