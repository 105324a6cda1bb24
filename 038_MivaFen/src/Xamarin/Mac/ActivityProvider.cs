/*
 * Reads an XML form description into flat lists of name and value entries.
 * DriveSet.ConnectActivity must be called first, because until then all three of its properties
 * are null. That call trims one attribute of a selected element into PrintServer, turns another
 * element's children into a flattened VectorToken, and keeps a third element's child list as
 * ChangeNode. ActivityProvider is one entry, with a name, a single value, an array of values and
 * optional child entries; VectorToken is a list of them.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// BuildNodeTree fills at most one of the single value and the value array from the XML, and
    /// the single value starts as an empty string.
    /// </summary>
    internal class ActivityProvider
    {
        private string type;
        private string chosenSite;
        private string[] resultMap;
        private VectorToken settings;
        internal ActivityProvider(string type, string value, string[] resultMap)
        {
            this.type = type;
            this.chosenSite = value;
            this.resultMap = resultMap;
        }

        internal string PrintDockingPane
        {
            get { return type; }
            set { type = value; }
        }

        internal string ChangeNode
        {
            get { return chosenSite; }
            set { chosenSite = value; }
        }

        internal string[] PrintServer
        {
            get { return resultMap; }
            set { resultMap = value; }
        }

        internal VectorToken ConnectActivity
        {
            get { return settings; }
            set { settings = value; }
        }
    }

    /// <summary>
    /// The constructor argument is not used, and every caller here passes null.
    /// </summary>
    internal sealed class VectorToken : List<ActivityProvider>
    {
        internal VectorToken(ClientSite value)
        {

        }
    }



    internal class DriveSet
    {
        private XmlDocument document;

        private VectorToken formNodes;
        private List<XmlNode> formDataNodes;
        private string timeout;

        internal DriveSet(XmlDocument query)
        {
            this.document = query;
        }

        internal VectorToken PrintDockingPane
        {
            get { return formNodes; }
        }

        internal List<XmlNode> ChangeNode
        {
            get { return formDataNodes; }
        }

        internal string PrintServer
        {
            get { return timeout; }
        }

        /// <summary>
        /// Each lookup is optional: a missing element or attribute leaves the matching property
        /// null instead of failing.
        /// </summary>
        internal void ConnectActivity()
        {
            XmlNode rootElement = document.Root;
            XmlNode XFAElement = rootElement.SelectSingleNode(new string[] {FileCollection.DetachQueue(14903)});

            XmlName timeoutAttribute = new XmlName(FileCollection.DetachQueue(137201));
            if (XFAElement != null)
            {
                if (XFAElement.Attributes[timeoutAttribute] != null)
                {
                    timeout = XFAElement.Attributes[timeoutAttribute].Trim();
                }
            }

            XmlNode templateElement = rootElement.SelectSingleNode(new string[] { FileCollection.DetachQueue(136947) });

            if (templateElement != null)
            {
                formNodes = BuildTemplateNodes(templateElement.ChildNodes);
            }

            XmlNode formElement = rootElement.SelectSingleNode(new string[] { FileCollection.DetachQueue(137251) });

            if (formElement != null)
            {
                formDataNodes = formElement.ChildNodes;
            }

        }

        /// <summary>
        /// Builds the nested tree first and then flattens it, so callers receive only leaves named
        /// by their full path.
        /// </summary>
        private VectorToken BuildTemplateNodes(List<XmlNode> value)
        {
            VectorToken nodesTree = BuildNodeTree(value);
            nodesTree = FlattenNodeTree(nodesTree);
            return nodesTree;
        }


        /// <summary>
        /// Elements with no non-empty name attribute are dropped together with their children. A
        /// named element that has matching child elements becomes a branch, built recursively.
        /// Otherwise its value elements give one value in ChangeNode, or every value in PrintServer
        /// when there are two or more; with none, the value stays empty.
        /// </summary>
        private VectorToken BuildNodeTree(List<XmlNode> value)
        {
            VectorToken newTree = new VectorToken(null);
            XmlName nameAttribute = new XmlName(FileCollection.DetachQueue(14997));

            for (int j = 0; j < value.Count; j++)
            {
                string name = "";
                string type = "";

                XmlNode element = value[j];
                if (element.Attributes[nameAttribute] != null)
                {
                    name = element.Attributes[nameAttribute].Trim();
                }

                if (name.Length > 0)
                {
                    ActivityProvider newItem = new ActivityProvider(name, type, null);
                    newTree.Add(newItem);

                    List<XmlNode> childElements = element.SelectNodes(new string[] { FileCollection.DetachQueue(137264) });
                    if (childElements.Count > 0)
                    {
                        newItem.ConnectActivity = BuildNodeTree(childElements);
                    }
                    else
                    {
                        List<XmlNode> valueElements = element.SelectNodes(new string[] { FileCollection.DetachQueue(12867) });
                        if (valueElements.Count > 0)
                        {
                            if (valueElements.Count > 1)
                            {
                                string[] fvElements = new string[valueElements.Count];
                                for (int i = 0; i < valueElements.Count; i++)
                                {
                                    fvElements[i] = valueElements[i].Content;
                                }
                                newItem.PrintServer = fvElements;
                            }
                            else
                            {
                                newItem.ChangeNode = valueElements[0].Content;
                            }

                        }
                    }
                }
            }
            return newTree;
        }

        /// <summary>
        /// The top-level names start each path, and leaves are added in document order.
        /// </summary>
        private VectorToken FlattenNodeTree(VectorToken value)
        {
            VectorToken newTree = new VectorToken(null);
            for (int j = 0; j < value.Count; j++)
            {
                FlattenNode(newTree, value[j].PrintDockingPane, value[j]);
            }
            return newTree;
        }

        /// <summary>
        /// Depth-first: a node with a non-empty child list recurses into each child, appending the
        /// child's name after a fixed separator. A node with no child list, or an empty one,
        /// becomes one leaf with the full path and its values. For example, A containing B
        /// containing C gives one entry named A, separator, B, separator, C.
        /// </summary>
        private void FlattenNode(VectorToken nodes, string value, ActivityProvider item)
        {
            if (item.ConnectActivity != null)
            {
                if (item.ConnectActivity.Count > 0)
                {
                    for (int j = 0; j < item.ConnectActivity.Count; j++)
                    {
                        FlattenNode(nodes, value + FileCollection.DetachQueue(24617) + item.ConnectActivity[j].PrintDockingPane, item.ConnectActivity[j]);
                    }

                    return;
                }
            }

            ActivityProvider newItem = new ActivityProvider(value, item.ChangeNode, item.PrintServer);
            nodes.Add(newItem);
        }
    }

}
