/*
 * A StreamDesignerAspectDesigner subtype whose construction only reports one fixed
 * DirectoryHelperAspectDesigner code to the EditorResolverAspectDesigner it receives.
 */
namespace MivaFen.Inspector
{
    internal class TreeNodeInvokerAspectDesigner : StreamDesignerAspectDesigner
    {
        public TreeNodeInvokerAspectDesigner(EditorResolverAspectDesigner firstContainer) => firstContainer.addressMap((DirectoryHelperAspectDesigner)PaneScopeAspectDesigner.HideSolution(2928791));
    }
}
