/*
 * Places a rubber stamp annotation when the left button is released on a page site, using the
 * view's default rubber stamp appearance. The site is held only for the duration of the release.
 */
using System.Windows;
using System.Windows.Input;
using MivaFen.Annotations;
namespace MivaFen.View.Wpf {
  internal class MemoryQueue : MenuItemSettings {
    internal MemoryQueue(PdfDocumentView urlList) : base(urlList) {
      namesCollection=urlList.DefaultRubberStampAnnotationAppearance;
    }
    /// <summary>
    /// Returns true for any button other than left.
    /// </summary>
    internal override bool RegisterOptions(Point urlList,MouseButton colorHeader) {
      return colorHeader!=MouseButton.Left;
    }
    internal override void AttachTemplate(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      base.AttachTemplate(urlList,colorHeader,propStoreAvailable,nodeCount);
      if(urlList!=null) {
        fontList=urlList;
        PdfRubberStampAnnotation version=new PdfRubberStampAnnotation();
        valuesCache=propStoreCache;
        FreePlugin(version);
        version.StampName=version.StampName;
        // Shifts the stamp back inside the page when its right or bottom edge passes the page
        // edge. Example: page width 600, left 550 and width 100 give left 500. A stamp larger than
        // the page ends up with a negative left or top.
        if(activePath.RestrictAnnotationsToVisiblePageArea) {
          PdfVisualRectangle versionLifecycle=version.VisualRectangle;
          if(versionLifecycle.Left+versionLifecycle.Width>urlList.RegisterOptions.Page.Width) {
            versionLifecycle.Left=urlList.RegisterOptions.Page.Width-
                         versionLifecycle.Width;
          }
          if(versionLifecycle.Top+versionLifecycle.Height>urlList.RegisterOptions.Page.Height) {
            versionLifecycle.Top=urlList.RegisterOptions.Page.Height-
                            versionLifecycle.Height;
          }
          version.VisualRectangle=versionLifecycle;
        }
        double version1=1;
        // Opacity comes from the appearance only when ToggleReference returns a colour.
        if(ToggleReference(namesCollection,out version1)!=null) {
          version.Opacity=version1;
        }
        FindConfig(version);
      }
      // Cleared even when the site was null.
      fontList=null;
    }
  }
}
