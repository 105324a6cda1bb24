/*
 * Static entry points that forward to the object held in CommandSiteAspectDesigner.Join.
 * AddProcess reads its ToggleResource.aqy flag, and the three methods call its firstContainer,
 * activeAddress and userDataDisposed.
 */
namespace MivaFen.Inspector
{
  public static class PartitionInvokerAspectDesigner
  {
    public static bool AddProcess
    {
      get => CommandSiteAspectDesigner.Join.ToggleResource.aqy;
    }

    public static void BuildDomain(string firstContainer, string activeAddress) => CommandSiteAspectDesigner.Join.firstContainer(firstContainer, activeAddress);

    public static void HideSolution(string firstContainer) => CommandSiteAspectDesigner.Join.activeAddress(firstContainer);

    public static void OrderPackage() => CommandSiteAspectDesigner.Join.userDataDisposed();
  }
}
