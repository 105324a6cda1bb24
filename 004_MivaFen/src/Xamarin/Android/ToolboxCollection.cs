/*
 * Adds JoinImage, which finds a TemplateSerializer for a font and passes it the tree.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
  internal class ToolboxCollection : ComponentSettings
  {
    public bool JoinImage(ResourceStream versionCache, OtfFont currentHandler, SolutionTree activeTimer)
    {
      DiskLoader pOtfRef = (DiskLoader)versionCache.UncheckActivator;
      // The cast throws if UncheckActivator is not a DiskLoader; when EditComponent is false,
      // false is returned.
      if (!pOtfRef.EditComponent)
      {
        return false;
      }
      bool isModified = true;
      TemplateSerializer cmapCollection = null;
      while (isModified)
      {
        isModified = false;
        cmapCollection = pOtfRef.PrintDockingPane;
        if (cmapCollection == null)
        {
          // With no PrintDockingPane, one is built from the stream and font; a null result returns
          // false before RemoveServer.
          cmapCollection = TemplateSerializer.PrintImage(versionCache, currentHandler);
          if (cmapCollection == null)
          {
            return false;
          }
        }
      }
      cmapCollection.RemoveServer(currentHandler, activeTimer);
      return true;
    }
  }
}
