using System;
using System.Collections.Generic;
using System.Xml;

namespace MivaFen.Core.Xml
{
	/// <summary>Represents an XML node.</summary>
	internal class XmlNode
	{
		/// <summary>Constructor.</summary>
		/// <param name="name">The node name.</param>
		internal XmlNode(XmlName name)
		{
			this.Name = name;
			// Every node starts as an element with an empty child list. Load later replaces that
			// list.
			this.childNodes = new List<XmlNode>();
			this.type = XmlNodeType.Element;
		}

		/// <summary>Overrides ToString method.</summary>
		/// <returns>Returns the string representation of the node.</returns>
		public override string ToString()
		{
			if (type == XmlNodeType.Element)
			{
				return name.Value;
			}

			return content;
		}

		/// <summary>Writes the node to XmlTextWriter.</summary>
		/// <param name="xtw">The XmlTextWriter to write the node to.</param>
		internal virtual void Save(XmlWriter xtw)
		{
			if (this.type == XmlNodeType.Element)
			{
				int index = this.name.Value.IndexOf(':');

				if (index != -1)
				{
					string prefix = this.name.Prefix;
					string name = this.name.LocalName;

					if (this.xmlNamespace != null)
					{
						// xmlNamespace is the xmlns:prefix key that UpdateNamespace took from this
						// node's own attributes, so its value is the namespace URI.
						string ns = this.attributes[this.xmlNamespace];
						xtw.WriteStartElement(prefix, name, ns);
					}
					else
					{
						string ns = "";
						XmlName xmlNs = new XmlName("xmlns:" + prefix);
						// Ancestors are searched nearest first for xmlns:prefix. If no ancestor
						// declares it, the URI stays "".
						for (XmlNode parent = this.parentNode; parent != null; parent = parent.parentNode)
						{
							if (parent.Attributes != null)
							{
								if (parent.Attributes.ContainsKey(xmlNs))
								{
									ns = parent.Attributes[xmlNs];
									break;
								}
							}
						}
						xtw.WriteStartElement(prefix, name, ns);
					}
				}
				else
				{
					string defaultNs = null;
					if (this.attributes != null)
						this.attributes.TryGetValue(new XmlName("xmlns"), out defaultNs);
					xtw.WriteStartElement(this.name.Value, defaultNs);
				}

				if (this.attributes != null)
				{
					foreach (KeyValuePair<XmlName, string> attribute in this.attributes)
					{
						// != compares references. This works because xmlNamespace is the very key
						// object stored in this dictionary, and it is skipped because
						// WriteStartElement already received its URI.
						if (this.xmlNamespace == null || attribute.Key != this.xmlNamespace)
						{
							index = attribute.Key.Value.IndexOf(':');

							if (index != -1)
							{
								string prefix = attribute.Key.Value.Substring(0, index);
								string name = attribute.Key.Value.Substring(index + 1);
								// Prefixed attributes, including xmlns:x declarations, are split
								// at the first colon and written with a null namespace.
								xtw.WriteAttributeString(prefix, name, null, attribute.Value);
							}
							else
							{
								xtw.WriteAttributeString(attribute.Key.Value, attribute.Value);
							}
						}
					}
				}
			}

			// Content is written before the children. For a text node it is the whole output.
			if (!string.IsNullOrEmpty(this.content))
			{
				xtw.WriteString(this.content);
			}

			for (int i = 0; i < this.childNodes.Count; i++)
			{
				this.childNodes[i].Save(xtw);
			}

			// Text nodes write no tags, only their content.
			if (this.type == XmlNodeType.Element)
			{
				xtw.WriteEndElement();
			}
		}

		/// <summary>Gets or sets the XML document.</summary>
		internal XmlDocument Document
		{
			get { return document; }
			set { document = value; }
		}

		/// <summary>Gets or sets the node name.</summary>
		internal XmlName Name
		{
			get { return name; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("Name");
				}
				name = value;
			}
		}
				
		/// <summary>Gets or sets the node type.</summary>
		internal XmlNodeType Type
		{
			get { return type; }
			set { type = value; }
		}

		/// <summary>Gets or sets the content of the node.</summary>
		internal string Content
		{
			get
			{
				// For an element, only the first text child counts. Later text children are
				// ignored, and "" is returned when there is none.
				if (type == XmlNodeType.Text)
				{
					return content;
				}
				for (int i = 0; i < childNodes.Count; i++)
				{
					if (childNodes[i].Type == XmlNodeType.Text)
					{
						return childNodes[i].Content;
					}
				}
				return "";
			}
			set
			{
				if (type == XmlNodeType.Text)
				{
					content = value;
					return;
				}
				XmlNode textNode = null;
				for (int i = 0; i < childNodes.Count; i++)
				{
					if (childNodes[i].Type == XmlNodeType.Text)
					{
						textNode = childNodes[i];
						break;
					}
				}
				if (textNode == null)
				{
					// When no text child exists, a new one is appended as the last child.
					textNode = new XmlNode(new XmlName("text"));
					textNode.Type = XmlNodeType.Text;
					textNode.Document = document;
					childNodes.Add(textNode);
				}
				textNode.Content = value;
			}
		}

		/// <summary>Gets or sets the node namespace.</summary>
		internal XmlName XmlNamespace
		{
			get { return xmlNamespace; }
			set { xmlNamespace = value; }
		}

		/// <summary>Gets or sets the dictionary containing the node attributes.</summary>
		internal Dictionary<XmlName, string> Attributes
		{
			get
			{
				// Reading this property turns a null field into an empty dictionary. Save and
				// Style test the field, not the property.
				if (attributes == null)
				{
					attributes = new Dictionary<XmlName, string>();
				}
				return attributes;
			}
			set { attributes = value; }
		}

		/// <summary>Gets the dictionary containing the node style properties.</summary>
		internal Dictionary<string, string> Style
		{
			get
			{
				// The style attribute is parsed once and cached, so later edits to it are not
				// seen. The result is null when there are no attributes or no style attribute.
				if (style == null && attributes != null)
				{
					string styleValue = null;
					if (attributes.TryGetValue(new XmlName("style"), out styleValue))
					{
						style = new Dictionary<string, string>();

						// "color: red; width:1" gives {color: red, width: 1}. A non-empty piece
						// without a colon is skipped, as in the CSS parsing.
						string[] properties = styleValue.Split(new char[] { ';' });
						string propertyName = "";
						string[] keyValue;
						for (int i = 0; i < properties.Length; i++)
						{
							keyValue = properties[i].Split(new char[] { ':' }, 2);

							propertyName = keyValue[0].Trim();

							if (propertyName != "" && keyValue.Length > 1)
							{
								style[propertyName] = keyValue[1].Trim();
							}
						}
					}
				}
				return style;
			}
		}

		/// <summary>Gets or sets the parent node.</summary>
		internal XmlNode ParentNode
		{
			get { return parentNode; }
			set { parentNode = value; }
		}

		/// <summary>Gets or sets the child nodes.</summary>
		internal List<XmlNode> ChildNodes
		{
			get { return childNodes; }
			set { childNodes = value; }
		}

		/// <summary>Updates the XML namespace.</summary>
		internal void UpdateNamespace()
		{
			// Only xmlns:prefix attributes on this node are checked. A plain xmlns attribute has
			// prefix "" and never matches.
			string prefix = this.Name.Prefix;

			if (this.attributes != null)
			{
				foreach (KeyValuePair<XmlName, string> attribute in this.attributes)
				{
					if (attribute.Key.Prefix == "xmlns")
					{
						if (attribute.Key.LocalName == prefix)
						{
							// The first match wins. If nothing matches, xmlNamespace keeps its
							// earlier value.
							this.xmlNamespace = attribute.Key;
							return;
						}
					}
				}
			}
		}

		/// <summary>Selects the child node.</summary>
		/// <param name="nodePath">The path to the child node.</param>
		/// <returns>The node that satisfies specified path.</returns>
		internal XmlNode SelectSingleNode(params string[] nodePath)
		{
			List<XmlNode> nodes = SelectNodes(nodePath);
			if (nodes.Count > 0)
			{
				return nodes[0];
			}
			return null;
		}

		/// <summary>Selects the child node.</summary>
		/// <param name="path">The path to the child node.</param>
		/// <param name="attributeName">The expected attribute name.</param>
		/// <param name="attributeValue">The expected attibute value.</param>
		/// <returns>The node that satisfies specified path and attribute.</returns>
		internal XmlNode SelectSingleNode(string path, string attributeName, string attributeValue)
		{
			XmlNode node = null;

			// "a/b" gives ["a", "b"]. A leading slash adds an empty step, and that step matches no
			// child because names are never empty.
			string[] xpath = path.Split(new char[] { '/' });

			List<XmlNode> nodeList = SelectNodes(xpath);

			if (attributeName == null)
			{
				node = nodeList.Count > 0 ? nodeList[0] : null;
			}
			else
			{
				XmlName xmlNameAttribute = new XmlName(attributeName);

				for (int i = 0; i < nodeList.Count; i++)
				{
					if (nodeList[i].Attributes != null)
					{
						if (nodeList[i].Attributes.ContainsKey(xmlNameAttribute))
						{
							// A null attributeValue accepts any value of the named attribute.
							if (attributeValue == null || nodeList[i].Attributes[xmlNameAttribute] == attributeValue)
							{
								node = nodeList[i];
								break;
							}
						}
					}
				}
			}

			return node;
		}

		/// <summary>Selects collection of child nodes.</summary>
		/// <param name="nodePath">The path like /node1/node2/node3</param>
		/// <returns>Collection of nodes that satisfy specified path.</returns>
		internal List<XmlNode> SelectNodes(params string[] nodePath)
		{
			// Each step collects the matching children of all nodes from the previous step, level
			// by level, in document order. Names are compared with their full prefixed text.
			List<XmlNode> parentNodeList = new List<XmlNode>();
			parentNodeList.Add(this);
			List<XmlNode> nodeList = new List<XmlNode>();
			for (int i = 0; i < nodePath.Length; i++)
			{
				for (int j = 0; j < parentNodeList.Count; j++)
				{
					for (int k = 0; k < parentNodeList[j].ChildNodes.Count; k++)
					{
						if (parentNodeList[j].ChildNodes[k].Name.Value == nodePath[i])
						{
							nodeList.Add(parentNodeList[j].ChildNodes[k]);
						}
					}
				}
				// A step with no match ends the search and returns an empty list.
				if (nodeList.Count == 0)
				{
					break;
				}
				// On the last step the matches are kept as the result. An empty path returns an
				// empty list, not this node.
				if (i != nodePath.Length - 1)
				{
					parentNodeList = nodeList;
					nodeList = new List<XmlNode>();
				}
			}
			return nodeList;
		}

		/// <summary>Associated XML document.</summary>
		private XmlDocument document;

		/// <summary>The node name.</summary>
		private XmlName name;

		/// <summary>The node type.</summary>
		private XmlNodeType type;

		/// <summary>The node content.</summary>
		private string content;

		/// <summary>The node namespace.</summary>
		private XmlName xmlNamespace;

		/// <summary>The node attributes.</summary>
		private Dictionary<XmlName, string> attributes;

		/// <summary>The node XML style.</summary>
		private Dictionary<string, string> style;

		/// <summary>The parent node.</summary>
		private XmlNode parentNode;

		/// <summary>The child node list.</summary>
		private List<XmlNode> childNodes;
	}
}
