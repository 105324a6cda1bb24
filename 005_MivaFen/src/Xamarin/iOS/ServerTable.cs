/*
 * Extracts three results from a loaded XML document: a trimmed attribute string, a raw list of
 * child nodes, and a flat list of FileSettings. LoadDialog must run before the three getters
 * return anything, and each one stays null when its element is missing. The settings list is built
 * in two passes: OpenAddin turns child elements into a FileSettings tree, recursing into nested
 * elements, and EnableForm flattens that tree so each leaf becomes one entry named by the chain of
 * its ancestors' names joined by a separator.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.iOS {

internal class ServerTable {

  private XmlDocument keyString;
  private OutlineInfo primaryGroup;
  private List<XmlNode> addEditor;
  private string sizeFormat;

  internal ServerTable(XmlDocument jobList) {
    this.keyString = jobList;
  }

  internal OutlineInfo EnableToolbar {
    get {
      return primaryGroup;
    }
  }

  internal List<XmlNode> DisposeDialog {
    get {
      return addEditor;
    }
  }

  internal string BatchBuildAction {
    get {
      return sizeFormat;
    }
  }

  internal void LoadDialog() {
    XmlNode newLibrary = keyString.Root;
    XmlNode nodeLibrary = newLibrary.SelectSingleNode(new string[] { PaneToken.SplitClient(14903) });
    XmlName keyEntryInstance = new XmlName(PaneToken.SplitClient(137201));
    // Both the element and its attribute are optional; if either is absent, sizeFormat keeps its
    // null default rather than becoming empty.
    if (nodeLibrary != null) {
      if (nodeLibrary.Attributes[keyEntryInstance] != null) {
        sizeFormat = nodeLibrary.Attributes[keyEntryInstance].Trim();
      }
    }

    XmlNode nodeMarketplace = newLibrary.SelectSingleNode(new string[] { PaneToken.SplitClient(136947) });
    if (nodeMarketplace != null) {
      primaryGroup = FindClient(nodeMarketplace.ChildNodes);
    }

    XmlNode nodeLibraryShortcut = newLibrary.SelectSingleNode(new string[] { PaneToken.SplitClient(137251) });
    if (nodeLibraryShortcut != null) {
      // These child nodes are stored as they are, with no filtering or parsing.
      addEditor = nodeLibraryShortcut.ChildNodes;
    }
  }

  private OutlineInfo FindClient(List<XmlNode> packageSystem) {
    // Builds the nested tree first, then replaces it with its flattened form; only the flat list
    // is returned.
    OutlineInfo packageInformation = OpenAddin(packageSystem);
    packageInformation = EnableForm(packageInformation);
    return packageInformation;
  }

  private OutlineInfo OpenAddin(List<XmlNode> consumerEngineEvent) {
    OutlineInfo instances_of = new OutlineInfo(null);

    XmlName keyTextValueInstance = new XmlName(PaneToken.SplitClient(14997));
    for (int index = 0; index < consumerEngineEvent.Count; index = index + 1) {
      // serverKey is never changed, so each tree node is created with an empty second value, and
      // text content is assigned afterwards.
      string outputSettingsCore = "";
      string serverKey = "";

      XmlNode node_path = consumerEngineEvent[index];
      if (node_path.Attributes[keyTextValueInstance] != null) {
        outputSettingsCore = node_path.Attributes[keyTextValueInstance].Trim();
      }

      // Elements with no naming attribute, or whose value is blank after trimming, are skipped
      // along with everything beneath them.
      if (outputSettingsCore.Length > 0) {
        FileSettings entry = new FileSettings(outputSettingsCore, serverKey, null);
        instances_of.Add(entry);

        List<XmlNode> keyNodesInstance = node_path.SelectNodes(new string[] { PaneToken.SplitClient(137264) });
        // Nested elements take priority: when any are present, this element's text children are
        // not read at all.
        if (keyNodesInstance.Count > 0) {
          entry.LoadDialog = OpenAddin(keyNodesInstance);
        }
        else {
          List<XmlNode> textNodesInstance = node_path.SelectNodes(new string[] { PaneToken.SplitClient(12867) });
          if (textNodesInstance.Count > 0) {
            // One text child is stored as a single string in DisposeDialog; two or more go into
            // BatchBuildAction as an array in document order.
            if (textNodesInstance.Count > 1) {
              var textEntriesInstance = new string[textNodesInstance.Count];
              for (int iVariable = 0; iVariable < textNodesInstance.Count; iVariable = iVariable + 1) {
                textEntriesInstance[iVariable] = textNodesInstance[iVariable].Content;
              }
              entry.BatchBuildAction = textEntriesInstance;
            }
            else {
              entry.DisposeDialog = textNodesInstance[0].Content;
            }
          }
        }
      }
    }

    return instances_of;
  }

  private OutlineInfo EnableForm(OutlineInfo consumerEngineEvent) {
    OutlineInfo instances_of = new OutlineInfo(null);

    for (int index = 0; index < consumerEngineEvent.Count; index = index + 1) {
      // Each top-level entry begins its path with its own name.
      NavigateNode(instances_of, consumerEngineEvent[index].EnableToolbar, consumerEngineEvent[index]);
    }

    return instances_of;
  }

  private void NavigateNode(OutlineInfo trackingComponentInstance, string parentPath, FileSettings parentNameInstance) {
    // An entry with a non-empty child list is not emitted itself, only its descendants; for A
    // holding leaves B and C, the output is A+sep+B and A+sep+C. An entry whose child list is null
    // or empty is a leaf, even if it has no text.
    if (parentNameInstance.LoadDialog != null) {
      if (parentNameInstance.LoadDialog.Count > 0) {
        for (int hsbValue = 0; hsbValue < parentNameInstance.LoadDialog.Count; hsbValue = hsbValue + 1) {
          NavigateNode(trackingComponentInstance, parentPath + PaneToken.SplitClient(24617) + parentNameInstance.LoadDialog[hsbValue].EnableToolbar, parentNameInstance.LoadDialog[hsbValue]);
        }
        return;
      }
    }

    // The leaf's text values are copied under its full joined path.
    FileSettings information_set = new FileSettings(parentPath, parentNameInstance.DisposeDialog, parentNameInstance.BatchBuildAction);

    trackingComponentInstance.Add(information_set);
  }
}

}
