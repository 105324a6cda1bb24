namespace MivaFen.Xamarin.Mac
{
  /// <summary>
  /// Holds an item collection and builds a TeltanexSettings for each entry, by index.
  /// </summary>
  internal class TreeNodeType : ToolboxSite
  {
    private MenuItemCollection menuItems;

    internal TreeNodeType(MenuItemCollection menuItems)
    {
      // The base fields are set here, before the collection is stored.
      urlHandle = 1;
      this.menuItems = menuItems;
      currentCategory = true;
    }

    internal override NetworkProvider PrintDockingPane(int index)
    {
      return new TeltanexSettings((LineContext)(object)this.menuItems.ReduceForm.CloseAssembly[index]);
    }
  }
}
