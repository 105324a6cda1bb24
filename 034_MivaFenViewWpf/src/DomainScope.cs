/*
 * Chooses between text selection and rectangle selection on each left press, by hit-testing the
 * press point against the page's text fragments, then forwards later input to the chosen inner
 * tool. A hit creates a ConfigStack with this object's appearance and markup type. A miss creates
 * a ProjectLayout with the view's selection-rectangle appearance. Before a new inner tool is made,
 * the previous one is reset by replaying a zero-length click.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Graphics;
namespace MivaFen.View.Wpf {
  internal class DomainScope : ComponentToken {
    ComponentToken          cancelInitialized;
    PathVisualAppearance                rootOptions;
    PdfTextMarkupAnnotationType currentCancel;
    internal DomainScope(PdfDocumentView urlList,PathVisualAppearance colorHeader,PdfTextMarkupAnnotationType propStoreAvailable) :
                    base(urlList) {
      rootOptions=colorHeader;
      currentCancel=propStoreAvailable;
    }
    /// <summary>
    /// With no inner tool yet, key and button checks return true.
    /// </summary>
    internal override bool EditStream(KeyEventArgs urlList) {
      if(cancelInitialized==null) {
        return true;
      }
      return cancelInitialized.EditStream(urlList);
    }
    internal void OpenVector(Point urlList,Point colorHeader) {
      ConfigStack dataAvailable=cancelInitialized as ConfigStack;
      if(dataAvailable==null) {return;}
      dataAvailable.OpenVector(urlList,colorHeader);
    }
    internal override bool RegisterOptions(Point urlList,MouseButton colorHeader) {
      if(cancelInitialized==null) {
        return true;
      }
      return cancelInitialized.RegisterOptions(urlList,colorHeader);
    }
    internal override void FindTreeNode(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      // Pressing on another site makes the old inner tool clear its display.
      if(urlList!=fontList) {
        if(fontList!=null) {
          cancelInitialized?.IncreaseMenu();
        }
      }
      if(nodeCount==MouseButton.Left) {
        if(urlList!=null) {
          fontList=urlList;
          // Resets the old inner tool before it is replaced, with fontList already set to the new
          // site.
          TestQueue();
          PdfTextFragmentCollection searchAspect=activePath.Document.EnablePath(activePath.UISyncContext,urlList.RegisterOptions.Page).SearchAspect;
          int count;
          if(ConfigStack.DeleteTextFile(urlList,searchAspect,colorHeader,out count)!=-1) {
            cancelInitialized=new ConfigStack(activePath,rootOptions,currentCancel);
          }
          else {
            cancelInitialized=new ProjectLayout(activePath,activePath.SelectionRectangleAppearance,true);
          }
          cancelInitialized.FindTreeNode(urlList,colorHeader,propStoreAvailable,nodeCount);
        }
      }
    }
    internal override void IncreaseDatabase(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      cancelInitialized?.IncreaseDatabase(urlList,colorHeader,propStoreAvailable,nodeCount);
    }
    internal override void AttachTemplate(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      cancelInitialized?.AttachTemplate(urlList,colorHeader,propStoreAvailable,nodeCount);
    }
    internal override void ReplaceBookmark(EditorSite urlList,Point colorHeader,Point propStoreAvailable,MouseButton nodeCount) {
      cancelInitialized?.ReplaceBookmark(urlList,colorHeader,propStoreAvailable,nodeCount);
    }
    internal override void CloseDirectory(int urlList) {
      cancelInitialized?.CloseDirectory(urlList);
    }
    internal override void IncreaseMenu() {
      TestQueue();
    }
    /// <summary>
    /// Simulates a press and release at the site's DetachWindow and SearchAction point, then calls
    /// IncreaseMenu. For a ConfigStack, equal press and release points clear the selection.
    /// </summary>
    void TestQueue() {
      if(cancelInitialized!=null) {
        if(fontList!=null) {
          Point version=new Point(fontList.DetachWindow,fontList.SearchAction);
          cancelInitialized.FindTreeNode(fontList,version,version,MouseButton.Left);
          cancelInitialized.AttachTemplate(fontList,version,version,MouseButton.Left);
          cancelInitialized.IncreaseMenu();
        }
      }
    }
  }
}
