/*
 * Turns a loaded XML document into the pieces LineConverter keeps: a default style name, a flat
 * list of styles and the content nodes. AllocateContext must be called before the three getters
 * return anything. It finds named children of the root, then LoadView builds a style tree with
 * FormatResource and flattens it into leaf entries with JoinNode and ChangeActivity.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Wpf
{
    internal class TemplateStack
    {
        private XmlDocument _PAGE_ID;
        private EditorDictionary _SLIDES_COLLECTION;
        private List<XmlNode> _CONTENT_TREE;
        private string _MARKUP_COLLECTION;

        /// <summary>
        /// Only stores the document; nothing is parsed until AllocateContext runs.
        /// </summary>
        internal TemplateStack(XmlDocument optionsFile)
        {
            _PAGE_ID = optionsFile;
        }

        internal EditorDictionary DeleteConnection
        {
            get
            {
                return _SLIDES_COLLECTION;
            }
        }

        internal List<XmlNode> OrderAssistant
        {
            get
            {
                return _CONTENT_TREE;
            }
        }

        internal string PrintResource
        {
            get
            {
                return _MARKUP_COLLECTION;
            }
        }

        internal void AllocateContext()
        {
            XmlNode root = _PAGE_ID.Root;
            XmlNode setDefaultNode = root.SelectSingleNode(new string[] { StubEventArgs.RebuildConfig(14587) });
            XmlName defaultStyleAttributeName = new XmlName(StubEventArgs.RebuildConfig(137159));

            // When the node or attribute is absent, the default name stays null.
            if (setDefaultNode != null)
            {
                if (setDefaultNode.Attributes[defaultStyleAttributeName] != null)
                {
                    _MARKUP_COLLECTION = setDefaultNode.Attributes[defaultStyleAttributeName].Trim();
                }
            }


            // styles
            XmlNode resourcesNode = root.SelectSingleNode(new string[] { StubEventArgs.RebuildConfig(136905) });
            // A missing node leaves the style list null, not empty.
            if (resourcesNode != null)
            {
                _SLIDES_COLLECTION = LoadView(resourcesNode.ChildNodes);
            }

            //content

            XmlNode contentNode = root.SelectSingleNode(new string[] { StubEventArgs.RebuildConfig(137209) });
            if (contentNode != null)
            {
                // The content children are kept as nodes without further parsing.
                _CONTENT_TREE = contentNode.ChildNodes;
            }
        }

        /// <summary>
        /// Goes throuh styles enumeration and pareses each style 
        /// </summary>
        /// <param name="optionsFile"></param>
        /// <returns></returns>
        private EditorDictionary LoadView(List<XmlNode> optionsFile)
        {
            EditorDictionary styleList = FormatResource(optionsFile);
            // The tree built first is replaced by its flattened form, so callers never see the
            // nested version.
            styleList = JoinNode(styleList);
            return styleList;
        }

        private EditorDictionary FormatResource(List<XmlNode> optionsFile)
        {
            EditorDictionary styles = new EditorDictionary(null);
            XmlName attributeName = new XmlName(StubEventArgs.RebuildConfig(26292));
            for (int i = 0; i < optionsFile.Count; i++)
            {
                string styleId = "";
                string defaultChildId = "";
                XmlNode xmlStyle = optionsFile[i];


                if (xmlStyle.Attributes[attributeName] != null)
                {
                    styleId = xmlStyle.Attributes[attributeName].Trim();
                }



                // Nodes without the attribute, or with only whitespace in it, are skipped together
                // with their children.
                if (styleId.Length > 0)
                {
                    // defaultChildId is always empty at this point, so every style is created with
                    // an empty second argument.
                    RegistrySettings style = new RegistrySettings(styleId, defaultChildId, null);
                    styles.Add(style);

                    List<XmlNode> childStyles = xmlStyle.SelectNodes(new string[] { StubEventArgs.RebuildConfig(137222) });
                    // A style with child styles keeps them as a nested list and ignores its
                    // selector nodes.
                    if (childStyles.Count > 0)
                    {
                        style.AllocateContext = FormatResource(childStyles);
                    }
                    else
                    {
                        List<XmlNode> selectors = xmlStyle.SelectNodes(new string[] { StubEventArgs.RebuildConfig(13416) });
                        if (selectors.Count > 0)
                        {
                            // Several selector nodes become an array in PrintResource, while a
                            // single one becomes the string in OrderAssistant, leaving the other
                            // unset.
                            if (selectors.Count > 1)
                            {
                                string[] selectorsString = new string[selectors.Count];
                                for (int j = 0; j < selectors.Count; j++)
                                {
                                    selectorsString[j] = selectors[j].Content;
                                }

                                style.PrintResource = selectorsString;
                            }
                            else
                            {
                                style.OrderAssistant = selectors[0].Content;
                            }
                        }
                    }
                }
            }
            return styles;
        }

        /// <summary>
        /// Makes linear list from the parsed style tree.
        /// </summary>
        /// <param name="optionsFile"></param>
        /// <returns></returns>
        private EditorDictionary JoinNode(EditorDictionary optionsFile)
        {
            EditorDictionary stylesList = new EditorDictionary(null);
            for (int i = 0; i < optionsFile.Count; i++)
            {
                // The DeleteConnection of each top-level style starts the path handed down the
                // recursion.
                ChangeActivity(stylesList, optionsFile[i].DeleteConnection, optionsFile[i]);
            }
            return stylesList;
        }

        /// <summary>
        /// Takes ready-parsed style and inject to style list during recursion.
        /// </summary>
        /// <param name="optionsFile"></param>
        /// <param name="optionsHandle"></param>
        /// <param name="handlerToken"></param>
        private void ChangeActivity(EditorDictionary optionsFile, string optionsHandle, RegistrySettings handlerToken)
        {
            // A style with a non-empty child list emits only its descendants; a style with no
            // list, or an empty one, is emitted itself.
            if (handlerToken.AllocateContext != null)
            {
                if (handlerToken.AllocateContext.Count > 0)
                {

                    for (int i = 0; i < handlerToken.AllocateContext.Count; i++)
                    {
                        // The child's path is the parent's path, a string from StubEventArgs and
                        // the child's DeleteConnection. So a path P with children X and Y becomes
                        // P+sep+X and P+sep+Y, with each deeper level adding one more part.
                        ChangeActivity(optionsFile, optionsHandle + StubEventArgs.RebuildConfig(23648) + handlerToken.AllocateContext[i].DeleteConnection, handlerToken.AllocateContext[i]);
                    }
                    return;
                }
            }
            // Each leaf entry is built from the accumulated path and the leaf's own OrderAssistant
            // and PrintResource.
            RegistrySettings currentStyle = new RegistrySettings(optionsHandle, handlerToken.OrderAssistant, handlerToken.PrintResource);
            optionsFile.Add(currentStyle);
        }

    }
}
