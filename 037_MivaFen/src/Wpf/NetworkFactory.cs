/*
 * Extracts settings from an XML document in one pass, started by PublishComponent: an attribute of
 * a header node, a tree of keyed entries, and the raw child nodes of a variables node.
 * SelectControl first builds the entries as a nested ClientList tree. PrintDisk and DeployOutline
 * then flatten that tree into one list whose names are the joined paths of the nested keys. The
 * results are read through the properties afterwards, and any part whose node is missing stays
 * null.
 */
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Xml;
using System;


namespace MivaFen.Wpf
{
    #pragma warning disable
    internal class NetworkFactory
    {
        #region Private Fields

        private XmlDocument document;
        private ConfigEditor entries;
        private List<XmlNode> variableNodes;
        private string headerValue;
        #endregion Private Fields

        #region Internal Constructors

        internal NetworkFactory(XmlDocument document)
        {
            this.document = document;
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal ConfigEditor ProcessSelection
        {
            get
            {
                return entries;
            }
        }

        internal List<XmlNode> ShowCondition
        {
            get
            {
                return variableNodes;
            }
        }

        internal string ProcessAssistant
        {
            get
            {
                return headerValue;
            }
        }
        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Each section is looked up on its own, so a missing header, entries or variables node
        /// leaves only that result unset. The header attribute is trimmed before it is stored.
        /// </summary>
        internal void PublishComponent()
        {
            XmlNode root = document.Root;

            XmlNode headerNode = root.SelectSingleNode(new string[] { FunctionContext.SearchEditor(14903) });
            XmlName attributeName = new XmlName(FunctionContext.SearchEditor(137475));
            if (headerNode != null)
            {
                if (headerNode.Attributes[attributeName] != null)
                {
                    headerValue = headerNode.Attributes[attributeName].Trim();
                }
            }

            XmlNode entriesNode = root.SelectSingleNode(new string[] { FunctionContext.SearchEditor(137221) });
            if (entriesNode != null)
            {
                entries = BatchBuildPage(entriesNode.ChildNodes);
            }
            XmlNode variablesNode = root.SelectSingleNode(new string[] { FunctionContext.SearchEditor(137525) });
            if (variablesNode != null)
            {
                variableNodes = variablesNode.ChildNodes;
            }
        }
        #endregion Internal Methods

        #region Private Methods

        private ConfigEditor BatchBuildPage(List<XmlNode> nodes)
        {
            ConfigEditor result = SelectControl(nodes);
            result = PrintDisk(result);
            return result;
        }

        /// <summary>
        /// Nodes whose key attribute is missing or blank after trimming are skipped together with
        /// their children. A keyed node with nested entry nodes recurses and gets children.
        /// Otherwise its value nodes become a single value when there is one, or an array when
        /// there are several, and with none both stay unset.
        /// </summary>
        private ConfigEditor SelectControl(List<XmlNode> nodes)
        {
            ConfigEditor returnValue = new ConfigEditor(null);

            XmlName attrNodeKey = new XmlName(FunctionContext.SearchEditor(26608));

            for (int i = 0; i < nodes.Count; i++)
            {
                string childNodeKey = string.Empty;
                string childNodeValue = string.Empty;

                XmlNode node = nodes[i];
                if (node.Attributes[attrNodeKey] != null)
                {
                    childNodeKey = node.Attributes[attrNodeKey].Trim();
                }

                if (childNodeKey.Length > 0)
                {
                    // The entry is added before its children or values are read, so the list order
                    // follows document order.
                    ClientList entry = new ClientList(childNodeKey, childNodeValue, null);

                    returnValue.Add(entry);

                    List<XmlNode> childNodes = node.SelectNodes(new string[] { FunctionContext.SearchEditor(137538) });
                    if (childNodes.Count > 0)
                    {
                        entry.PublishComponent = SelectControl(childNodes);
                    }
                    else
                    {
                        List<XmlNode> valueNodes = node.SelectNodes(new string[] { FunctionContext.SearchEditor(13416) });
                        if (valueNodes.Count > 0)
                        {
                            if (valueNodes.Count > 1)
                            {
                                string[] values = new string[valueNodes.Count];
                                for (int j = 0; j < valueNodes.Count; j++)
                                {
                                    values[j] = valueNodes[j].Content;
                                }
                                entry.ProcessAssistant = values;
                            }
                            else
                            {
                                //single value
                                entry.ShowCondition = valueNodes[0].Content;
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Only leaves are emitted; an entry that has children contributes just its name as a
        /// prefix of its descendants' paths.
        /// </summary>
        private ConfigEditor PrintDisk(ConfigEditor tree)
        {
            ConfigEditor returnValue = new ConfigEditor(null);

            for (int i = 0; i < tree.Count; i++)
            {
                DeployOutline(returnValue, tree[i].ProcessSelection, tree[i]);
            }

            return returnValue;
        }

        /// <summary>
        /// Example: an entry "a" with a child "b" whose value is "1" yields one flat entry named
        /// "a" + SearchEditor(23964) + "b" with value "1". An entry whose child list is empty is
        /// emitted under its own path.
        /// </summary>
        private void DeployOutline(ConfigEditor target, string path, ClientList entry)
        {
            if (entry.PublishComponent != null)
            {
                if (entry.PublishComponent.Count > 0)
                {
                    for (int i = 0; i < entry.PublishComponent.Count; i++)
                    {
                        DeployOutline(target, path + FunctionContext.SearchEditor(23964) + entry.PublishComponent[i].ProcessSelection, entry.PublishComponent[i]);
                    }
                }
                else
                {
                    ClientList flatEntry = new ClientList(path, entry.ShowCondition, entry.ProcessAssistant);
                    target.Add(flatEntry);
                }
            }
            else
            {
                ClientList flatEntry = new ClientList(path, entry.ShowCondition, entry.ProcessAssistant);
                target.Add(flatEntry);
            }
        }
        #endregion Private Methods
    }
}
