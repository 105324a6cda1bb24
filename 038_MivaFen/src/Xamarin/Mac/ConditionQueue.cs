/*
 * Serves NetworkProvider objects by index, wrapping each item from the loader, cast to
 * OptionsAttribute, in a new ActivatorTable; the constructor sets urlHandle to 0 and
 * currentCategory to false.
 */
namespace MivaFen.Xamarin.Mac
{
  internal class ConditionQueue : ToolboxSite
  {
    private DatabaseLoader loader;

    internal ConditionQueue(DatabaseLoader loader)
    {
      urlHandle = 0;
      this.loader = loader;
      currentCategory = false;
    }

    internal override NetworkProvider PrintDockingPane(int index)
    {
      return PrintDockingPane((OptionsAttribute)(object)loader.ReduceForm.CloseAssembly[index]);
    }

    internal NetworkProvider PrintDockingPane(OptionsAttribute attribute)
    {
      return new ActivatorTable(attribute);
    }
  }
}
