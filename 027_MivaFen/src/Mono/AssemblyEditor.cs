/*
 * Adapts a TextFileDictionary to the PageInfo hooks by wrapping three of its members,
 * RegisterAddin, DisposeXmlFile and ViewActivity, in NetworkManager objects. The two entry points
 * build a MethodResolver from these wrappers. They pass it, with lengths and DisposeOptions, to
 * the inherited ProcessDrive or QuoteMethod routine. The three small overrides each return a new
 * wrapper over one member.
 */
using MivaFen;

namespace MivaFen.Mono;

internal class AssemblyEditor(TextFileDictionary categoryList) : PageInfo
{
    /// <summary>
    /// Set from the primary constructor. Every member dereferences it with the null-forgiving
    /// operator, so it must be non-null whenever any of them runs.
    /// </summary>
    private TextFileDictionary? nodeCache = categoryList;

    public override bool DisconnectConnection(AssistantFactory categoryList)
    {
        NetworkManager parentValues = new NetworkManager(nodeCache!.RegisterAddin);
        MethodResolver resolver = new MethodResolver(new NetworkManager(nodeCache.DisposeXmlFile), null, parentValues, null, new NetworkManager(nodeCache.ViewActivity), null);
        // RegisterAddin.Length - 1 is passed, so a member of length 5 gives 4. The DisposeXmlFile
        // and ViewActivity lengths are passed unreduced.
        return ProcessDrive(categoryList, this.nodeCache.RegisterAddin.Length - 1, parentValues.ViewPath, 1, this.nodeCache.DisposeXmlFile.Length, this.nodeCache.ViewActivity.Length, this.nodeCache.DisposeOptions, resolver);
    }

    public override bool DisableBuilder(OutlineStack categoryList)
    {
        // Returns false before any wrapper is built when EditImage rejects the value reached
        // through HideResource.SelectPath().DetachActivator.
        if (!nodeCache!.EditImage(categoryList.HideResource.SelectPath().DetachActivator))
        {
            return false;
        }
        NetworkManager parentValues = new NetworkManager(nodeCache.RegisterAddin);
        NetworkManager fileManager = new NetworkManager(this.nodeCache.DisposeXmlFile);
        NetworkManager networkManager = new NetworkManager(this.nodeCache.ViewActivity);
        MethodResolver parent = new MethodResolver(fileManager, null, parentValues, null, networkManager, null);
        return QuoteMethod(categoryList, this.nodeCache.RegisterAddin.Length - 1, parentValues.ViewPath, 1, fileManager.ViewPath, this.nodeCache.DisposeXmlFile.Length, networkManager.ViewPath, this.nodeCache.ViewActivity.Length, this.nodeCache.DisposeOptions, parent);
    }

    protected override TreeNodeInvoker.MenuItemType EnableXmlFile()
    {
        return new NetworkManager(nodeCache!.RegisterAddin);
    }

    protected override TreeNodeInvoker.MenuItemType IncreaseLine()
    {
        return new NetworkManager(nodeCache!.ViewActivity);
    }

    protected override TreeNodeInvoker.MenuItemType UncheckQueue()
    {
        return new NetworkManager(nodeCache!.DisposeXmlFile);
    }
}
