using MivaFen.Core.Xml;

namespace MivaFen.Uwp
{
    internal class BookmarkLayout
    {
        private XmlDocument document;
        private PaneFactory fields;
        private System.Collections.Generic.List<XmlNode> annotations;
        private string fileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="BookmarkLayout"/> class.
        /// </summary>
        /// <param name="document">The XML document with template to parse.</param>
        internal BookmarkLayout(XmlDocument document)
        {
            // Only the document is kept here; the three properties stay null until InsertAssembly
            // runs.
            this.document = document;
        }

        /// <summary>
        /// Null until InsertAssembly runs, and stays null when the document has no "fields"
        /// element.
        /// </summary>
        internal PaneFactory AllocateSymbol
        {
            get { return fields; }
        }

        /// <summary>
        /// The child nodes of "annots" as they are, not parsed. Null when that element is absent.
        /// </summary>
        internal System.Collections.Generic.List<XmlNode> ExtractAssembly
        {
            get { return annotations; }
        }

        /// <summary>
        /// The trimmed "href" attribute of the "f" element. Null when either is absent.
        /// </summary>
        internal string AllocateTreeNode
        {
            get { return fileName; }
        }

        /// <summary>
        /// Parse template xml and fill contents container.
        /// </summary>
        internal void InsertAssembly()
        {
            // get root node
            XmlNode root = document.Root;

            // get file node
            XmlNode node = root.SelectSingleNode(new[] { "f" });

            // A missing "f" element or "href" attribute leaves the file name null rather than
            // empty.
            if (node != null)
            {
                if (node.Attributes[new XmlName("href")] != null)
                {
                    fileName = node.Attributes[new XmlName("href")].Trim();
                }
            }

            // get field nodes
            var fieldsNode = root.SelectSingleNode(new[] { "fields" });

            if (fieldsNode != null)
            {
                // Parsed as a tree first, then replaced by a flat list of leaf fields with dotted
                // names.
                fields = ParseFields(fieldsNode.ChildNodes);
            }

            // get annotation nodes
            XmlNode annotationsNode = root.SelectSingleNode(new[] { "annots" });

            if (annotationsNode != null)
            {
                annotations = annotationsNode.ChildNodes;
            }
        }

        /// <summary>
        /// Fill the form fields container.
        /// </summary>
        /// <param name="nodes">The nodes of the eForm xml document as List of XML nodes.</param>
        private PaneFactory ParseFields(System.Collections.Generic.List<XmlNode> nodes)
        {
            PaneFactory pane = ReadFields(nodes);

            // The tree from ReadFields is discarded; callers only ever see the flattened
            // container.
            pane = FlattenFields(pane);
            
            return pane;
        }
        
        private PaneFactory ReadFields(System.Collections.Generic.List<XmlNode> nodes)
        {
            var fieldsContainer = new PaneFactory(null);

            for (int i = 0; i < nodes.Count; i++)
            {
                var name = "";
                var rawValue = "";

                // get field node form xml node list
                XmlNode node = nodes[i];

                // Nodes with no "name" attribute, or a blank one after trimming, are skipped with
                // all their children.
                if (node.Attributes[new XmlName("name")] != null)
                {
                    name = node.Attributes[new XmlName("name")].Trim();
                }

                if (name.Length > 0)
                {
                    var target = new ActivityDictionary(name, rawValue, null);

                    // add field to field container
                    fieldsContainer.Add(target);

                    // get field child nodes
                    var childNodes = node.SelectNodes(new[] { "field" });

                    // Only "field" children count as nesting. A node that has them has its "value"
                    // elements ignored.
                    if (childNodes.Count > 0)
                    {
                        // recursively fill field tree
                        target.InsertAssembly = ReadFields(childNodes);
                    }
                    else
                    {
                        // get field value nodes
                        var valueNodes = node.SelectNodes(new[] { "value" });

                        // With no "value" elements the field keeps the empty raw value it was
                        // created with.
                        if (valueNodes.Count > 0)
                        {
                            // field has multiple values (select field with multiple selections)
                            if (valueNodes.Count > 1)
                            {
                                // allocate array for values
                                var values = new string[valueNodes.Count];

                                // get values
                                for (int j = 0; j < valueNodes.Count; j++)
                                {
                                    values[j] = valueNodes[j].Content;
                                }

                                // set value to field
                                target.AllocateTreeNode = values;
                            }
                            else
                            {
                                // field has only one value
                                target.ExtractAssembly = valueNodes[0].Content;
                            }
                        }
                    }
                }
            }

            return fieldsContainer;
        }

        /// <summary>
        /// Reset flatten form fields name, because flatten form field can have only one name, despite of acroform field name.
        /// </summary>
        /// <param name="fields">Flatten form field container.</param>
        private PaneFactory FlattenFields(PaneFactory fields)
        {
            var fieldsContainer = new PaneFactory(null);

            // Top-level names start the dotted path, so a field "a" with child "b" becomes "a.b".
            for (int i = 0; i < fields.Count; i++)
            {
                // create and fill form fields contaner
                FlattenField(fieldsContainer, fields[i].AllocateSymbol, fields[i]);
            }

            return fieldsContainer;
        }

        private void FlattenField(PaneFactory container, string name, ActivityDictionary field)
        {
            if (field.InsertAssembly != null)
            {
                // A non-null but empty child container falls through, so that field is added as a
                // leaf with its own values.
                if (field.InsertAssembly.Count > 0)
                {
                    for (int i = 0; i < field.InsertAssembly.Count; i++)
                    {
                        // fill form fields container recursivly, but with child field name
                        FlattenField(container, name + "." + field.InsertAssembly[i].AllocateSymbol, field.InsertAssembly[i]);
                    }

                    return;
                }
            }

			// create new flatten form field
			var form = new ActivityDictionary(name, field.ExtractAssembly, field.AllocateTreeNode);

			// and add it to flatten form fields container
			container.Add(form);
        }
    }
}
