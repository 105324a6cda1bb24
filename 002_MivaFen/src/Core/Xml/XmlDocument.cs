using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using MivaFen.NetCore;
namespace MivaFen.Core.Xml
{
	/// <summary>Defines an XML document.</summary>
	internal class XmlDocument
	{
		/// <summary>The root node.</summary>
		private XmlNode root;

		/// <summary>The dictionary containing CSS properties.</summary>
		private Dictionary<string, Dictionary<string, string>> css;

		/// <summary>Indicates whether we are inside a 'style' tag.</summary>
		private bool inStyle;

		/// <summary>Constructor.</summary>
		internal XmlDocument()
		{
		}

		/// <summary>Writes the XML document to stream.</summary>
		/// <param name="stream">The stream to write the XML document to.</param>
		internal void Save(Stream stream)
		{
			// The declaration text is passed to WriteText before the XmlWriter exists, so
			// whatever WriteText writes comes before the root element.
			ContentStreamWriter.WriteText(stream, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n");
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			settings.OmitXmlDeclaration = true;
			XmlWriter writer = XmlWriter.Create(stream, settings);
			root.Save(writer);
			// Flush moves buffered output into the stream before returning. The writer is not
			// disposed here.
			writer.Flush();
		}

		/// <summary>Gets or sets the root node.</summary>
		internal XmlNode Root
		{
			get { return root; }
			set { root = value; }
		}

		/// <summary>Gets or sets the dictionary containing CSS properties.</summary>
		internal Dictionary<string, Dictionary<string, string>> Css
		{
			get { return css; }
			set { css = value; }
		}

		/// <summary>Reads XML document from stream.</summary>
		/// <param name="stream">The stream to read XML document from.</param>
		internal void Load(Stream stream)
		{
			// The cache lives for one load only, so all nodes and attributes from this stream
			// share one XmlName instance per distinct name.
			nameCache = new XmlNameCache();
			Stack<XmlNode> xmlStack = new Stack<XmlNode>();
			XmlReaderSettings settings = new XmlReaderSettings();
			// A DOCTYPE is skipped instead of processed, and reading goes on past it.
			settings.DtdProcessing = DtdProcessing.Ignore;
			XmlReader xmlReader = XmlReader.Create(stream, settings);

			// LoadRootNode consumes the root start tag, so this loop sees only its descendants,
			// and the root stays at the bottom of the stack.
			LoadRootNode(xmlReader);
			xmlStack.Push(root);

			XmlNode node = null;
			while (xmlReader.Read())
			{
				node = xmlStack.Peek();

				if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
				{
					XmlName name = nameCache.GetName(xmlReader.Name);
					// A non-empty style element is kept out of the tree and its CDATA goes into
					// Css. An empty <style/> becomes an ordinary node.
					if (name.Value == "style" && !xmlReader.IsEmptyElement)
					{
						inStyle = true;
						continue;
					}

					XmlNode child = new XmlNode(name);
					child.Document = this;
					child.ParentNode = node;
					child.ChildNodes = new List<XmlNode>();

					if (xmlReader.HasAttributes)
					{
						LoadNodeAttributes(xmlReader, child);
					}

					// This must come after LoadNodeAttributes because it looks for xmlns
					// attributes.
					child.UpdateNamespace();

					node.ChildNodes.Add(child);

					// Empty elements produce no EndElement, so pushing them would leave the stack
					// one level too deep.
					if (!xmlReader.IsEmptyElement)
					{
						xmlStack.Push(child);
					}
				}
				else if (xmlReader.NodeType == System.Xml.XmlNodeType.Text)
				{
					XmlNode child = new XmlNode(nameCache.GetName("text"));
					child.Type = XmlNodeType.Text;

					child.Document = this;
					child.ParentNode = node;
					child.Content = xmlReader.Value.Trim();

					node.ChildNodes.Add(child);
				}
				else if (xmlReader.NodeType == System.Xml.XmlNodeType.EndElement)
				{
					// The style start tag was never pushed, so its end tag must not pop.
					if (xmlReader.Name == "style")
					{
						inStyle = false;
						continue;
					}

					XmlNode parent = xmlStack.Pop();

					// Popping the root ends the load, and nothing after the root's end tag is
					// read.
					if (xmlStack.Count == 0)
					{
						break;
					}
				}
				else if (xmlReader.NodeType == System.Xml.XmlNodeType.CDATA && inStyle)
				{
					if (this.css == null)
					{
						this.css = new Dictionary<string, Dictionary<string, string>>();
					}

					// Splitting on braces alternates selector and body: "p { color: red } h1 { x:
					// y }" gives ["p ", " color: red ", " h1 ", " x: y ", ""]. The bound Length -
					// 1 drops the trailing piece.
					string[] rules = xmlReader.Value.Split(new char[] { '{', '}' });

					for (int index = 0; index < rules.Length - 1; index += 2)
					{
						Dictionary<string, string> styles = new Dictionary<string, string>();

						string[] properties = rules[index + 1].Split(new char[] { ';' });
						string propertyName = "";
						string[] keyValue;

						for (int i = 0; i < properties.Length; i++)
						{
							keyValue = properties[i].Split(new char[] { ':' }, 2);

							propertyName = keyValue[0].Trim();

							if (propertyName != "" && keyValue.Length > 1)
							{
								// A repeated property keeps its last value. A non-empty piece
								// without a colon is skipped.
								styles[propertyName] = keyValue[1].Trim();
							}
						}

						// A repeated selector replaces the earlier rule set instead of merging
						// with it.
						this.css[rules[index].Trim()] = styles;
					}
				}
			}

			nameCache.Clear();
			nameCache = null;
		}

		/// <summary>Loads the XML header and the root node.</summary>
		/// <param name="xmlReader">The XmlReader instance used to read the XML file.</param>
		private void LoadRootNode(XmlReader xmlReader)
		{
			System.Xml.XmlNodeType contentType = System.Xml.XmlNodeType.None;
			try
			{
				contentType = xmlReader.MoveToContent();
			}

			finally
			{
				while (contentType != System.Xml.XmlNodeType.Element)
				{
					if (!xmlReader.Read())
					{
						break;
					}
					contentType = xmlReader.NodeType;
				}

				XmlName name = nameCache.GetName(xmlReader.Name);
				root = new XmlNode(name);
				root.ChildNodes = new List<XmlNode>();
				if (xmlReader.HasAttributes)
				{
					LoadNodeAttributes(xmlReader, root);
				}
			}

			root.UpdateNamespace();

			root.Document = this;
		}

		/// <summary>Loads the node's attributes.</summary>
		private void LoadNodeAttributes(XmlReader xmlReader, XmlNode node)
		{
			node.Attributes = new Dictionary<XmlName, string>();

			XmlName name;

			while (xmlReader.MoveToNextAttribute())
			{
				name = nameCache.GetName(xmlReader.Name);
				node.Attributes[name] = xmlReader.Value;
			}

			// This returns the reader from the last attribute to the element, so IsEmptyElement
			// and the next Read apply to the element itself.
			xmlReader.MoveToElement();
		}

		/// <summary>Caches XML names.</summary>
		private XmlNameCache nameCache;
	}
}
