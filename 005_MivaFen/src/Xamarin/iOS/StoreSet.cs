/*
 * Extracts data from a loaded XmlDocument in one call to SplitBookmark: a trimmed attribute from
 * one node, a list of named entries from another node's children, and the raw children of a third.
 * The entry list is first built as a tree of ActivityDesigner objects and then flattened so only
 * leaves remain, each named by its full path. Properties stay null until SplitBookmark runs, and
 * whenever their node is absent.
 */
using System;
using System.IO.Compression;
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.iOS
{
    internal class StoreSet
    {
        internal StoreSet(XmlDocument nodeInitialized)
        {
            this.nodeInitialized = nodeInitialized;
        }

        internal PackageCollection EditAspect
        {
            get { return nextData; }
        }

        internal List<XmlNode> DeleteAddin
        {
            get { return childId; }
        }

        internal string BuildPage
        {
            get { return sessionLength; }
        }

        internal void SplitBookmark()
        {
            XmlNode root = this.nodeInitialized.Root;
            XmlNode document = root.SelectSingleNode(SelectionResolver.NavigateProcess(14903));
            XmlName packageUri = new XmlName(SelectionResolver.NavigateProcess(137201));
            if (document != null)
            {
                if (document.Attributes[packageUri] != null)
                {
                    sessionLength = document.Attributes[packageUri].Trim();
                }
            }

            XmlNode node = root.SelectSingleNode(SelectionResolver.NavigateProcess(136947));
            if (node != null)
            {
                nextData = ReplaceFile(node.ChildNodes);
            }

            XmlNode childs = root.SelectSingleNode(SelectionResolver.NavigateProcess(137251));
            if (childs != null)
            {
                childId = childs.ChildNodes;
            }
        }

        private PackageCollection ReplaceFile(List<XmlNode> nodeInitialized)
        {
            PackageCollection list = BatchBuildTreeNode(nodeInitialized);
            list = UpdateOptions(list);
            return list;
        }

        private PackageCollection BatchBuildTreeNode(List<XmlNode> nodeInitialized)
        {
            PackageCollection result = new PackageCollection(null);
            XmlName url = new XmlName(SelectionResolver.NavigateProcess(14997));
            for (int n = 0; n < nodeInitialized.Count; n++)
            {
                string text = "";
                string text2 = "";
                XmlNode node = nodeInitialized[n];
                // Nodes whose attribute is missing or trims to empty are skipped along with all
                // their children.
                if (node.Attributes[url] != null)
                {
                    text = node.Attributes[url].Trim();
                }

                if (text.Length > 0)
                {
                    // text2 is always empty here, so DeleteAddin starts as an empty string and
                    // BuildPage as null.
                    ActivityDesigner part = new ActivityDesigner(text, text2, null);
                    result.Add(part);
                    List<XmlNode> list = node.SelectNodes(SelectionResolver.NavigateProcess(137264));

                    // Nested entries take priority: a node with matching child nodes recurses, and
                    // its own content nodes are ignored.
                    if (list.Count > 0)
                    {
                        part.SplitBookmark = BatchBuildTreeNode(list);
                    }
                    else
                    {
                        List<XmlNode> list2 = node.SelectNodes(SelectionResolver.NavigateProcess(12867));
                        if (list2.Count > 0)
                        {
                            // Two or more content nodes go into BuildPage as an array, exactly one
                            // goes into DeleteAddin, and none leaves both at their starting
                            // values.
                            if (list2.Count > 1)
                            {
                                string[] array = new string[list2.Count];
                                for (int n2 = 0; n2 < list2.Count; n2++)
                                {
                                    array[n2] = list2[n2].Content;
                                }

                                part.BuildPage = array;
                            }
                            else
                            {
                                part.DeleteAddin = list2[0].Content;
                            }
                        }
                    }
                }
            }

            return result;
        }

        private PackageCollection UpdateOptions(PackageCollection nodeInitialized)
        {
            PackageCollection result = new PackageCollection(null);
            for (int n = 0; n < nodeInitialized.Count; n++)
            {
                DisableDrive(result, nodeInitialized[n].EditAspect, nodeInitialized[n]);
            }

            return result;
        }

        /// <summary>
        /// Recursion is depth-first. An entry with children passes down its accumulated name, then
        /// a fixed string, then each child's name, and only leaves are added, carrying their
        /// values. A parent "a" with leaf children "b" and "c" yields two entries named a + string
        /// + b and a + string + c, and no entry for "a" itself. An entry with an empty child list
        /// counts as a leaf.
        /// </summary>
        private void DisableDrive(PackageCollection nodeInitialized, string nextData, ActivityDesigner childId)
        {
            if ((childId.SplitBookmark != null) && (childId.SplitBookmark.Count > 0))
            {
                for (int n = 0; n < childId.SplitBookmark.Count; n++)
                {
                    DisableDrive(nodeInitialized, nextData + SelectionResolver.NavigateProcess(24617) + childId.SplitBookmark[n].EditAspect, childId.SplitBookmark[n]);
                }
            }
            else
            {
                ActivityDesigner part = new ActivityDesigner(nextData, childId.DeleteAddin, childId.BuildPage);
                nodeInitialized.Add(part);
            }
        }

        private XmlDocument nodeInitialized;
        private PackageCollection nextData;
        private List<XmlNode> childId;
        private string sessionLength;
    }
}
