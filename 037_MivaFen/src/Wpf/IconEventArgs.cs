/*
 * Pulls three things out of a loaded XML document: the trimmed Text attribute of the root's Title
 * element, a flattened list of folder groups from Folders, and the raw child nodes of Properties.
 * RemoveStream does all the work and must run first; until then, or when an element is missing,
 * the matching getter returns null. HideCommand first reads folders into a tree of GroupDictionary
 * entries. SplitAddin and ShowIcon then turn each leaf into one entry named by its slash-joined
 * path.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;


namespace MivaFen.Wpf
{
    internal class IconEventArgs
    {
        internal IconEventArgs(XmlDocument document)
        {
            _printDocument = document;
        }

        internal ToolbarHelper FindVector
        {
            get { return _groups; }
        }

        internal List<XmlNode> OpenAssistant
        {
            get { return _others; }
        }

        internal string RegisterSymbol
        {
            get { return _leftMargin; }
        }

        internal void RemoveStream()
        {
            XmlNode root = _printDocument.Root;

            XmlNode title = root.SelectSingleNode(new string[] { "Title" });

            XmlName titleName = new XmlName("Text");

            if (title != null)
            {
                if (title.Attributes[titleName] != null)
                {
                    _leftMargin = title.Attributes[titleName].Trim();
                }
            }

            XmlNode jobFolders = root.SelectSingleNode(new string[] { "Folders" });

            // Every child node of Folders is read at this top level, while below it only Folder
            // elements are followed.
            if (jobFolders != null)
                _groups = SearchGroup(jobFolders.ChildNodes);

            XmlNode printerSettings = root.SelectSingleNode(new string[] { "Properties" });

            if (printerSettings != null)
                _others = printerSettings.ChildNodes;
        }

        private ToolbarHelper SearchGroup(List<XmlNode> nodes)
        {
            ToolbarHelper groups = HideCommand(nodes);
            groups = SplitAddin(groups);
            return groups;
            
        }

        private ToolbarHelper HideCommand(List<XmlNode> nodes)
        {
            ToolbarHelper elements = new ToolbarHelper(null);

            XmlName nameName = new XmlName("Name");

            for (int i = 0; i < nodes.Count; i++)
            {
                string name = "";
                string parentName = "";

                XmlNode node = nodes[i];

                if (node.Attributes[nameName] != null)
                    name = node.Attributes[nameName].Trim();

                // Nodes without a non-empty Name attribute are dropped, along with everything
                // beneath them.
                if (name.Length > 0)
                {
                    GroupDictionary group = new GroupDictionary(name, parentName, null);
                    elements.Add(group);

                    List<XmlNode> children = node.SelectNodes(new string[] { "Folder" });
                    // A folder with sub-folders is a branch, so its Property elements are not
                    // read.
                    if (children.Count > 0)
                    {
                        group.RemoveStream = HideCommand(children);
                        continue;
                    }

                    List<XmlNode> properties = node.SelectNodes(new string[] { "Property" });
                    if (properties.Count > 0)
                    {
                        // Several properties are kept as an array in RegisterSymbol, and a single
                        // one as a string in OpenAssistant.
                        if (properties.Count > 1)
                        {
                            string[] others = new string[properties.Count];

                            for (int j = 0; j < properties.Count; j++)
                                others[j] = properties[j].Content;

                            group.RegisterSymbol = others;
                        }
                        else
                            group.OpenAssistant = properties[0].Content;
                    }
                }
            }

            return elements;
        }

        private ToolbarHelper SplitAddin(ToolbarHelper nodes)
        {
            ToolbarHelper result = new ToolbarHelper(null);

            for (int i = 0; i < nodes.Count; i++)
                ShowIcon(result, nodes[i].FindVector, nodes[i]); 

            return result;
        }

        /// <summary>
        /// Walks down the tree, appending each child's name after a slash, and adds only leaves.
        /// Folder A holding B and C gives the entries "A/B" and "A/C", each carrying its own
        /// properties. A group whose child list is null or empty counts as a leaf.
        /// </summary>
        private void ShowIcon(ToolbarHelper list, string name, GroupDictionary element)
        {
            if (element.RemoveStream != null)
            {
                if (element.RemoveStream.Count > 0)
                {
                    for (int i = 0; i < element.RemoveStream.Count; i++)
                        ShowIcon(list, name + "/" + element.RemoveStream[i].FindVector, element.RemoveStream[i]);

                    return;
                }
            }

            GroupDictionary entry = new GroupDictionary(name, element.OpenAssistant, element.RegisterSymbol);
            list.Add(entry);
        }

        private XmlDocument _printDocument;
        private ToolbarHelper _groups;
        private List<XmlNode> _others;
        private string _leftMargin;
    }


}
