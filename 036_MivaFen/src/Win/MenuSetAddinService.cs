/*
 * Reads XML into a tree of nodes, each holding an interned name, attributes, text, a parent and
 * children, and writes such a tree back as UTF-8 XML. While a document is read, one name cache
 * makes equal names share one instance, which node code later compares by reference. Nodes can be
 * looked up by a path of element names, optionally filtered by an attribute. Two further classes
 * keep typed PDF objects in sync with the dictionary entries they wrap.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	/// <summary>
	/// The tree root is produced by AddAddin or assigned through QuoteMenu, and it must exist
	/// before DisconnectForm writes it.
	/// </summary>
	internal class MenuSetAddinService
	{
            private DeviceCollectionAddinService root;
		
            private OutlineStreamAddinService tags;

        internal MenuSetAddinService()
		{

		}

		internal DeviceCollectionAddinService QuoteMenu
		{
			get { return root; }
			set { root = value; }
		}

		internal void DisconnectForm(Stream stream)
		{
			// A header string is written byte by byte before the XML writer is created, so it
			// comes first in the stream.
			SolutionListAddinService.DisconnectForm(stream, VectorSiteAddinService.EditPlugin(168482));

			XmlWriterSettings xmlSettings = new XmlWriterSettings();
			xmlSettings.Encoding = Encoding.UTF8;
			XmlWriter xw = XmlWriter.Create(stream, xmlSettings);

			root.FormatConfig(xw);
			// Flushing without disposing pushes buffered output to the stream and leaves the
			// stream open for the caller.
			xw.Flush();
		}

        internal void AddAddin(Stream stream)
        {
            // A fresh cache per read makes equal names within one document share an instance; it
            // is cleared and dropped at the end.
            tags = new OutlineStreamAddinService();
            Stack<DeviceCollectionAddinService> stack = new Stack<DeviceCollectionAddinService>();
            XmlReader reader = XmlReader.Create(stream);
            // Positions the reader on the first element and builds the root, which then sits at
            // the bottom of the stack.
            ConnectPane(reader);
            stack.Push(root);

            DeviceCollectionAddinService current = null;
            while (reader.Read())
            {
                // The innermost open element receives text and new children; a later text node
                // overwrites earlier text.
                current = stack.Peek();

                if (reader.NodeType == XmlNodeType.Element)
                {
                    TreeNodeTreeAddinService tag = tags.EditPlugin(reader.Name);
                    DeviceCollectionAddinService node = new DeviceCollectionAddinService(tag);
                    node.ExtractDrive = current;
                    node.Detach = new List<DeviceCollectionAddinService>();

                    if (reader.HasAttributes)
                        FormatConfig(reader, node);

                    // Runs after the attributes are loaded, because it searches them for this
                    // element's namespace declaration.
                    node.UnregisterCondition();

                    current.Detach.Add(node);
                    // An empty element produces no EndElement, so pushing it would leave it open
                    // and misplace its following siblings.
                    if (!reader.IsEmptyElement)
                        stack.Push(node);
                }
                else if (reader.NodeType == XmlNodeType.Text)
                {
                    current.ChangeIcon = reader.Value;
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // Popping the root's end element empties the stack and ends reading, so
                    // anything after the root is ignored.
                    DeviceCollectionAddinService node = stack.Pop();
                    if (stack.Count == 0)
                        break;
                }
            }

            tags.QuoteMenu();
            tags = null;
        }
		
		private void ConnectPane(XmlReader reader)
		{
			{
				XmlNodeType nType = reader.MoveToContent();

				// Skips nodes such as whitespace or comments until the first element, or until the
				// stream ends.
				while (nType != XmlNodeType.Element)
				{
					if (!reader.Read())
						break;

					nType = reader.NodeType;
				}
			}

            TreeNodeTreeAddinService tag = tags.EditPlugin(reader.Name);
			root = new DeviceCollectionAddinService(tag);
			root.Detach = new List<DeviceCollectionAddinService>();

			if (reader.HasAttributes)
				FormatConfig(reader, root);

			root.UnregisterCondition();
		}
		
		private void FormatConfig(XmlReader reader, DeviceCollectionAddinService node)
		{
			// Replaces any earlier attribute map; because names are interned, equal attribute
			// names map to the same key.
			node.ExitImage = new Dictionary<TreeNodeTreeAddinService, string>();

			while (reader.MoveToNextAttribute())
			{
				TreeNodeTreeAddinService tag = tags.EditPlugin(reader.Name);
				node.ExitImage[tag] = reader.Value;
			}

			// IsEmptyElement is tested after this returns, and it describes the element only when
			// the reader is back on it rather than on an attribute.
			bool sux = reader.MoveToElement();
		}
	}

	// represents an XML element or attribute name
	internal class TreeNodeTreeAddinService
	{
            private string name;

        /// <summary>
        /// The setter rejects null or empty names, so every instance has a non-empty name.
        /// </summary>
        internal TreeNodeTreeAddinService(string name)
		{
			this.EditPlugin = name;
		}

		internal string EditPlugin
		{
			get { return name; }
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException(VectorSiteAddinService.EditPlugin(168563));

				name = value;
			}
		}

		internal string QuoteMenu
		{
			get
			{
				string prefix = "";

				// Returns the text before the first separator, or an empty string when there is
				// none.
				int i = name.IndexOf(VectorSiteAddinService.EditPlugin(128644));
				if (i != -1) 
					prefix = name.Substring(0, i);

				return prefix;
			}
		}

		internal string DisconnectForm
		{
			get
			{
				string localName = "";

				// Returns everything after the separator's position, or an empty string when there
				// is no separator; an unprefixed name therefore has empty prefix and local parts.
				int i = name.IndexOf(VectorSiteAddinService.EditPlugin(128644));
				if (i != -1)
					localName = name.Substring(i + 1);

				return localName;
			}
		}

		/// <summary>
		/// Equality and hashing go by name, so a new instance with the same name finds existing
		/// dictionary keys, as DisableToolbar relies on.
		/// </summary>
		public override int GetHashCode()
		{
			return name.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			bool equals = false;

            TreeNodeTreeAddinService reference = obj as TreeNodeTreeAddinService;

			if (reference != null)
				equals = name.Equals(reference.EditPlugin);

			return equals;
		}

		public override string ToString()
		{
			return name;
		}
	}

	internal class OutlineStreamAddinService
	{
            private Dictionary<string, TreeNodeTreeAddinService> cache;

        internal OutlineStreamAddinService()
		{
            cache = new Dictionary<string, TreeNodeTreeAddinService>();
		}

        /// <summary>
        /// Returns the cached instance for a name or creates and stores one.
        /// </summary>
        internal TreeNodeTreeAddinService EditPlugin(string name)
		{
            TreeNodeTreeAddinService tag = null;
			if (cache.ContainsKey(name))
			{
				tag = cache[name];
			}
			else
			{
				tag = new TreeNodeTreeAddinService(name);
				cache[name] = tag;
			}

			return tag;
		}
        
        internal void QuoteMenu()
		{
			cache.Clear();
		}
	}

	internal class DeviceCollectionAddinService
	{
            private TreeNodeTreeAddinService tag;

            private string text;

            /// <summary>
            /// Points at the attribute key that declares the namespace for this element's prefix;
            /// it stays null when none is found.
            /// </summary>
            private TreeNodeTreeAddinService namespaceAttribute;

            private Dictionary<TreeNodeTreeAddinService, string> attributes;

            private DeviceCollectionAddinService parent;

        private List<DeviceCollectionAddinService> children;

        internal DeviceCollectionAddinService(TreeNodeTreeAddinService tag)
		{
			this.EditNetwork = tag;
			this.children = new List<DeviceCollectionAddinService>();
		}

		internal TreeNodeTreeAddinService EditNetwork
		{
			get { return tag; }
			set
			{
				if (value == null)
					throw new ArgumentNullException(VectorSiteAddinService.EditPlugin(2595));

				tag = value;
			}
		}

		internal string ChangeIcon
		{
			get { return text; }
			set { text = value; }
		}

		internal TreeNodeTreeAddinService Unregister
		{
			get { return namespaceAttribute; }
			set { namespaceAttribute = value; }
		}

		internal Dictionary<TreeNodeTreeAddinService, string> ExitImage
		{
			get { return attributes; }
			set { attributes = value; }
		}

		internal DeviceCollectionAddinService ExtractDrive
		{
			get { return parent; }
			set { parent = value; }
		}

		internal List<DeviceCollectionAddinService> Detach
		{
			get { return children; }
			set { children = value; }
		}

		/// <summary>
		/// Looks for an attribute whose own prefix is a fixed string and whose local part equals
		/// this element's prefix. The element's prefix is empty when its name has no separator.
		/// </summary>
		internal void UnregisterCondition()
		{
			string name = tag.QuoteMenu;

			if (attributes != null)
			{
				foreach (KeyValuePair<TreeNodeTreeAddinService, string> reference in attributes)
				{
					if (reference.Key.QuoteMenu == VectorSiteAddinService.EditPlugin(168574))
					{
						if (reference.Key.DisconnectForm == name)
						{
							namespaceAttribute = reference.Key;
							break;
						}
					}
				}
			}
		}

		internal DeviceCollectionAddinService DisableToolbar(params string[] path)
		{
			List<DeviceCollectionAddinService> nodes = ExtractQueue(path);

			if (nodes.Count > 0)
				return nodes[0];
			else
				return null;
		}

        /// <summary>
        /// The path is split on '/'. A null attributeName returns the first match. Otherwise the
        /// first match having that attribute is returned, and a null attributeValue accepts any
        /// value.
        /// </summary>
        internal DeviceCollectionAddinService DisableToolbar(string path, string attributeName, string attributeValue)
		{
			DeviceCollectionAddinService result = null;

            string pathText = path;

            string[] localNames = pathText.Split('/');

			List<DeviceCollectionAddinService> nodes = ExtractQueue(localNames);

			if (attributeName == null)
			{
				result = nodes.Count > 0 ? nodes[0] : null;
			}
			else
			{
                TreeNodeTreeAddinService reference = new TreeNodeTreeAddinService(attributeName);

				for (int i = 0; i < nodes.Count; ++i)
				{
					if (nodes[i].ExitImage != null)
					{
						if (nodes[i].ExitImage.ContainsKey(reference))
						{
							if (attributeValue == null || nodes[i].ExitImage[reference] == attributeValue)
							{
								result = nodes[i];
								break;
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Searches breadth-first one level per segment, collecting in child order the children of
		/// all current nodes whose full name equals the segment. For {"a","b"}, it finds children
		/// named "a", then their children named "b". A level with no match returns an empty list,
		/// and so does an empty path.
		/// </summary>
		internal List<DeviceCollectionAddinService> ExtractQueue(params string[] path)
		{
			List<DeviceCollectionAddinService> emptyList = new List<DeviceCollectionAddinService>();
			emptyList.Add(this);

			List<DeviceCollectionAddinService> nodes = new List<DeviceCollectionAddinService>();

			for (int i = 0; i < path.Length; ++i)
			{
				for (int j = 0; j < emptyList.Count; ++j)
				{
					for (int k = 0; k < emptyList[j].Detach.Count; ++k)
					{
						if (emptyList[j].Detach[k].EditNetwork.EditPlugin == path[i])
							nodes.Add(emptyList[j].Detach[k]);
					}
				}

				if (nodes.Count == 0)
					break;
				else
				{
					// After the last segment the matches are not replaced, so they are what is
					// returned.
					if (i != path.Length - 1)
					{
						emptyList = nodes;
						nodes = new List<DeviceCollectionAddinService>();
					}
				}
			}

			return nodes;
		}

		internal virtual void FormatConfig(XmlWriter writer)
		{
			int i = tag.EditPlugin.IndexOf(':');
			if (i != -1)
			{
				string prefix = tag.QuoteMenu;
				string localName = tag.DisconnectForm;

				// A prefixed element takes its namespace from its own declaration. Otherwise
				// ancestors are searched upward for an attribute named by a fixed string plus the
				// prefix, and an empty namespace is used if none is found.
				if (namespaceAttribute != null)
				{
					string value = attributes[namespaceAttribute];
					writer.WriteStartElement(prefix, localName, value);
				}
				else
				{
					string search = "";
                    TreeNodeTreeAddinService reference = new TreeNodeTreeAddinService(VectorSiteAddinService.EditPlugin(168585) + prefix);

					for (DeviceCollectionAddinService node = parent; node != null; node = node.parent)
					{
						if (node.ExitImage != null)
						{
							if (node.ExitImage.ContainsKey(reference))
							{
								search = node.ExitImage[reference];
								break;
							}
						}
					}

					writer.WriteStartElement(prefix, localName, search);
				}
			}
			else
			{
				writer.WriteStartElement(tag.EditPlugin);
			}

			if (attributes != null)
			{
				foreach (KeyValuePair<TreeNodeTreeAddinService, string> kvp in attributes)
				{
					// The declaration attribute is skipped because WriteStartElement was already
					// given its namespace. The reference comparison works because keys are
					// interned during reading.
					if (namespaceAttribute == null || (object)kvp.Key != (object)namespaceAttribute)
					{
						i = kvp.Key.EditPlugin.IndexOf(':');
						if (i != -1)
						{
							string prefix = kvp.Key.EditPlugin.Substring(0, i);
							string localName = kvp.Key.EditPlugin.Substring(i + 1);
							// The namespace argument is null, so resolving it from the prefix is
							// left to the XmlWriter.
							writer.WriteAttributeString(prefix, localName, null, kvp.Value);
						}
						else
						{
							writer.WriteAttributeString(kvp.Key.EditPlugin, kvp.Value);
						}
					}
				}
			}

			// Text is written before any children, whatever its position among them in the source.
			if (!string.IsNullOrEmpty(text))
				writer.WriteString(text);

			for (int j = 0; j < children.Count; ++j)
				children[j].FormatConfig(writer);

			writer.WriteEndElement();
		}

		public override string ToString()
		{
			return tag.EditPlugin;
		}

	}
	/// <summary>
	/// Keeps the rendition object and the R entry in sync, and sets the operation number through
	/// OP.
	/// </summary>
	internal class WindowOptionsAddinService : PdfAction
	{
        protected DockingPaneOptionsAddinService currentName;

        /// <summary>
        /// The chained constructor runs first and finds no R entry; the body then fills in type,
        /// subtype, a new rendition, operation 0 and an empty Next.
        /// </summary>
        internal WindowOptionsAddinService() : this(new PdfCosDictionaryContainer())
		{
			this.EditNetwork[PdfNames.Type] = PdfNames.Action;
			this.EditNetwork[PdfNames.S] = PdfNames.Rendition;

			this.ExitImage = new DockingPaneOptionsAddinService();
			this.Detach = 0;

			this.EditNetwork[PdfNames.Next] = null;
		}
		
		internal WindowOptionsAddinService(PdfCosDictionary dictionary) : base(dictionary)
		{
			PdfCosDictionaryContainer renditionDictionary = dictionary[PdfNames.R] as PdfCosDictionaryContainer;

			if (renditionDictionary != null)
			{
				currentName = new DockingPaneOptionsAddinService(renditionDictionary);
			}
		}

        internal DockingPaneOptionsAddinService ExitImage
		{
			get { return currentName; }
			// Setting null removes R; any other value stores that object's dictionary.
			set
			{
				currentName = value;
				if (currentName != null)
					this.EditNetwork[PdfNames.R] = currentName.QuoteMenu;
				else
					this.EditNetwork[PdfNames.R] = null;
			}
		}

		internal Annotations.PdfScreenAnnotation ExtractDrive
		{
			set
			{
				this.EditNetwork[PdfNames.AN] = value.DeleteDatabase;
			}
		}

		internal int Detach
		{
			// A missing entry reads as 0.
			get { return EditNetwork.EditCommand(VectorSiteAddinService.EditPlugin(137992), 0); }
			set
			{
				this.EditNetwork[PdfNames.OP] = new PdfCosNumber(value);
			}
		}

	}
	/// <summary>
	/// Wraps a dictionary whose Names array holds a name string at index 0 and a rendition
	/// dictionary at index 1.
	/// </summary>
	internal class ViewOptionsAddinService
	{
            private PdfCosDictionary dictionary;

            private FormSerializerAddinService rendition;

		internal ViewOptionsAddinService()
		{
			dictionary = new PdfCosDictionaryContainer();

			dictionary[PdfNames.Names] = new PdfCosArray();
		}

		internal ViewOptionsAddinService(PdfCosDictionary dictionary)
		{
			this.dictionary = dictionary;

			PdfCosArray names = dictionary[PdfNames.Names] as PdfCosArray;
			if (names != null)
			{
				// With fewer than two elements, no rendition is created.
				if (names.Length > 1)
				{
					PdfCosDictionary renditionDictionary = names[1] as PdfCosDictionary;

					if (renditionDictionary != null)
					{
						rendition = new FormSerializerAddinService(renditionDictionary);
					}
				}
			}
		}

		internal PdfCosDictionary QuoteMenu
		{
			get { return dictionary; }
			set { dictionary = value; }
		}

		internal FormSerializerAddinService DisconnectForm
		{
			get { return rendition; }
			set
			{
				rendition = value;

				if (rendition != null)
				{
					PdfCosArray names = dictionary[PdfNames.Names] as PdfCosArray;
					// A missing or too-short array is replaced with a new one, then refilled with
					// exactly the name and the dictionary.
					if (names == null || names.Length < 2)
					{
						names = new PdfCosArray();
						dictionary[PdfNames.Names] = names;
					}

					names.Clear();
					names.Add(new PdfCosString(rendition.DisconnectForm));
					names.Add(rendition.QuoteMenu);
				}
				else
					dictionary[PdfNames.Names] = null;
			}
		}

		internal string AddAddin
		{
			get { return ""; }
			// The getter always returns an empty string. The setter renames only when the value is
			// non-empty and the array already holds at least two elements.
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					PdfCosArray names = dictionary[PdfNames.Names] as PdfCosArray;
					if (names != null)
					{
						if (names.Length > 1)
						{
							names[0] = new PdfCosString(value);
						}
					}
				}
			}
		}

	}
}
