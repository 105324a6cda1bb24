/*
 * Extracts settings from an XML document: a trimmed attribute value, a flattened list of path
 * entries and a raw list of extra nodes. TestActivator must run before the properties are read,
 * and any section missing from the root leaves its property null. Entries are built in two passes.
 * SelectPage turns the nested nodes into a tree of entries, and QuoteMenu with Find flattens that
 * tree so each leaf becomes one entry whose path joins its ancestors' names.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Xml;

namespace MivaFen.Mono
{
    internal class TextFileDesigner
    {
        private XmlDocument document;

        private TextFileSerializer entries;

        private List<XmlNode> extraNodes;

        private string attributeValue;

        internal TextFileDesigner(XmlDocument document)
        {
            this.document = document;
        }

        internal TextFileSerializer UnregisterIcon
        {
            get
            {
                return this.entries;
            }
        }

        internal List<XmlNode> GenerateMenuItem
        {
            get
            {
                return this.extraNodes;
            }
        }

        internal string FindDevice
        {
            get
            {
                return this.attributeValue;
            }
        }

        internal void TestActivator()
        {
            XmlNode root = this.document.Root;
            XmlNode xmlNode = root.SelectSingleNode(new string[]
			{
				OutlineManager.ExitXmlFile(14445)
			});
            XmlName name = new XmlName(OutlineManager.ExitXmlFile(136981));
            // A missing node or attribute leaves attributeValue null.
            if (xmlNode != null) {
                if (xmlNode.Attributes[name] != null) {
                    this.attributeValue =
                        xmlNode.Attributes[name].Trim();
                }
            }
            XmlNode xmlNode2 = root.SelectSingleNode(new string[]
			{
				OutlineManager.ExitXmlFile(136727)
			});
            if (xmlNode2 != null) {
                this.entries = this.ToggleContext(xmlNode2.ChildNodes);
            }
            XmlNode xmlNode3 = root.SelectSingleNode(new string[]
			{
				OutlineManager.ExitXmlFile(137031)
			});
            if (xmlNode3 != null) {
                this.extraNodes = xmlNode3.ChildNodes;
            }
        }

        private TextFileSerializer ToggleContext(List<XmlNode> nodes)
        {
            TextFileSerializer textFileSerializer = this.SelectPage(nodes);
            return
                this.QuoteMenu(textFileSerializer);
        }

        /// <summary>
        /// Builds one level per call and recurses into nested child nodes, so the entry tree
        /// mirrors the XML nesting.
        /// </summary>
        private TextFileSerializer SelectPage(List<XmlNode> nodes)
        {
            TextFileSerializer textFileSerializer = new TextFileSerializer(null);
            XmlName name = new XmlName(OutlineManager.ExitXmlFile(14539));
            for (int i = 0; i < nodes.Count; i++) {
                string text = "";
                string transform = "";
                XmlNode xmlNode = nodes[i];
                if (xmlNode.Attributes[name] != null) {
                    text = xmlNode.Attributes[name].Trim();
                }
                // Nodes without the attribute, or with only whitespace in it, are skipped along
                // with everything beneath them.
                if (text.Length > 0) {
                    DriveInfo driveInfo = new DriveInfo(text, transform, null);
                    textFileSerializer.Add(driveInfo);
                    List<XmlNode> list = xmlNode.SelectNodes(new string[]
						{
							OutlineManager.ExitXmlFile(137044)
						});
                    // Child entries take precedence: a node with nested entries gets no content of
                    // its own.
                    if (list.Count > 0) {
                        driveInfo.TestActivator = this.SelectPage(list);
                    } else {
                        List<XmlNode> list2 = xmlNode.SelectNodes(new string[]
						{
							OutlineManager.ExitXmlFile(12867)
						});
                        if (list2.Count > 0) {
                            // Several content nodes become a string array and a single one becomes
                            // a plain string, so only one of the two values is set per entry.
                            if (list2.Count > 1) {
                                string[] transform2 = new string[list2.Count];
                                for (int j = 0; j < list2.Count; j++) {
                                    transform2[j] = list2[j].Content;
                                }
                                driveInfo.FindDevice = transform2;
                            } else {
                                driveInfo.GenerateMenuItem = list2[0].Content;
                            }
                        }
                    }
                }
            }
            return 
                textFileSerializer;
        }

        /// <summary>
        /// Only leaves survive: branch entries lend their names to paths but produce no entry
        /// themselves.
        /// </summary>
        private TextFileSerializer QuoteMenu(TextFileSerializer source)
        {
            TextFileSerializer textFileSerializer = new TextFileSerializer(null);
            for (int i = 0; i < source.Count; i++) {
                this.Find(textFileSerializer, source[i].UnregisterIcon, source[i]);
            }
            return 
                textFileSerializer;
        }

        /// <summary>
        /// Walks depth-first in document order. An entry a with leaf children b and c adds a+sep+b
        /// and a+sep+c, where sep is the string joined between names.
        /// </summary>
        private void Find(TextFileSerializer target, string path, DriveInfo entry)
        {
            int index;
            if (entry.TestActivator != null && entry.TestActivator.Count > 0) {
                for (index = 0; index < entry.TestActivator.Count; index++) {
                    this.Find(target, path + OutlineManager.ExitXmlFile(24159) + entry.TestActivator[index].UnregisterIcon,
                              entry.TestActivator[index]);
                }
            } else {
                // A leaf keeps its own content values but takes the full accumulated path as its
                // name.
                DriveInfo driveInfo = new DriveInfo(path, entry.GenerateMenuItem, entry.FindDevice);
                target.Add(driveInfo);
            }
        }
    }
}
