/*
 * Builds a result object from an XML stream: the document is loaded, handed to ServerTable for
 * parsing, and the outline list, node list and string that ServerTable produces are copied into
 * read-only properties. The static factories open a file or take a stream, run ReduceMenu, and
 * dispose the stream in a finally block, so it is closed whether parsing succeeded or threw.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.iOS {
internal class CommandContext {

  private string addAttribute;
  private string releaseFocus;

  private OutlineInfo entry;
  private List<XmlNode> showEditor;

  private bool keycolors = true;

  internal CommandContext() {
    addAttribute = "";
  }

  /// <summary>
  /// Parses at once but never disposes the stream, so the caller keeps ownership of it.
  /// </summary>
  internal CommandContext(Stream trackingComponentInstance) {
    addAttribute = "";
    ReduceMenu(trackingComponentInstance);
  }

  internal string DisposeDialog {
    get {
      return addAttribute;
    }
    set {
      addAttribute = value;
    }
  }

  internal string BatchBuildAction {
    get {
      return releaseFocus;
    }
  }

  internal OutlineInfo LoadDialog {
    get {
      return entry;
    }
  }

  internal List<XmlNode> FindClient {
    get {
      return showEditor;
    }
  }

  internal static CommandContext OpenAddin(string parentPath) {
    // Read-only access with FileShare.Read lets other readers keep the file open; the stream is
    // handed to EnableForm, which disposes it.
    FileStream fileStreamInstance = new FileStream(parentPath, FileMode.Open, FileAccess.Read, FileShare.Read);
    return EnableForm(parentPath, fileStreamInstance);
  }

  internal static CommandContext EnableForm(Stream trackingComponentInstance) {
    // An empty string is not null, so a stream passed through this overload is disposed as well.
    return EnableForm("", trackingComponentInstance);
  }

  internal static CommandContext EnableForm(string parentPath, Stream trackingComponentInstance) {
    CommandContext list_of_components = new CommandContext();
    try { list_of_components.ReduceMenu(trackingComponentInstance); }
    catch { throw; }
    finally {
      // Only a null parentPath leaves the stream open for the caller; any non-null path, including
      // an empty one, closes it even after a failure.
      if (parentPath != null) { trackingComponentInstance.Dispose(); }
    }

    return list_of_components;
  }

  public void NavigateNode() {
    CheckActivator(true);
  }

  protected void CheckActivator(bool partInstance) {
    if (!keycolors) {
      if (addAttribute != "") { keycolors = true; }
    }
  }

  protected void ReduceMenu(Stream trackingComponentInstance) {
    XmlDocument projectLibrary = new XmlDocument();
    projectLibrary.Load(trackingComponentInstance);
    ServerTable trigger_server_helper = new ServerTable(projectLibrary);
    trigger_server_helper.LoadDialog();
    // Each of the three values stays null when ServerTable found no matching element for it.
    this.entry = trigger_server_helper.EnableToolbar;
    this.showEditor = trigger_server_helper.DisposeDialog;
    this.releaseFocus = trigger_server_helper.BatchBuildAction;
  }
}

}
