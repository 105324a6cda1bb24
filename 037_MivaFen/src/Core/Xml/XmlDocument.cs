/*
 * Parses an XML stream into a tree of XmlNode objects and writes such a tree back out. In Load,
 * LoadRootNode builds the root from the first element. A stack of open elements then supplies the
 * parent for each new element or text node, and LoadNodeAttributes copies each element's
 * attributes. A non-empty element whose name equals the string from
 * MemoryInfo.BatchBuildMethod(487356) becomes no node; its text and CDATA are parsed into the Css
 * table instead. Save writes a fixed header string and then has the root serialize itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml;

namespace MivaFen.Core.Xml
{
    class XmlDocument
    {
        XmlNode root;
        /// <summary>
        /// Maps each selector to its property/value pairs. It stays null until a style block with
        /// text or CDATA is read, and Load never resets it, so rules from several loads accumulate.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> css;
        bool inStyle;
        /// <summary>
        /// Exists only while Load runs: it is created at the start and set to null at the end.
        /// LoadRootNode and LoadNodeAttributes call GetName on it, so they work only when called
        /// from inside Load.
        /// </summary>
        XmlNameCache nameCache;

        internal XmlDocument()
        {

        }

        internal XmlNode Root
        {
            get { return this.root; }
            set { this.root = value; }
        }

        internal Dictionary<string, Dictionary<string, string>> Css
        {
            get { return this.css; }
            set { this.css = value; }
        }

        /// <summary>
        /// Serializes Xml document to the specified stream.
        /// </summary>
        internal void Save(Stream stream)
        {
            //Xml Header.
            Wpf.PackageInvoker.BatchBuildMethod(stream, Wpf.MemoryInfo.BatchBuildMethod(487275));

            //Serialize XmlDocument to the stream.
            var writerSettings = new XmlWriterSettings();
            writerSettings.Encoding = System.Text.Encoding.UTF8;
            var xmlWriter = XmlWriter.Create(stream, writerSettings);
            this.root.Save(xmlWriter);
            // The writer is flushed but never disposed, so the caller's stream stays open. The
            // flush pushes the buffered output into the stream, after the header bytes, before
            // Save returns.
            xmlWriter.Flush();
        }

        /// <summary>
        /// Load xml data from the specified stream.
        /// </summary>
        internal void Load(Stream stream)
        {
            // A fresh cache for each load, so every distinct element or attribute name read here
            // maps to one shared XmlName instance.
            this.nameCache = new XmlNameCache();
            Stack<XmlNode> nodes = new Stack<XmlNode>();
            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            // With Ignore, a DOCTYPE declaration is skipped; the default setting, Prohibit, would
            // make the reader throw.
            xmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;
            XmlReader xmlReader = XmlReader.Create(stream, xmlReaderSettings);

            //Read first element and create root node.
            this.LoadRootNode(xmlReader);

            //Push root node.
            nodes.Push(this.root);

            XmlNode currentNode = null;

            while (xmlReader.Read())
            {
                currentNode = nodes.Peek();

                if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    XmlName elementName = this.nameCache.GetName(xmlReader.Name);

                    // A non-empty style element gets no node and is not pushed. Its end tag is
                    // caught before the pop below, which keeps the stack balanced. An empty style
                    // element has no end tag event, so it falls through and becomes an ordinary
                    // node.
                    if (elementName.Value == Wpf.MemoryInfo.BatchBuildMethod(487356) && xmlReader.IsEmptyElement == false)
                    {
                        this.inStyle = true;
                        continue;
                    }

                    XmlNode node = new XmlNode(elementName);
                    node.Document = this;
                    node.ParentNode = currentNode;
                    node.ChildNodes = new List<XmlNode>();

                    if (xmlReader.HasAttributes)
                    {
                        this.LoadNodeAttributes(xmlReader, node);
                    }

                    node.UpdateNamespace();
                    currentNode.ChildNodes.Add(node);

                    // An empty, self-closing element produces no EndElement event. If it were
                    // pushed, it would stay on the stack and the siblings that follow would become
                    // its children.
                    if (xmlReader.IsEmptyElement == false)
                    {
                        nodes.Push(node);
                    }
                }
                else if (xmlReader.NodeType == System.Xml.XmlNodeType.Text)
                {
                    if (this.inStyle)
                    {
                        if (this.css == null)
                        {
                            this.css = new Dictionary<string, Dictionary<string, string>>();
                        }

                        var separators = new char[] { '{', '}' };

                        // Example: "p{color:red;margin:0}h1{x:y}" splits into five parts: "p",
                        // "color:red;margin:0", "h1", "x:y" and a trailing empty part. The loop
                        // takes pairs at i = 0 and i = 2 and stops at i = 4, since 4 < 4 is false.
                        // Any text after the last closing brace is therefore ignored.
                        string[] valueParts = xmlReader.Value.Split(separators);

                        for (int i = 0; i < valueParts.Length - 1; i = i + 2)
                        {
                            Dictionary<string, string> styleElms = new Dictionary<string, string>();
                            string[] st = valueParts[i + 1].Split(new char[] { ';' });
                            string stelm = "";
                            for (int j = 0; j < st.Length; j++)
                            {
                                // A limit of 2 cuts only at the first colon, so a value that
                                // itself contains colons is kept whole. The empty piece after a
                                // final semicolon has no colon and is skipped.
                                string[] v = st[j].Split(new char[] { ':' }, 2);
                                stelm = v[0].Trim();
                                if (stelm != "" && v.Length > 1)
                                {
                                    // A declaration without a colon is skipped; a repeated
                                    // selector replaces the earlier rule set instead of merging.
                                    styleElms[stelm] = v[1].Trim();
                                }
                            }
                            this.css[valueParts[i].Trim()] = styleElms;
                        }
                    }
                    else
                    {
                        //Create node text
                        XmlName elementName = this.nameCache.GetName(Wpf.MemoryInfo.BatchBuildMethod(71678));
                        XmlNode textNode = new XmlNode(elementName);
                        textNode.Type = XmlNodeType.Text;
                        textNode.Document = this;
                        textNode.ParentNode = currentNode;

                        // Surrounding whitespace is trimmed, so "  Hello " is stored as "Hello".
                        // The reader reports runs made only of whitespace as Whitespace nodes,
                        // which no branch here handles, so they produce no node.
                        textNode.Content = xmlReader.Value.Trim();
                        currentNode.ChildNodes.Add(textNode);
                    }
                }
                else if (xmlReader.NodeType == System.Xml.XmlNodeType.EndElement)
                {
                    if (xmlReader.Name == Wpf.MemoryInfo.BatchBuildMethod(487356))
                    {
                        this.inStyle = false;
                        continue;
                    }

                    //Pop node
                    XmlNode node = nodes.Pop();

                    // The stack empties only when the root's end tag is popped, so reading stops
                    // there and nothing after the root element is read.
                    if (nodes.Count == 0)
                    {
                        break;
                    }

                }
                else if (xmlReader.NodeType == System.Xml.XmlNodeType.CDATA)
                {
                    // CDATA inside a style block is parsed exactly like text. CDATA anywhere else
                    // reaches no branch that creates a node, so it does not appear in the tree.
                    if (this.inStyle)
                    {
                        if (this.css == null)
                        {
                            this.css = new Dictionary<string, Dictionary<string, string>>();
                        }

                        var separators = new char[] { '{', '}' };

                        string[] valueParts = xmlReader.Value.Split(separators);

                        for (int i = 0; i < valueParts.Length - 1; i = i + 2)
                        {
                            Dictionary<string, string> styleElms = new Dictionary<string, string>();
                            string[] st = valueParts[i + 1].Split(new char[] {';'});
                            string stelm = "";
                            for (int j = 0; j < st.Length; j++)
                            {
                                string[] v = st[j].Split(new char[] { ':' }, 2);
                                stelm = v[0].Trim();
                                if (stelm != "" && v.Length > 1)
                                {
                                    styleElms[stelm] = v[1].Trim();
                                }
                            }
                            this.css[valueParts[i].Trim()] = styleElms;
                        }
                    }
                }
            }

            nameCache.Clear();
            nameCache = null;
        }

        /// <summary>
        /// Reads first element and creates the root node.
        /// </summary>
        void LoadRootNode(XmlReader xmlReader)
        {
            try
            {
                System.Xml.XmlNodeType nodeType = xmlReader.MoveToContent();
            }
            finally
            {
                //Skip everything until element node is found.
                System.Xml.XmlNodeType nodeType;
                // MoveToContent can stop on text or an end tag, so this loop reads on until it
                // reaches an element. If the stream ends first, the reader's Name is empty and the
                // XmlName constructor below throws ArgumentNullException; that is how input with
                // no element fails.
                while ((nodeType = xmlReader.NodeType) != System.Xml.XmlNodeType.Element)
                {
                    if (xmlReader.Read() == false)
                        break;
                }

                XmlName elementName = this.nameCache.GetName(xmlReader.Name);

                //Create the root node.
                this.root = new XmlNode(elementName);
                this.root.ChildNodes = new List<XmlNode>();

                if (xmlReader.HasAttributes)
                {
                    this.LoadNodeAttributes(xmlReader, this.root);
                }
            }

            this.root.UpdateNamespace();
            this.root.Document = this;
        }

        /// <summary>
        /// Creates node attributes.
        /// </summary>
        void LoadNodeAttributes(XmlReader xmlReader, XmlNode node)
        {
            // The attributes read here include namespace declarations. Returning the reader to the
            // element afterwards matters to Load: IsEmptyElement is false while the reader sits on
            // an attribute, so an empty element with attributes would otherwise be pushed and
            // never popped.
            while (xmlReader.MoveToNextAttribute())
            {
                XmlName attrName = this.nameCache.GetName(xmlReader.Name);
                node.Attributes[attrName] = xmlReader.Value;
            }

            //return the element that owns this attribute.
            xmlReader.MoveToElement();
        }
    }
}
