using MivaFen.Core.Xml;
using System;
using System.IO;
using System.Collections.Generic;

namespace MivaFen.NetCore
{
    /// <summary>
    /// One field read from the data file: a name, then either a single value, a set of values, or
    /// child fields under ShowFile.
    /// </summary>
    internal class StubAttribute
    {
        private string name;
        private string values;
        private string[] valuesArray;
        private AspectSite child;

        internal StubAttribute(string name, string values, string[] valuesArray)
        {
            this.name = name;
            this.values = values;
            this.valuesArray = valuesArray;
        }

        internal string AttachToolbar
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

        internal string CloseNode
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

        internal string[] InsertPath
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

        internal AspectSite ShowFile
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

    /// <summary>
    /// A list of fields; the constructor ignores its argument.
    /// </summary>
    internal sealed class AspectSite : List<StubAttribute>
    {
        internal AspectSite(ServerEventArgs e)
        {
        }
    }

    internal class ServerEventArgs
    {
        private string name;
        private string href;
        private AspectSite fieldList;

        private bool isValid = true;
        internal ServerEventArgs()
        {
            this.name = "";
        }

        internal ServerEventArgs(Stream stream)
        {
            this.name = "";
            InsertRegistry(stream);
        }

        internal string AttachToolbar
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

        internal string CloseNode
        {
            get
            {
                return href;
            }
        }

        internal AspectSite InsertPath
        {
            get
            {
                return fieldList;
            }
        }

        internal static ServerEventArgs ShowFile(Stream stream)
        {
            return ShowFile("", stream);
        }

        /// <summary>
        /// The stream is closed after loading, whether or not loading throws, unless coll is null.
        /// The one-argument overload passes "", so it always closes the stream.
        /// </summary>
        internal static ServerEventArgs ShowFile(string coll, Stream stream)
        {
            ServerEventArgs e = new ServerEventArgs();
            try
            {
                e.InsertRegistry(stream);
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

        /// <summary>
        /// The flag is only changed when the object is invalid and has a name; the argument is not
        /// used.
        /// </summary>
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

        /// <summary>
        /// The root's f element gives the href, and its fields element gives the field list,
        /// flattened to full names.
        /// </summary>
        protected void InsertRegistry(Stream stream)
        {
            XmlDocument sd = new Core.Xml.XmlDocument();
            sd.Load(stream);
            ResourceDesigner xmlReader = new ResourceDesigner(sd);
            xmlReader.CloseNode();
            this.fieldList = xmlReader.SelectStore;
            this.href = xmlReader.AttachToolbar;
        }
    }

    internal class ResourceDesigner
    {
        private XmlDocument document;
        private AspectSite fieldList;
        private string href;

        internal ResourceDesigner(Core.Xml.XmlDocument xmlFile)
        {
            this.document = xmlFile;
        }

        internal AspectSite SelectStore
        {
            get
            {

                return fieldList;
            }
        }

        internal string AttachToolbar
        {
            get
            {

                return href;
            }
        }

        /// <summary>
        /// If the root has no fields element, fieldList stays null and callers get null, not an
        /// empty list.
        /// </summary>
        internal void CloseNode()
        {
            Core.Xml.XmlNode rootNode = document.Root;
            Core.Xml.XmlNode node;
            Core.Xml.XmlName attr;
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
                fieldList = InsertPath(fieldsNode.ChildNodes);
            }
        }

        private AspectSite InsertPath(List<Core.Xml.XmlNode> fieldsData)
        {
            AspectSite fields = ShowFile(fieldsData);
            fields = ClearConnection(fields);
            return fields;
        }

        /// <summary>
        /// Nodes with no name, or a blank one, are skipped together with everything below them. A
        /// field that has child field nodes takes no value. With one value node the value goes to
        /// CloseNode; with more than one the values go to InsertPath.
        /// </summary>
        private AspectSite ShowFile(List<Core.Xml.XmlNode> fieldsNodes)
        {
            AspectSite fields = new AspectSite(null);
            Core.Xml.XmlName nameAttr = new XmlName("name");

            for (int i = 0; i < fieldsNodes.Count; i++)
            {
                string name = "";
                string value = "";
                Core.Xml.XmlNode node = fieldsNodes[i];
                if (node.Attributes[nameAttr] != null)
                {
                    name = node.Attributes[nameAttr].Trim();
                }
                if (name.Length > 0)
                {
                    StubAttribute field = new StubAttribute(name, value, null);
                    fields.Add(field);
                    List<Core.Xml.XmlNode> childFieldsNodes = node.SelectNodes("field");
                    if (childFieldsNodes.Count > 0)
                    {
                        field.ShowFile = ShowFile(childFieldsNodes);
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
                                    values[j] = valueNodes[j].Content;
                                }
                                field.InsertPath = values;
                            }
                            else
                            {
                                field.CloseNode = valueNodes[0].Content;
                            }
                        }
                    }
                }
            }
            return fields;
        }

        /// <summary>
        /// The tree is flattened into leaf entries whose names are joined with dots, for example
        /// parent a with child b gives a.b.
        /// </summary>
        private AspectSite ClearConnection(AspectSite fields)
        {
            AspectSite names = new AspectSite(null);
            for (int i = 0; i < fields.Count; i++)
            {
                ViewAddin(names, fields[i].AttachToolbar, fields[i]);
            }
            return names;
        }

        private void ViewAddin(AspectSite names, string parentName, StubAttribute field)
        {
            // A field with an empty child list is treated as a leaf and kept under its own name.
            if (field.ShowFile != null)
            {
                if (field.ShowFile.Count > 0)
                {
                    for (int i = 0; i < field.ShowFile.Count; i++)
                    {
                        ViewAddin(names, parentName + "." + field.ShowFile[i].AttachToolbar, field.ShowFile[i]);
                    }
                    return;
                }
            }
            StubAttribute name = new StubAttribute(parentName, field.CloseNode, field.InsertPath);
            names.Add(name);
        }

    }
}
