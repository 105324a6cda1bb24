/*
 * Extracts three parts of an XML document: a trimmed name attribute, a tree of keyed entries, and
 * the raw child nodes of a widgets node. ProcessResource must run before the getters return
 * anything, and any part whose node is missing stays null. Entries are first read recursively into
 * a tree and then flattened, so that only leaves remain, each keyed by its full path.
 */
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Win
{
    internal class MenuInfo
    {
        private XmlDocument document;
        private NodeStack entries;
        private List<XmlNode> widgets;
        private string name;

        internal MenuInfo(XmlDocument document)
        {
            this.document = document;
        }

        internal NodeStack SearchQueue
        {
            get { return entries; }
        }

        internal List<XmlNode> InsertOutline
        {
            get { return widgets; }
        }

        internal string IncreaseStream
        {
            get { return name; }
        }

        internal void ProcessResource()
        {
            XmlNode root = document.Root;

            XmlNode nameNode = root.SelectSingleNode(new string[] { ProcessAttribute.JoinLine(14903) });
            XmlName textAttribute = new XmlName(ProcessAttribute.JoinLine(170105));
            // Both the node and its attribute are optional; without either one, name stays null.
            if (nameNode != null)
            {
                if (nameNode.Attributes[textAttribute] != null)
                {
                    name = nameNode.Attributes[textAttribute].Trim();
                }
            }

            XmlNode entriesNode = root.SelectSingleNode(new string[] { ProcessAttribute.JoinLine(169851) });
            if (entriesNode != null)
            {
                entries = BuildEntries(entriesNode.ChildNodes);
            }

            XmlNode widgetsNode = root.SelectSingleNode(new string[] { ProcessAttribute.JoinLine(170155) });
            if (widgetsNode != null)
            {
                // The child list is stored without filtering.
                widgets = widgetsNode.ChildNodes;
            }
        }

        private NodeStack BuildEntries(List<XmlNode> nodes)
        {
            NodeStack result = ReadEntries(nodes);
            result = FlattenEntries(result);
            return result;
        }

        /// <summary>
        /// Nodes whose trimmed id is empty or missing are skipped together with everything under
        /// them. A node that has matching child nodes becomes a parent and is read recursively.
        /// Otherwise its text nodes are collected: one is stored as text, and two or more are
        /// stored as texts.
        /// </summary>
        private NodeStack ReadEntries(List<XmlNode> nodes)
        {
            NodeStack result = new NodeStack(null);
            XmlName idAttribute = new XmlName(ProcessAttribute.JoinLine(26608));
            for (int i = 0; i < nodes.Count; i++)
            {
                string id = "";
                string text = "";
                XmlNode node = nodes[i];
                if (node.Attributes[idAttribute] != null)
                {
                    id = node.Attributes[idAttribute].Trim();
                }

                if (id.Length > 0)
                {
                    // Text starts empty and is set below only for leaves.
                    TeltanexStream entry = new TeltanexStream(id, text, null);
                    result.Add(entry);

                    List<XmlNode> childNodes = node.SelectNodes(new string[] { ProcessAttribute.JoinLine(170168) });
                    if (childNodes.Count > 0)
                    {
                        entry.ProcessResource = ReadEntries(childNodes);
                    }
                    else
                    {
                        List<XmlNode> textNodes = node.SelectNodes(new string[] { ProcessAttribute.JoinLine(13416) });
                        if (textNodes.Count > 0)
                        {
                            if (textNodes.Count > 1)
                            {
                                string[] texts = new string[textNodes.Count];
                                for (int j = 0; j < textNodes.Count; j++)
                                {
                                    texts[j] = textNodes[j].Content;
                                }
                                entry.IncreaseStream = texts;
                            }
                            else
                            {
                                entry.InsertOutline = textNodes[0].Content;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Example: entry a with leaves b and c becomes two entries, keyed a + separator + b and a
        /// + separator + c. The separator comes from JoinLine.
        /// </summary>
        private NodeStack FlattenEntries(NodeStack source)
        {
            NodeStack result = new NodeStack(null);
            for (int i = 0; i < source.Count; i++)
            {
                AddEntry(result, source[i].SearchQueue, source[i]);
            }
            return result;
        }

        /// <summary>
        /// Recurses with the key extended by the separator and the child's key. A parent whose
        /// child list is empty, which happens when all its child nodes lacked ids, is kept as a
        /// leaf with empty text.
        /// </summary>
        private void AddEntry(NodeStack result, string key, TeltanexStream entry)
        {
            if (entry.ProcessResource != null)
            {
                if (entry.ProcessResource.Count > 0)
                {
                    for (int i = 0; i < entry.ProcessResource.Count; i++)
                    {
                        AddEntry(result, key + ProcessAttribute.JoinLine(25428) + entry.ProcessResource[i].SearchQueue, entry.ProcessResource[i]);
                    }
                    return;
                }
            }
            // Leaves are copied into new entry objects, so the flattened list does not share
            // entries with the tree.
            TeltanexStream flatEntry = new TeltanexStream(key, entry.InsertOutline, entry.IncreaseStream);
            result.Add(flatEntry);
        }
    }
}
