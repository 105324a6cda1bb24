/*
 * Builds a lightweight tree of XmlNode objects from a stream and writes it back out, pulling CSS
 * rules out of style elements into a selector-keyed dictionary instead of the tree. Load owns a
 * name cache that LoadRootNode and LoadNodeAttributes share, so equal tag and attribute names
 * reuse one XmlName during a load; the cache is dropped when Load ends, so those helpers work only
 * inside Load. A stack of open elements supplies each new node's parent. Save needs Root to be set
 * and writes through an XmlWriter after handing the stream and an XML declaration string to
 * ControlFactory.UnregisterClient.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

using MivaFen.Uwp;

namespace MivaFen.Core.Xml
{
	internal class XmlDocument
	{
		private XmlNode root;
		/// <summary>
		/// Selector to property/value map; stays null until style content is found, and a repeated
		/// selector replaces the earlier rule's properties.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> css;
		/// <summary>
		/// True between a non-empty style start tag and its end tag; while set, Text and CDATA are
		/// parsed as CSS.
		/// </summary>
		private bool inStyle;
		/// <summary>
		/// Exists only while Load runs.
		/// </summary>
		private XmlNameCache nameCache;

		internal XmlDocument()
		{
		}

		internal XmlNode Root
		{
			get
			{
				return root;
			}

			set
			{
				root = value;
			}
		}

		internal Dictionary<string, Dictionary<string, string>> Css
		{
			get
			{
				return css;
			}

			set
			{
				css = value;
			}
		}

		/// <summary>
		/// The writer is flushed but not disposed, so the stream stays open for the caller.
		/// </summary>
		internal void Save(Stream stream)
		{
			ControlFactory.UnregisterClient(stream, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n");

			XmlWriterSettings s = new XmlWriterSettings();
			s.Encoding = Encoding.UTF8;

			XmlWriter w = XmlWriter.Create(stream, s);
			root.Save(w);
			w.Flush();
		}

		internal void Load(Stream stream)
		{
			nameCache = new XmlNameCache();

			Stack<XmlNode> nodes = new Stack<XmlNode>();

			XmlReaderSettings settings = new XmlReaderSettings();
			// Ignore skips DOCTYPE declarations, which the reader's default setting would reject
			// with an exception.
			settings.DtdProcessing = DtdProcessing.Ignore;

			XmlReader r = XmlReader.Create(stream, settings);
			// Leaves the reader on the root element, so the loop below starts with the root's
			// attributes or children.
			LoadRootNode(r);

			nodes.Push(root);

			XmlNode parent = null;

			while (r.Read())
			{
				parent = nodes.Peek();
				if (r.NodeType == System.Xml.XmlNodeType.Element)
				{
					XmlName name = nameCache.GetName(r.Name);
					// A non-empty style element is not added to the tree; its text becomes CSS. An
					// empty style element has no text and is kept as an ordinary node.
					if (name.Value == "style")
					{
						if (!r.IsEmptyElement)
						{
							inStyle = true;
							continue;
						}
					}
					XmlNode node = new XmlNode(name);
					node.Document = this;
					node.ParentNode = parent;
					node.ChildNodes = new List<XmlNode>();

					if (r.HasAttributes)
					{
						LoadNodeAttributes(r, node);
					}

					node.UpdateNamespace();
					parent.ChildNodes.Add(node);

					// Empty elements get no EndElement, so pushing one would leave it on the stack
					// as the parent of the nodes that follow.
					if (!r.IsEmptyElement)
					{
						nodes.Push(node);
					}
				}
				else if (r.NodeType == System.Xml.XmlNodeType.Text)
				{
					if (inStyle)
					{
						if (css == null)
						{
							css = new Dictionary<string, Dictionary<string, string>>();
						}

						// Rules alternate selector and body, e.g. "a { fill: red } b { x: 1 }"
						// gives "a ", " fill: red ", " b ", " x: 1 ", "", and the loop takes pairs
						// (0,1) and (2,3) and skips the trailing piece; each body is split on ';'
						// and then ':', and empty property names are skipped.
						string[] cssRules = r.Value.Split(new char[] { '{', '}' });

						for (int i = 0; i < cssRules.Length - 1; i += 2)
						{
							Dictionary<string, string> styles = new Dictionary<string, string>();

							string[] cssStyles = cssRules[i + 1].Split(new char[] { ';' });
							string style = "";
							for (int k = 0; k < cssStyles.Length; k++)
							{
								string[] args = cssStyles[k].Split(new char[] { ':' });

								style = args[0].Trim();
								if (style != "")
								{
									styles[style] = args[1].Trim();
								}
							}
							this.css[cssRules[i].Trim()] = styles;
						}
					}
					else
					{
						// Each text run becomes a trimmed child named "text". Whitespace-only runs
						// come from the reader as Whitespace nodes, so they never reach this
						// branch.
						XmlNode node = new XmlNode(nameCache.GetName("text"));
						node.Type = XmlNodeType.Text;
						node.Document = this;
						node.ParentNode = parent;
						node.Content = r.Value.Trim();

						parent.ChildNodes.Add(node);
					}
				}
				else if (r.NodeType == System.Xml.XmlNodeType.EndElement)
				{
					// The style element was never pushed, so ending it only clears the flag.
					if (r.Name == "style")
					{
						inStyle = false;
						continue;
					}
					XmlNode node = nodes.Pop();
					// Popping the root empties the stack, so anything after the root's end tag is
					// not read.
					if (nodes.Count == 0)
					{
						break;
					}
				}
				else if (r.NodeType == System.Xml.XmlNodeType.CDATA && inStyle)
				{
					if (css == null)
					{
						css = new Dictionary<string, Dictionary<string, string>>();
					}

					string[] cssRules = r.Value.Split(new char[] { '{', '}' });

					for (int i = 0; i < cssRules.Length - 1; i += 2)
					{
						Dictionary<string, string> styles = new Dictionary<string, string>();

						string[] cssStyles = cssRules[i + 1].Split(new char[] { ';' });
						string style = "";
						for (int k = 0; k < cssStyles.Length; k++)
						{
							string[] args = cssStyles[k].Split(new char[] { ':' });

							style = args[0].Trim();
							if (style != "")
							{
								styles[style] = args[1].Trim();
							}
						}
						this.css[cssRules[i].Trim()] = styles;
					}
				}
			}

			nameCache.Clear();
			nameCache = null;
		}

		/// <summary>
		/// MoveToContent runs inside try so that the finally block always reads forward until the
		/// reader sits on an Element or the stream ends, then builds the root from that position.
		/// The root keeps a null ParentNode, which is where Save's ancestor search for a namespace
		/// stops.
		/// </summary>
		private void LoadRootNode(XmlReader xmlReader)
		{
			System.Xml.XmlNodeType nodeType = System.Xml.XmlNodeType.None;
			
			try
			{
				nodeType = xmlReader.MoveToContent(); // try read root node, may fail on wpf because of not yet readed xml header fix impl
			}
			finally
			{
				while (nodeType != System.Xml.XmlNodeType.Element)
				{
					if (!xmlReader.Read())
					{
						break;
					}

					nodeType = xmlReader.NodeType;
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

		/// <summary>
		/// Every attribute key comes from the name cache. MoveToElement returns the reader to the
		/// element, so IsEmptyElement and the next Read act on the element itself.
		/// </summary>
		private void LoadNodeAttributes(XmlReader xmlReader, XmlNode node)
		{
			while (xmlReader.MoveToNextAttribute())
			{
				XmlName name = nameCache.GetName(xmlReader.Name);
				node.Attributes[name] = xmlReader.Value;
			}
			bool result = xmlReader.MoveToElement();
		}
	}
}
