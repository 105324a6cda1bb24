/*
 * Represents an element or text node with a name, attributes keyed by XmlName, children and a
 * parent link. Content reads and writes the first text child, Style parses the inline style
 * attribute once, the Select methods walk child names along a path, and Save writes the subtree
 * recursively, resolving each prefix through xmlns attributes on the node or its ancestors.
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
		/// <summary>
		/// Element unless set otherwise; Load sets Text on text children.
		/// </summary>
		private XmlNodeType type;
		private string content;
		/// <summary>
		/// Key of this node's own xmlns:prefix declaration, found by UpdateNamespace; null when the
		/// prefix is declared on an ancestor.
		/// </summary>
		private XmlName xmlNamespace;
		private Dictionary<XmlName, string> attributes;
		/// <summary>
		/// Built on the first Style read and not rebuilt if the style attribute changes later.
		/// </summary>
		private Dictionary<string, string> style;
		private XmlNode parentNode;
		private List<XmlNode> childNodes;

		internal XmlNode(XmlName name)
		{
			Name = name;
			childNodes = new List<XmlNode>();
			type = XmlNodeType.Element;
			attributes = new Dictionary<XmlName, string>();
		}

		internal XmlDocument Document
		{
			get
			{
				return document;
			}

			set
			{
				document = value;
			}
		}

		internal XmlName Name
		{
			get
			{
				return name;
			}

			set
			{
				if (value == null)
				{
					throw new ArgumentNullException(nameof(Name));
				}

				name = value;
			}
		}

		internal XmlNodeType Type
		{
			get
			{
				return type;
			}

			set
			{
				type = value;
			}
		}

		/// <summary>
		/// An element returns only its first text child, so for &lt;t&gt;a&lt;b/&gt;c&lt;/t&gt; it
		/// returns "a"; with no text child it returns "".
		/// </summary>
		internal string Content
		{
			get
			{
				if (type == XmlNodeType.Text)
				{
					return content;
				}
				else
				{
					string value = "";

					for (int i = 0; i < childNodes.Count; i++)
					{
						if (childNodes[i].Type == XmlNodeType.Text)
						{
							value = childNodes[i].Content;
							break;
						}
					}

					return value;
				}
			}

			// On an element this overwrites the first text child, or appends a new one after the
			// existing children.
			set
			{
				if (type == XmlNodeType.Text)
				{
					content = value;
				}
				else
				{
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
						textNode = new XmlNode(new XmlName("text"));
						textNode.Type = XmlNodeType.Text;
						textNode.Document = document;

						childNodes.Add(textNode);
					}

					textNode.Content = value;
				}
			}
		}

		internal XmlName XmlNamespace
		{
			get
			{
				return xmlNamespace;
			}

			set
			{
				xmlNamespace = value;
			}
		}

		internal Dictionary<XmlName, string> Attributes
		{
			get
			{
				return attributes;
			}
		}

		internal Dictionary<string, string> Style
		{
			get
			{
				// Returns null when there is no style attribute; "fill:red; stroke : blue" gives
				// fill=red and stroke=blue.
				if (style == null)
				{
					string cssStyles = null;
					if (attributes.TryGetValue(new XmlName("style"), out cssStyles))
					{
						style = new Dictionary<string, string>();

						string[] css = cssStyles.Split(new char[] { ';' });
						string key = "";
						for (int k = 0; k < css.Length; k++)
						{
							string[] args = css[k].Split(new char[] { ':' });

							key = args[0].Trim();
							if (key != "")
							{
								style[key] = args[1].Trim();
							}
						}
					}
				}

				return style;
			}
		}

		internal XmlNode ParentNode
		{
			get
			{
				return parentNode;
			}

			set
			{
				parentNode = value;
			}
		}

		internal List<XmlNode> ChildNodes
		{
			get
			{
				return childNodes;
			}

			set
			{
				childNodes = value;
			}
		}

		/// <summary>
		/// Must run after the attributes are loaded. It looks for xmlns:&lt;prefix&gt;. An
		/// unprefixed name has prefix "", which no such key matches, so the field is left
		/// unchanged.
		/// </summary>
		internal void UpdateNamespace()
		{
			string prefix = name.Prefix;

			if (attributes != null)
			{
				foreach (KeyValuePair<XmlName, string> attribute in attributes)
				{
					if (attribute.Key.Prefix == "xmlns" && attribute.Key.LocalName == prefix)
					{
						xmlNamespace = attribute.Key;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns null when the attribute is absent.
		/// </summary>
		internal string GetAttribute(XmlName attributeName)
		{
			string attributeValue = null;

			attributes.TryGetValue(attributeName, out attributeValue);

			return attributeValue;
		}

		internal XmlNode SelectSingleNode(params string[] nodePath)
		{
			List<XmlNode> nodes = SelectNodes(nodePath);

			if (nodes.Count > 0)
			{
				return nodes[0];
			}

			return null;
		}

		/// <summary>
		/// The path is split on '/' into child names. A null attributeValue accepts any value of
		/// the named attribute; for example, ("defs/g", "id", "a") returns the first g under defs
		/// whose id is "a".
		/// </summary>
		internal XmlNode SelectSingleNode(string path, string attributeName, string attributeValue)
		{
			XmlNode node = null;

			string[] p = path.Split(new char[] { '/' });

			List<XmlNode> nodes = SelectNodes(p);

			if (attributeName == null)
			{
				node = nodes.Count > 0 ? nodes[0] : null;
			}
			else
			{
				XmlName name = new XmlName(attributeName);
				for (int i = 0; i < nodes.Count; i++)
				{
					if (nodes[i].Attributes != null)
					{
						if (nodes[i].Attributes.ContainsKey(name))
						{
							if (attributeValue != null)
							{
								if (nodes[i].Attributes[name] != attributeValue)
								{
									continue;
								}
							}

							node = nodes[i];
							break;
						}
					}
				}
			}

			return node;
		}

		/// <summary>
		/// Each segment matches direct children of every node found by the previous step, comparing
		/// full qualified names exactly. "a/b" gathers all a children, then all of their b
		/// children. An empty path, or any step with no match, yields an empty list.
		/// </summary>
		internal List<XmlNode> SelectNodes(params string[] nodePath)
		{
			List<XmlNode> memo = new List<XmlNode>();

			memo.Add(this);

			List<XmlNode> found = new List<XmlNode>();

			for (int k = 0; k < nodePath.Length; k++)
			{
				for (int i = 0; i < memo.Count; i++)
				{
					for (int j = 0; j < memo[i].ChildNodes.Count; j++)
					{
						if (memo[i].ChildNodes[j].Name.Value == nodePath[k])
						{
							found.Add(memo[i].ChildNodes[j]);
						}
					}
				}

				if (found.Count == 0)
				{
					break;
				}

				if (k != (nodePath.Length - 1))
				{
					memo = found;
					found = new List<XmlNode>();
				}
			}

			return found;
		}

		/// <summary>
		/// A prefixed element takes its namespace from its own declaration, else from the nearest
		/// ancestor carrying xmlns:prefix, else "". An unprefixed element uses its own xmlns
		/// attribute, or null when it has none.
		/// </summary>
		internal virtual void Save(XmlWriter xtw)
		{
			if (type == XmlNodeType.Element)
			{
				int index = name.Value.IndexOf(':');
				if (index != -1)
				{
					string prefix = name.Prefix;
					string localname = name.LocalName;

					if (xmlNamespace != null)
					{
						string ns = attributes[xmlNamespace];

						xtw.WriteStartElement(prefix, localname, ns);
					}
					else
					{
						// find namespace using parent nodes
						string ns = "";
						XmlName attrns = new XmlName("xmlns:" + prefix);
						for (XmlNode parent = parentNode; parent != null; parent = parent.parentNode)
						{
							if (parent.Attributes != null)
							{
								if (parent.Attributes.ContainsKey(attrns))
								{
									ns = parent.Attributes[attrns];
									break;
								}
							}
						}

						xtw.WriteStartElement(prefix, localname, ns);
					}
				}
				else
				{
					string defaultNs = null;
					attributes.TryGetValue(new XmlName("xmlns"), out defaultNs);

					xtw.WriteStartElement(name.Value, defaultNs);
				}

				if (attributes != null)
				{
					foreach (KeyValuePair<XmlName, string> attribute in attributes)
					{
						// The node's own declaration is skipped because WriteStartElement already
						// emits it. Other names containing a colon are split and written with a
						// null namespace URI.
						if (xmlNamespace == null || attribute.Key != xmlNamespace)
						{
							index = attribute.Key.Value.IndexOf(':');
							if (index != -1)
							{
								string aprefix = attribute.Key.Value.Substring(0, index);
								string alocalname = attribute.Key.Value.Substring(index + 1);

								xtw.WriteAttributeString(aprefix, alocalname, null, attribute.Value);
							}
							else
							{
								xtw.WriteAttributeString(attribute.Key.Value, attribute.Value);
							}
						}
					}
				}
			}

			// Text nodes write their content here; elements keep their text in children, which are
			// written next.
			if (!String.IsNullOrEmpty(content))
			{
				xtw.WriteString(content);
			}

			for (int i = 0; i < childNodes.Count; i++)
			{
				childNodes[i].Save(xtw);
			}

			if (type == XmlNodeType.Element)
			{
				xtw.WriteEndElement();
			}
		}

		public override string ToString()
		{
			if (type == XmlNodeType.Element)
			{
				return name.Value;
			}
			else
			{
				return content;
			}
		}
	}
}
