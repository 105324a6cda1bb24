/*
 * A PathSiteAspectDesigner subtype whose construction only reports one fixed
 * DirectoryHelperAspectDesigner code to the container it receives.
 */
namespace MivaFen.Inspector
{
    internal class BookmarkAttributeAspectDesigner : PathSiteAspectDesigner
    {
        public BookmarkAttributeAspectDesigner(ActivitySerializerAspectDesigner firstContainer) => firstContainer.addressMap((DirectoryHelperAspectDesigner)PaneScopeAspectDesigner.HideSolution(2928787));
    }
}
