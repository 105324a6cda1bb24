/*
 * Reads three optional parts under an XML document's root: the trimmed href attribute of an "f"
 * element, a "fields" element turned into a flat list of named values, and the raw child nodes of
 * an "annots" element. PrintDeployment does all the reading, and the three getters return null for
 * any part not yet read or absent. Fields take two passes: AddProcess builds a tree of named
 * fields, and RemoveImage flattens it into dotted full names.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class ResourceInvoker
    {
        private Core.Xml.XmlDocument document;
        private ToolbarSettings fields;
        private System.Collections.Generic.List<Core.Xml.XmlNode> annotations;
        private string href;

        internal ResourceInvoker(Core.Xml.XmlDocument document)
        {
            this.document = document;
        }

        internal ToolbarSettings CloseSolution
        {
            get
            {
                return this.fields;
            }
        }

        internal System.Collections.Generic.List<Core.Xml.XmlNode> CloneCommand
        {
            get
            {
                return this.annotations;
            }
        }

        internal string JoinDomain
        {
            get { return this.href; }
        }

        /// <summary>
        /// Each part is looked up on its own. A missing element leaves its member untouched, so a
        /// second call keeps earlier values for parts the document lacks.
        /// </summary>
        internal void PrintDeployment()
        {
            Core.Xml.XmlNode root = this.document.Root;
            Core.Xml.XmlNode fileNode = root.SelectSingleNode(new string[] { "f" });
            Core.Xml.XmlName hrefName = new Core.Xml.XmlName("href");

            if (fileNode != null)
            {
                if (fileNode.Attributes[hrefName] != null)
                {
                    this.href = fileNode.Attributes[hrefName].Trim();
                }
            }

            Core.Xml.XmlNode fieldsNode = root.SelectSingleNode(new string[] { "fields" });

            if (fieldsNode != null)
            {
                // Passes every child node, not only "field" ones; AddProcess drops any node
                // without a usable name.
                this.fields = this.ExtractDrive(fieldsNode.ChildNodes);
            }

            Core.Xml.XmlNode annotsNode = root.SelectSingleNode(new string[] { "annots" });

            if (annotsNode != null)
            {
                this.annotations = annotsNode.ChildNodes;
            }
        }

        private ToolbarSettings ExtractDrive(System.Collections.Generic.List<Core.Xml.XmlNode> nodes)
        {
            ToolbarSettings result = this.AddProcess(nodes);
            result = this.RemoveImage(result);
            return result;
        }

        /// <summary>
        /// Builds one ImageEventArgs per node whose name attribute is non-blank after trimming;
        /// other nodes are skipped with their subtrees. A node with "field" children gets a
        /// recursively built child list, and its "value" children are not read. Otherwise several
        /// "value" nodes become a string array and exactly one becomes the single value.
        /// </summary>
        private ToolbarSettings AddProcess(System.Collections.Generic.List<Core.Xml.XmlNode> nodes)
        {
            ToolbarSettings result = new ToolbarSettings(null);

            Core.Xml.XmlName nameAttribute = new Core.Xml.XmlName("name");

            for (int i = 0; i < nodes.Count; i++)
            {
                string name = string.Empty;
                string value = string.Empty;

                Core.Xml.XmlNode node = nodes[i];

                if (node.Attributes[nameAttribute] != null)
                {
                    name = node.Attributes[nameAttribute].Trim();
                }

                if (name.Length > 0)
                {
                    // The constructor gets string.Empty and null here; values are assigned
                    // afterwards only when present.
                    ImageEventArgs field = new ImageEventArgs(name, value, null);
                    result.Add(field);
                    System.Collections.Generic.List<Core.Xml.XmlNode> children = node.SelectNodes(new string[] { "field" });

                    if (children.Count > 0)
                    {
                        field.PrintDeployment = this.AddProcess(children);
                    }
                    else
                    {
                        System.Collections.Generic.List<Core.Xml.XmlNode> values = node.SelectNodes(new string[] { "value" });

                        if (values.Count > 0)
                        {
                            if (values.Count > 1)
                            {
                                string[] items = new string[values.Count];

                                for (int k = 0; k < values.Count; k++)
                                {
                                    items[k] = values[k].Content;
                                }

                                field.JoinDomain = items;
                            }
                            else
                            {
                                field.CloneCommand = values[0].Content;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Leaves come out in depth-first document order, each top-level field starting its dotted
        /// name.
        /// </summary>
        private ToolbarSettings RemoveImage(ToolbarSettings fields)
        {
            ToolbarSettings result = new ToolbarSettings(null);

            for (int i = 0; i < fields.Count; i++)
            {
                this.QuoteBookmark(result, fields[i].CloseSolution, fields[i]);
            }

            return result;
        }

        /// <summary>
        /// Recurses into non-empty child lists, appending "." and the child's name; anything else
        /// becomes a leaf with its value and value array. E.g. "a" holding "b" holding "c" with
        /// value "1" yields one leaf "a.b.c" with "1", and neither "a" nor "a.b" is added.
        /// </summary>
        private void QuoteBookmark(ToolbarSettings result, string fullName, ImageEventArgs field)
        {
            if (field.PrintDeployment != null)
            {
                if (field.PrintDeployment.Count > 0)
                {
                    for (int i = 0; i < field.PrintDeployment.Count; i++)
                    {
                        this.QuoteBookmark(result, fullName + "." + field.PrintDeployment[i].CloseSolution, field.PrintDeployment[i]);
                    }

                    return;
                }
            }

            ImageEventArgs leaf = new ImageEventArgs(fullName, field.CloneCommand, field.JoinDomain);
            result.Add(leaf);
        }
    }
}
