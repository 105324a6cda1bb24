/*
 * Represents one node of an in-memory XML tree: either an element with a name, attributes and
 * ordered children, or a text node holding a string. SelectNodes walks the tree downward by name
 * paths, and both SelectSingleNode overloads build on it. Save serializes a node by recursing
 * through its children, and follows parent links upward to resolve namespace prefixes. Call
 * UpdateNamespace after the attributes are filled, so that Save uses the node's own xmlns
 * declaration instead of searching its ancestors.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace MivaFen.Core.Xml
{
	internal class XmlNode
	{
		private XmlDocument document;
		private XmlName name;
		private XmlNodeType type;
		private string content;
		/// <summary>
		/// Holds the attribute key chosen by UpdateNamespace. Save looks up that key's value as the
		/// element's namespace URI and skips writing that attribute.
		/// </summary>
		private XmlName xmlNamespace;
		private Dictionary<XmlName, string> attributes;
		/// <summary>
		/// Lazily built parse of the style attribute. It stays null while no style attribute
		/// exists, and once built it is not rebuilt when the attribute changes.
		/// </summary>
		private Dictionary<string, string> style;
		/// <summary>
		/// Set only through the ParentNode property; the Content setter adds text children without
		/// setting it. Save follows these links upward to find prefix declarations.
		/// </summary>
		private XmlNode parentNode;
		private List<XmlNode> childNodes;
		internal XmlDocument Document
		{
			get
			{
				return this.document;
			}
			set
			{
				this.document = value;
			}
		}
		internal XmlName Name
		{
			get
			{
				return this.name;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				this.name = value;
			}
		}
		internal XmlNodeType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}
		/// <summary>
		/// A text node returns its own string. Any other node returns the string of its first Text
		/// child, or "" when it has none.
		/// </summary>
		internal string Content
		{
			get
			{
				if (this.type == XmlNodeType.Text)
				{
					return this.content;
				}
				string result = "";
				for (int i = 0; i < this.childNodes.Count; i++)
				{
					if (this.childNodes[i].Type == XmlNodeType.Text)
					{
						result = this.childNodes[i].Content;
						break;
					}
				}
				return result;
			}
			// On a non-text node this overwrites the first Text child, or appends a new "#text"
			// child at the end of childNodes. Any later Text children are left unchanged.
			set
			{
				if (this.type == XmlNodeType.Text)
				{
					this.content = value;
					return;
				}
				XmlNode textNode = null;
				for (int i = 0; i < this.childNodes.Count; i++)
				{
					if (this.childNodes[i].Type == XmlNodeType.Text)
					{
						textNode = this.childNodes[i];
						break;
					}
				}
				if (textNode == null)
				{
					textNode = new XmlNode(new XmlName("#text"));
					textNode.Type = XmlNodeType.Text;
					textNode.Document = this.document;
					this.childNodes.Add(textNode);
				}
				textNode.Content = value;
			}
		}
		internal XmlName XmlNamespace
		{
			get
			{
				return this.xmlNamespace;
			}
			set
			{
				this.xmlNamespace = value;
			}
		}
		internal Dictionary<XmlName, string> Attributes
		{
			get
			{
				return this.attributes;
			}
		}
		internal Dictionary<string, string> Style
		{
			get
			{
				if (this.style == null)
				{
					string styleAttribute = null;
					if (this.attributes.TryGetValue(new XmlName("style"), out styleAttribute))
					{
						this.style = new Dictionary<string, string>();
						// Example: "color: red; font-size:12pt;" splits on ';' into "color: red",
						// " font-size:12pt" and "". Each piece is split on ':' and trimmed, giving
						// color=red and font-size=12pt, and the empty last piece is dropped by the
						// name check.
						string[] values = styleAttribute.Split(new char[]
						{
							';'
						});
						string styleAttributeName = "";
						for (int i = 0; i < values.Length; i++)
						{
							string[] styleKeyValue = values[i].Split(new char[]
							{
								':'
							});
							styleAttributeName = styleKeyValue[0].Trim();
							if (styleAttributeName != "")
							{
								this.style[styleAttributeName] = styleKeyValue[1].Trim();
							}
						}
					}
				}
				return this.style;
			}
		}
		internal XmlNode ParentNode
		{
			get
			{
				return this.parentNode;
			}
			set
			{
				this.parentNode = value;
			}
		}
		internal List<XmlNode> ChildNodes
		{
			get
			{
				return this.childNodes;
			}
			set
			{
				this.childNodes = value;
			}
		}
		internal XmlNode(XmlName name)
		{
			this.Name = name;
			this.childNodes = new List<XmlNode>();
			this.type = XmlNodeType.Element;
			this.attributes = new Dictionary<XmlName, string>();
		}
		/// <summary>
		/// Example: an element named "x:item" with an attribute "xmlns:x" gets that attribute's key
		/// as xmlNamespace. If no declaration matches the element's prefix, the previous value is
		/// kept.
		/// </summary>
		internal void UpdateNamespace()
		{
			string nsPrefix = this.name.Prefix;
			if (this.attributes != null)
			{
				foreach (KeyValuePair<XmlName, string> attr in this.attributes)
				{
					if (attr.Key.Prefix == "xmlns")
					{
						if (attr.Key.LocalName == nsPrefix)
						{
							this.xmlNamespace = attr.Key;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// TryGetValue leaves attributeValue null when the key is absent, so a missing attribute
		/// yields null.
		/// </summary>
		internal string GetAttribute(XmlName attributeName)
		{
			string attributeValue;
			this.attributes.TryGetValue(attributeName, out attributeValue);
			return attributeValue;
		}
		internal XmlNode SelectSingleNode(params string[] nodePath)
		{
			List<XmlNode> nodes = this.SelectNodes(nodePath);
			if (nodes.Count <= 0)
			{
				return null;
			}
			return nodes[0];
		}
		/// <summary>
		/// The path is split on '/' for SelectNodes. With attributeName null, the first match wins.
		/// Otherwise the first match carrying that attribute wins, where a null attributeValue
		/// accepts any value and a non-null one must be equal by string ==.
		/// </summary>
		internal XmlNode SelectSingleNode(string path, string attributeName, string attributeValue)
		{
			XmlNode selectedNode = null;
			string[] nodePath = path.Split(new char[]
			{
				'/'
			});
			List<XmlNode> nodes = this.SelectNodes(nodePath);
			if (attributeName == null)
			{
				selectedNode = ((nodes.Count > 0) ? nodes[0] : null);
			}
			else
			{
				XmlName xmlAttributeName = new XmlName(attributeName);
				for (int i = 0; i < nodes.Count; i++)
				{
					if (nodes[i].Attributes != null)
					{
						if (nodes[i].Attributes.ContainsKey(xmlAttributeName))
						{
							if (attributeValue == null || nodes[i].Attributes[xmlAttributeName] == attributeValue)
							{
								selectedNode = nodes[i];
								break;
							}
						}
					}
				}
			}
			return selectedNode;
		}
		/// <summary>
		/// Matches one path step per level: step i collects the children of every current root
		/// whose Name.Value equals nodePath[i], and those become the roots for the next step.
		/// Example: {"a","b"} returns the "b" children of this node's "a" children. An empty path
		/// returns an empty list.
		/// </summary>
		internal List<XmlNode> SelectNodes(params string[] nodePath)
		{
			List<XmlNode> searchRoot = new List<XmlNode>();
			searchRoot.Add(this);
			List<XmlNode> foundNodes = new List<XmlNode>();
			for (int i = 0; i < nodePath.Length; i++)
			{
				for (int j = 0; j < searchRoot.Count; j++)
				{
					for (int k = 0; k < searchRoot[j].ChildNodes.Count; k++)
					{
						if (searchRoot[j].ChildNodes[k].Name.Value == nodePath[i])
						{
							foundNodes.Add(searchRoot[j].ChildNodes[k]);
						}
					}
				}
				// A step with no matches ends the search early, and the empty list is returned.
				if (foundNodes.Count == 0)
				{
					break;
				}
				// The last step's matches stay in foundNodes instead of becoming roots, so they
				// are what gets returned.
				if (i != nodePath.Length - 1)
				{
					searchRoot = foundNodes;
					foundNodes = new List<XmlNode>();
				}
			}
			return foundNodes;
		}
		internal virtual void Save(XmlWriter xtw)
		{
			if (this.type == XmlNodeType.Element)
			{
				// A name containing ':' is written with a prefix and a namespace URI. The URI
				// comes from the node's own xmlNamespace attribute, otherwise from the nearest
				// ancestor holding "xmlns:prefix", otherwise "".
				int indexOfNSDelimiter = this.name.Value.IndexOf(':');
				if (indexOfNSDelimiter != -1)
				{
					string prefix = this.name.Prefix;
					string localName = this.name.LocalName;
					if (this.xmlNamespace != null)
					{
						// The indexer throws KeyNotFoundException if that key was removed from
						// attributes after UpdateNamespace ran.
						string ns = this.attributes[this.xmlNamespace];
						xtw.WriteStartElement(prefix, localName, ns);
					}
					else
					{
						string ns2 = "";
						XmlName attName = new XmlName("xmlns:" + prefix);
						for (XmlNode parent = this.parentNode; parent != null; parent = parent.parentNode)
						{
							if (parent.Attributes != null)
							{
								if (parent.Attributes.ContainsKey(attName))
								{
									ns2 = parent.Attributes[attName];
									break;
								}
							}
						}
						xtw.WriteStartElement(prefix, localName, ns2);
					}
				}
				else
				{
					xtw.WriteStartElement(this.name.Value);
				}
				if (this.attributes != null)
				{
					foreach (KeyValuePair<XmlName, string> pair in this.attributes)
					{
						// The node's own declaration is skipped because passing the namespace to
						// WriteStartElement already makes the writer emit it. The check is by
						// reference, so it matches only the exact key object stored by
						// UpdateNamespace.
						if (this.xmlNamespace == null || !object.ReferenceEquals(pair.Key, this.xmlNamespace))
						{
							indexOfNSDelimiter = pair.Key.Value.IndexOf(':');
							if (indexOfNSDelimiter != -1)
							{
								string prefix2 = pair.Key.Value.Substring(0, indexOfNSDelimiter);
								string localName2 = pair.Key.Value.Substring(indexOfNSDelimiter + 1);
								// A null namespace lets the writer resolve the prefix from the
								// declarations in scope.
								xtw.WriteAttributeString(prefix2, localName2, null, pair.Value);
							}
							else
							{
								xtw.WriteAttributeString(pair.Key.Value, pair.Value);
							}
						}
					}
				}
			}
			// Only text nodes get this field from the Content setter, so an element writes its
			// text through its Text children instead.
			if (!string.IsNullOrEmpty(this.content))
			{
				xtw.WriteString(this.content);
			}
			for (int i = 0; i < this.childNodes.Count; i++)
			{
				this.childNodes[i].Save(xtw);
			}
			// Text nodes write no tags, only their string.
			if (this.type == XmlNodeType.Element)
			{
				xtw.WriteEndElement();
			}
		}
		/// <summary>
		/// Elements return their name, and other nodes return their text.
		/// </summary>
		public override string ToString()
		{
			if (this.type == XmlNodeType.Element)
			{
				return this.name.Value;
			}
			return this.content;
		}
	}
}
