/*
 * Reads an XFDF data stream into a flat list of form fields. XfdfDocument loads the stream as XML
 * and hands it to XfdfReader, which takes the href of the f element and walks the fields element.
 * The walk builds a tree of named fields first, then flattens it so each leaf becomes one entry
 * whose name joins its ancestors' names with dots. Fields and Href stay null when the matching
 * element or attribute is absent.
 */
using MivaFen.Core.Xml;
using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
    /// <summary>
    /// One field read from the data file: a name, then either a single value, a set of values, or
    /// child fields under Children.
    /// </summary>
    internal class XfdfField
    {
        private string name;
        /// <summary>
        /// A single value; "" when the field had no value node or had several.
        /// </summary>
        private string values;
        /// <summary>
        /// Set only when there were two or more value nodes; null otherwise.
        /// </summary>
        private string[] valuesArray;
        /// <summary>
        /// Set when the field node had child field nodes; it can be empty when none of them had a
        /// name.
        /// </summary>
        private XfdfFieldCollection child;

        internal XfdfField(string name, string values, string[] valuesArray)
        {
            this.name = name;
            this.values = values;
            this.valuesArray = valuesArray;
        }

        internal string Name
        {
            get
            {

                return name;
            }

            set
            {

                name = value;
            }
        }

        internal string Value
        {
            get
            {

                return values;
            }

            set
            {

                values = value;
            }
        }

        internal string[] Values
        {
            get
            {

                return valuesArray;
            }

            set
            {

                valuesArray = value;
            }
        }

        internal XfdfFieldCollection Children
        {
            get
            {

                return child;
            }

            set
            {

                child = value;
            }
        }

    }

    internal sealed class XfdfFieldCollection : List<XfdfField>
    {
        internal XfdfFieldCollection(XfdfDocument e)
        {
        }
    }

    internal class XfdfDocument
    {
        private string name;
        private string href;
        private XfdfFieldCollection fieldList;

        private bool isValid = true;
        internal XfdfDocument()
        {
            this.name = "";
        }

        /// <summary>
        /// Reads the stream at once; unlike Load, this does not dispose it.
        /// </summary>
        internal XfdfDocument(Stream stream)
        {
            this.name = "";
            Read(stream);
        }

        internal string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        internal string Href
        {
            get
            {
                return href;
            }
        }

        internal XfdfFieldCollection Fields
        {
            get
            {
                return fieldList;
            }
        }

        internal static XfdfDocument Load(Stream stream)
        {
            return Load("", stream);
        }

        /// <summary>
        /// The stream is disposed in finally whenever coll is not null, on success or failure;
        /// Load(stream) passes "", so that overload always disposes.
        /// </summary>
        internal static XfdfDocument Load(string coll, Stream stream)
        {
            XfdfDocument e = new XfdfDocument();
            try
            {
                e.Read(stream);
            }
            catch
            {
                throw;
            }
            finally
            {
                if (coll != null)
                {
                    stream.Dispose();
                }
            }
            return e;
        }

        public void ClearConnection()
        {
            ViewAddin(true);
        }

        protected void ViewAddin(bool clearErrors)
        {
            if (!this.isValid)
            {
                if (this.name != "")
                {
                    this.isValid = true;
                }
            }
        }

        protected void Read(Stream stream)
        {
            // The stream is parsed into an XML tree; the reader then supplies Fields and Href,
            // either of which may be null.
            XmlDocument sd = new Core.Xml.XmlDocument();
            sd.Load(stream);
            XfdfReader xmlReader = new XfdfReader(sd);
            xmlReader.Read();
            this.fieldList = xmlReader.Fields;
            this.href = xmlReader.Href;
        }
    }

    internal class XfdfReader
    {
        private XmlDocument document;
        private XfdfFieldCollection fieldList;
        private string href;

        internal XfdfReader(Core.Xml.XmlDocument xmlFile)
        {
            this.document = xmlFile;
        }

        internal XfdfFieldCollection Fields
        {
            get
            {

                return fieldList;
            }
        }

        internal string Href
        {
            get
            {

                return href;
            }
        }

        internal void Read()
        {
            Core.Xml.XmlNode rootNode = document.Root;
            Core.Xml.XmlNode node;
            Core.Xml.XmlName attr;
            // Only the first f element under the root counts, and its href is trimmed; without it
            // Href stays null.
            node = rootNode.SelectSingleNode("f");
            attr = new XmlName("href");
            if (node != null)
            {
                if (node.Attributes[attr] != null)
                {
                    this.href = node.Attributes[attr].Trim();
                }
            }
            Core.Xml.XmlNode fieldsNode = rootNode.SelectSingleNode("fields");
            if (fieldsNode != null)
            {
                // fieldList stays null when the root has no fields element.
                fieldList = ReadFields(fieldsNode.ChildNodes);
            }
        }

        private XfdfFieldCollection ReadFields(List<Core.Xml.XmlNode> fieldsData)
        {
            // Two passes: build the named tree, then flatten it into dotted leaf names.
            XfdfFieldCollection fields = ReadFieldTree(fieldsData);
            fields = FlattenFields(fields);
            return fields;
        }

        /// <summary>
        /// Nodes with no name, or a blank one, are skipped together with everything below them. A
        /// field that has child field nodes takes no value. With one value node the value goes to
        /// Value; with more than one the values go to Values.
        /// </summary>
        private XfdfFieldCollection ReadFieldTree(List<Core.Xml.XmlNode> fieldsNodes)
        {
            XfdfFieldCollection fields = new XfdfFieldCollection(null);
            Core.Xml.XmlName nameAttr = new XmlName("name");

            for (int i = 0; i < fieldsNodes.Count; i++)
            {
                string name = "";
                string value = "";
                Core.Xml.XmlNode node = fieldsNodes[i];
                // A missing name attribute leaves name as "", so the node and everything below it
                // are skipped.
                if (node.Attributes[nameAttr] != null)
                {
                    name = node.Attributes[nameAttr].Trim();
                }
                if (name.Length > 0)
                {
                    XfdfField field = new XfdfField(name, value, null);
                    fields.Add(field);
                    // Child field nodes take precedence: when any are present, value nodes on the
                    // same node are not read.
                    List<Core.Xml.XmlNode> childFieldsNodes = node.SelectNodes("field");
                    if (childFieldsNodes.Count > 0)
                    {
                        field.Children = ReadFieldTree(childFieldsNodes);
                    }
                    else
                    {
                        List<Core.Xml.XmlNode> valueNodes = node.SelectNodes("value");
                        if (valueNodes.Count > 0)
                        {
                            if (valueNodes.Count > 1)
                            {
                                string[] values = new string[valueNodes.Count];
                                for (int j = 0; j < valueNodes.Count; j++)
                                {
                                    // Example: three value nodes fill Values with their text in
                                    // document order, and Value stays "".
                                    values[j] = valueNodes[j].Content;
                                }
                                field.Values = values;
                            }
                            else
                            {
                                field.Value = valueNodes[0].Content;
                            }
                        }
                    }
                }
            }
            return fields;
        }

        private XfdfFieldCollection FlattenFields(XfdfFieldCollection fields)
        {
            XfdfFieldCollection names = new XfdfFieldCollection(null);
            for (int i = 0; i < fields.Count; i++)
            {
                // Each top-level field starts the dotted name with its own name.
                AddLeafFields(names, fields[i].Name, fields[i]);
            }
            return names;
        }

        private void AddLeafFields(XfdfFieldCollection names, string parentName, XfdfField field)
        {
            // A field with one or more children adds nothing itself; recursion extends the name,
            // so a with children b and c yields a.b and a.c, and a grandchild d under b yields
            // a.b.d.
            if (field.Children != null)
            {
                if (field.Children.Count > 0)
                {
                    for (int i = 0; i < field.Children.Count; i++)
                    {
                        AddLeafFields(names, parentName + "." + field.Children[i].Name, field.Children[i]);
                    }
                    return;
                }
            }
            // A leaf, or a field whose Children is null or empty, becomes a new entry with the
            // full dotted name and its Value and Values; an empty Children collection thus gives a
            // leaf whose Value is "".
            XfdfField name = new XfdfField(parentName, field.Value, field.Values);
            names.Add(name);
        }

    }
}
