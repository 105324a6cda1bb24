/*
 * Turns an XML stream into a tree of XmlNode objects and writes it back. Load reads the root
 * first, then walks the reader with a stack whose top is the current parent, adding element and
 * text nodes and stopping when the root closes. The contents of non-empty style elements, as text
 * or CDATA, are parsed into the Css selector map instead of becoming nodes. A per-load
 * XmlNameCache gives equal names one shared XmlName and is discarded at the end. Save writes its
 * own UTF-8 declaration and then lets the root node write itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Xml
{
	internal class XmlDocument

	{
		private XmlNode root;
		private Dictionary<string, Dictionary<string, string>> css;

		/// <summary>
		/// Set while the reader is inside a non-empty style element.
		/// </summary>
		private bool inStyle;

		private XmlNameCache nameCache;

		internal XmlDocument()
		{
		}

		internal XmlNode Root
		{
			get
			{
				return this.root;
			}
			set
			{
				this.root = value;
			}
		}

		internal Dictionary<string, Dictionary<string, string>> Css
		{
			get
			{
				return this.css;
			}
			set
			{
				this.css = value;
			}
		}

		internal void Save(Stream stream)
		{
			// The declaration is written by hand, so the writer is told to omit its own and to use
			// UTF-8 without a byte-order mark.
			StreamHelper.WriteString(stream, "<?xml version=\"1.0\" encoding=\"utf-8\" standalone=\"yes\"?>");

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Encoding = new UTF8Encoding(false);
			settings.OmitXmlDeclaration = true;
			XmlWriter xmlWriter = XmlWriter.Create(stream, settings);

			this.root.Save(xmlWriter);

			// Moves buffered writer output into the stream before returning.
			xmlWriter.Flush();
		}

		internal void Load(Stream stream)
		{
			this.nameCache = new XmlNameCache();

			var xmlNodeStack = new Stack<XmlNode>();

            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are skipped rather than processed or rejected.
            settings.DtdProcessing = DtdProcessing.Ignore;
            XmlReader xmlReader = XmlReader.Create(stream, settings);

			// load root
			LoadRootNode(xmlReader);

			xmlNodeStack.Push(this.root);

			XmlNode parent = null;
			while (xmlReader.Read())
			{
				parent = xmlNodeStack.Peek();

				if (xmlReader.NodeType == System.Xml.XmlNodeType.Element)
				{
					var name = this.nameCache.GetName(xmlReader.Name);

					if (name.Value == "style")
					{
						// A non-empty style element creates no node and is never pushed, so its
						// end tag only clears inStyle. An empty style element falls through and
						// becomes an ordinary node.
						if (!xmlReader.IsEmptyElement)
						{
							this.inStyle = true;
							continue;
						}
					}

					XmlNode node = new XmlNode(name);
					node.Document = this;
					node.ParentNode = parent;
					node.ChildNodes = new List<XmlNode>();

					if (xmlReader.HasAttributes)
					{
						LoadNodeAttributes(xmlReader, node);
					}

					node.UpdateNamespace();

					parent.ChildNodes.Add(node);

					// Only elements with content are pushed, so their children attach to them. An
					// empty element produces no end-tag event and so must not be pushed.
					if (!xmlReader.IsEmptyElement)
					{
						xmlNodeStack.Push(node);
					}
				}
				else if (xmlReader.NodeType == System.Xml.XmlNodeType.Text)
				{
					if (this.inStyle)
					{
						if (this.css == null)
							this.css = new Dictionary<string, Dictionary<string, string>>();

						// Splitting on braces alternates selectors and bodies. Example: 'p {
						// color: red; margin: 0 }' gives 'p ', the body, and a trailing empty
						// string, and the loop pairs index 0 with 1. Each body is split on
						// semicolons and then on colons, keeping trimmed non-empty keys. A later
						// duplicate selector replaces the earlier one.
						var styles = xmlReader.Value.Split(new char[] { '{', '}' });
						for (int i = 0; i < styles.Length - 1; i += 2)
						{
							var attributes = new Dictionary<string, string>();
							var attributePairs = styles[i + 1].Split(new char[] { ';' });

							string key = string.Empty;
							for (int j = 0; j < attributePairs.Length; j++)
							{
								// Only the text between the first and second colon becomes the
								// value.
								var pair = attributePairs[j].Split(new char[] { ':' });

								key = pair[0].Trim();
								if (key != string.Empty && pair.Length > 1)
								{
									attributes[key] = pair[1].Trim();
								}
							}
							this.css[styles[i].Trim()] = attributes;
						}
					}
					else
					{
						var nameNodetext = this.nameCache.GetName(Constants.nodeText);

						var textNode = new XmlNode(nameNodetext);
						textNode.Type = XmlNodeType.Text;
						textNode.Document = this;
						textNode.ParentNode = parent;
						// Content is trimmed. Whitespace-only runs arrive as Whitespace nodes, not
						// Text, so this branch skips them.
						textNode.Content = xmlReader.Value.Trim();

						parent.ChildNodes.Add(textNode);
					}
				}
				else if (xmlReader.NodeType == System.Xml.XmlNodeType.EndElement)
				{
					if (xmlReader.Name == "style")
					{
						this.inStyle = false;
						continue;
					}

					var node = xmlNodeStack.Pop();

					// An empty stack means the root's end tag was just read, so reading stops.
					if (xmlNodeStack.Count == 0)
					{
						break;
					}

					continue;
				}
				else if (xmlReader.NodeType == System.Xml.XmlNodeType.CDATA && inStyle)
				{
					if (this.css == null)
						this.css = new Dictionary<string, Dictionary<string, string>>();

					var styles = xmlReader.Value.Split(new char[] { '{', '}' });
					for (int i = 0; i < styles.Length - 1; i += 2)
					{
						var attributes = new Dictionary<string, string>();
						var attributePairs = styles[i + 1].Split(new char[] { ';' });

						string key = string.Empty;
						for (int j = 0; j < attributePairs.Length; j++)
						{
							var pair = attributePairs[j].Split(new char[] { ':' });

							key = pair[0].Trim();
							if (key != string.Empty && pair.Length > 1)
							{
								attributes[key] = pair[1].Trim();
							}
						}
						this.css[styles[i].Trim()] = attributes;
					}
				}
			}

			// Nodes keep their shared XmlName instances; only the lookup table is dropped.
			nameCache.Clear();
			nameCache = null;
		}

		/// <summary>
		/// Advances to the first element and makes it the root, along with its attributes. The root
		/// is not pushed here; Load does that.
		/// </summary>
		private void LoadRootNode(XmlReader xmlReader)
		{
			System.Xml.XmlNodeType nodeType = System.Xml.XmlNodeType.None;
			try
			{
				nodeType = xmlReader.MoveToContent();
			}
			finally
			{
				while (nodeType != System.Xml.XmlNodeType.Element)
				{
					if (!xmlReader.Read())
						break;

					nodeType = xmlReader.NodeType;
				}

				var name = this.nameCache.GetName(xmlReader.Name);
				this.root = new XmlNode(name);
				this.root.ChildNodes = new List<XmlNode>();

				if (xmlReader.HasAttributes)
				{
					LoadNodeAttributes(xmlReader, this.root);
				}
			}

			this.root.UpdateNamespace();
			this.root.Document = this;
		}

		private void LoadNodeAttributes(XmlReader xmlReader, XmlNode node)
		{
			while (xmlReader.MoveToNextAttribute())
			{
				var name = this.nameCache.GetName(xmlReader.Name);
				node.Attributes[name] = xmlReader.Value;
			}

			// Returns the reader from the last attribute to the element, so IsEmptyElement and
			// later Read calls see the element itself.
			xmlReader.MoveToElement();
		}
	}
}
