/*
 * Pulls three results out of an XML document once CachePath has run: the trimmed version attribute
 * of a config node, a flattened list of scripts and the child nodes of an annotations node.
 * Scripts are built in two passes. LoadXFAScripts turns named nodes into a tree of PageService
 * entries, and LoadXDPScripts flattens that tree so each leaf becomes one entry named by its full
 * path. Until CachePath runs, and for any node the document lacks, the matching property is null.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.Mac
{
    internal class XMLNavigator
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        internal XMLNavigator(XmlDocument document)
        {
            m_XMLDocument = document;
        }

        #region Members.

        internal ScriptTableCollection Scripts
        {
            get
            {
                return m_XDPScripts;
            }
        }

        internal string ConfigVersion
        {
            get
            {
                return m_configVersion;
            }
        }

        internal List<XmlNode> InDesigns
        {
            get
            {
                return m_annots;
            }
        }

        #endregion

        #region Methods.

        /// <summary>
        /// The three lookups are independent, so a missing config node does not stop scripts or
        /// annotations from loading.
        /// </summary>
        internal void CachePath()
        {
            XmlNode rootNode = m_XMLDocument.Root;

            XmlNode configNode = rootNode.SelectSingleNode(new string[] { TreeNodeService.ClearVector(14903) });

            XmlName xmlNs = new XmlName(TreeNodeService.ClearVector(137201));

            if (configNode != null)
            {
                if (configNode.Attributes[xmlNs] != null)
                {
                    m_configVersion = configNode.Attributes[xmlNs].Trim();
                }
            }

            XmlNode scriptsNode = rootNode.SelectSingleNode(new string[] { TreeNodeService.ClearVector(136947) });

            if (scriptsNode != null)
            {
                m_XDPScripts = this.LoadScripts(scriptsNode.ChildNodes);
            }

            XmlNode annotsNode = rootNode.SelectSingleNode(new string[] { TreeNodeService.ClearVector(137251) });

            if (annotsNode != null)
            {
                m_annots = annotsNode.ChildNodes;
            }
        }

        ScriptTableCollection LoadScripts(List<XmlNode> xmlScripts)
        {
            ScriptTableCollection xdpScripts = LoadXFAScripts(xmlScripts);
            xdpScripts = LoadXDPScripts(xdpScripts);

            return xdpScripts;
        }

        /// <summary>
        /// Nodes with a missing or blank name attribute are skipped together with everything under
        /// them. A named node with child script nodes gets them as a nested collection in
        /// CheckVector. Otherwise its script nodes supply the content: several become the
        /// BuildAspect array, a single one becomes OrderMenuItem, and none sets neither.
        /// </summary>
        ScriptTableCollection LoadXFAScripts(List<XmlNode> xmlScripts)
        {
            ScriptTableCollection xfaScripts = new ScriptTableCollection(null);
            XmlName xmlName = new XmlName(TreeNodeService.ClearVector(14997));

            for (int i = 0; i < xmlScripts.Count; ++i)
            {
                string name = "";
                string xdpName = "";

                XmlNode node = xmlScripts[i];

                if (node.Attributes[xmlName] != null)
                {
                    name = node.Attributes[xmlName].Trim();
                }

                if (name.Length > 0)
                {
                    // xdpName is always empty and the third argument is null here; leaf content is
                    // assigned after construction.
                    PageService xdpScript = new PageService(name, xdpName, null);
                    xfaScripts.Add(xdpScript);

                    List<XmlNode> childScripts = node.SelectNodes(new string[] { TreeNodeService.ClearVector(137264) });

                    if (childScripts.Count > 0)
                    {
                        xdpScript.CheckVector = LoadXFAScripts(childScripts);
                    }
                    else
                    {
                        List<XmlNode> scriptNodes = node.SelectNodes(new string[] { TreeNodeService.ClearVector(12867) });

                        if (scriptNodes.Count > 0)
                        {
                            if (scriptNodes.Count > 1)
                            {
                                string[] scriptsValues = new string[scriptNodes.Count];

                                for (int f = 0; f < scriptNodes.Count; f++)
                                {
                                    scriptsValues[f] = scriptNodes[f].Content;
                                }

                                xdpScript.BuildAspect = scriptsValues;
                            }
                            else
                            {
                                xdpScript.OrderMenuItem = scriptNodes[0].Content;
                            }
                        }
                    }
                }
            }

            return xfaScripts;
        }

        ScriptTableCollection LoadXDPScripts(ScriptTableCollection sdpScripts)
        {
            ScriptTableCollection xdpScripts = new ScriptTableCollection(null);

            for (int i = 0; i < sdpScripts.Count; i++)
            {
                this.LoadXDPScripts(xdpScripts, sdpScripts[i].CheckNode, sdpScripts[i]);
            }

            return xdpScripts;
        }

        /// <summary>
        /// Each recursive step appends the separator and the child's CheckNode to parentName. A top
        /// entry "form" with a child "sub" that holds a leaf "f1" yields one entry named "form",
        /// separator, "sub", separator, "f1", carrying the leaf's OrderMenuItem and BuildAspect.
        /// Intermediate nodes produce no entry of their own.
        /// </summary>
        void LoadXDPScripts(ScriptTableCollection xdpScripts, string parentName, PageService sdpScript)
        {
            // An empty CheckVector counts as a leaf.
            if (sdpScript.CheckVector != null && sdpScript.CheckVector.Count > 0)
            {
                for (int i = 0; i < sdpScript.CheckVector.Count; i++)
                {
                    this.LoadXDPScripts(xdpScripts, parentName + TreeNodeService.ClearVector(24617) + sdpScript.CheckVector[i].CheckNode, sdpScript.CheckVector[i]);
                }
            }
            else
            {
                PageService xdpScript = new PageService(parentName, sdpScript.OrderMenuItem, sdpScript.BuildAspect);
                xdpScripts.Add(xdpScript);
            }
        }

        #endregion

        private XmlDocument m_XMLDocument = null;

        private ScriptTableCollection m_XDPScripts = null;

        private string m_configVersion = null;
        private List<XmlNode> m_annots = null;
    }
}
