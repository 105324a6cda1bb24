/*
 * Holds a PDF metadata stream and rebuilds its XML from a PdfDocumentInformation. The public
 * constructor creates a fresh stream, and the internal constructor wraps one that already exists.
 * Metadata reads or replaces the raw UTF-8 bytes directly. InternalUpdate parses the current bytes
 * and ensures that the root, the RDF container and several description nodes exist. It fills them
 * through the Process* helpers, adds PDF/UA or PDF/A data when the flags ask for it, and writes
 * the tree back to the unfiltered stream. Element and attribute names come from numbered
 * ClientSettings.CloneDirectory lookups and are interned through a new XmlNameCache on each
 * update.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;

namespace MivaFen
{
	public class PdfXmpMetadata
	{
		#region private fields

		/// <summary>
		/// The COS stream that owns the metadata bytes. The CosStream property exposes it so it can
		/// be attached to a document, and both Metadata and InternalUpdate rewrite its
		/// InternalStream in place.
		/// </summary>
		private PdfCosStream m_stream;
		/// <summary>
		/// When true, InternalUpdate adds a PDF/A identification block, or refreshes an existing
		/// one, using m_part and m_conformanceLevel.
		/// </summary>
		private bool m_pdfa;
		/// <summary>
		/// Part value for the PDF/A block. The public constructor gives it a default, but it stays
		/// null when the internal constructor is used, unless PdfAPart sets it.
		/// </summary>
		private string m_part;
		private string m_conformanceLevel;
		/// <summary>
		/// When true, InternalUpdate adds or refreshes a PDF/UA description that carries
		/// m_pdfuaPart.
		/// </summary>
		private bool m_pdfua;
		private const string sm_pdfaDescriptionTemplate =
			"<rdf:Description rdf:about=\"\"\r\n" +
			"    xmlns:pdfaExtension=\"http://www.aiim.org/pdfa/ns/extension/\"    xmlns:pdfaSchema=\"http://www.aiim.org/pdfa/ns/schema#\"    xmlns:pdfaProperty=\"http://www.aiim.org/pdfa/ns/property#\">\r\n" +
			"<pdfaExtension:schemas>\r\n" +
			"   <rdf:Bag>\r\n" +
			"      <rdf:li rdf:parseType=\"Resource\">\r\n" +
			"         <pdfaSchema:namespaceURI>http://ns.adobe.com/pdf/1.3/</pdfaSchema:namespaceURI>\r\n" +
			"         <pdfaSchema:prefix>pdf</pdfaSchema:prefix>\r\n" +
			"         <pdfaSchema:schema>Adobe PDF Schema</pdfaSchema:schema>\r\n" +
			"         <pdfaSchema:property>\r\n" +
			"            <rdf:Seq>\r\n" +
			"               <rdf:li rdf:parseType=\"Resource\">\r\n" +
			"                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
			"                  <pdfaProperty:description>A name object indicating whether the document has been modified to include trapping information</pdfaProperty:description>\r\n" +
			"                  <pdfaProperty:name>Trapped</pdfaProperty:name>\r\n" +
			"                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
			"               </rdf:li>\r\n" +
			"            </rdf:Seq>\r\n" +
			"         </pdfaSchema:property>\r\n" +
			"      </rdf:li>\r\n" +
			"      <rdf:li rdf:parseType=\"Resource\">\r\n" +
			"         <pdfaSchema:namespaceURI>http://ns.adobe.com/xap/1.0/mm/</pdfaSchema:namespaceURI>\r\n" +
			"         <pdfaSchema:prefix>xmpMM</pdfaSchema:prefix>\r\n" +
			"         <pdfaSchema:schema>XMP Media Management Schema</pdfaSchema:schema>\r\n" +
			"         <pdfaSchema:property>\r\n" +
			"            <rdf:Seq>\r\n" +
			"               <rdf:li rdf:parseType=\"Resource\">\r\n" +
			"                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
			"                  <pdfaProperty:description>UUID based identifier for specific incarnation of a document</pdfaProperty:description>\r\n" +
			"                  <pdfaProperty:name>InstanceID</pdfaProperty:name>\r\n" +
			"                  <pdfaProperty:valueType>URI</pdfaProperty:valueType>\r\n" +
			"               </rdf:li>\r\n" +
			"            </rdf:Seq>\r\n" +
			"         </pdfaSchema:property>\r\n" +
			"      </rdf:li>\r\n" +
			"      <rdf:li rdf:parseType=\"Resource\">\r\n" +
			"         <pdfaSchema:namespaceURI>http://www.aiim.org/pdfa/ns/id/</pdfaSchema:namespaceURI>\r\n" +
			"         <pdfaSchema:prefix>pdfaid</pdfaSchema:prefix>\r\n" +
			"         <pdfaSchema:schema>PDF/A ID Schema</pdfaSchema:schema>\r\n" +
			"         <pdfaSchema:property>\r\n" +
			"            <rdf:Seq>\r\n" +
			"               <rdf:li rdf:parseType=\"Resource\">\r\n" +
			"                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
			"                  <pdfaProperty:description>Part of PDF/A standard</pdfaProperty:description>\r\n" +
			"                  <pdfaProperty:name>part</pdfaProperty:name>\r\n" +
			"                  <pdfaProperty:valueType>Integer</pdfaProperty:valueType>\r\n" +
			"               </rdf:li>\r\n" +
			"               <rdf:li rdf:parseType=\"Resource\">\r\n" +
			"                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
			"                  <pdfaProperty:description>Amendment of PDF/A standard</pdfaProperty:description>\r\n" +
			"                  <pdfaProperty:name>amd</pdfaProperty:name>\r\n" +
			"                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
			"               </rdf:li>\r\n" +
			"               <rdf:li rdf:parseType=\"Resource\">\r\n" +
			"                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n" +
			"                  <pdfaProperty:description>Conformance level of PDF/A standard</pdfaProperty:description>\r\n" +
			"                  <pdfaProperty:name>conformance</pdfaProperty:name>\r\n" +
			"                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n" +
			"               </rdf:li>\r\n" +
			"            </rdf:Seq>\r\n" +
			"         </pdfaSchema:property>\r\n" +
			"      </rdf:li>\r\n" +
			"   </rdf:Bag>\r\n" +
			"</pdfaExtension:schemas>\r\n" +
			"</rdf:Description>\r\n" +
			"<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\r\n" +
			"    <pdfaid:part>{0}</pdfaid:part>\r\n" +
			"    <pdfaid:conformance>{1}</pdfaid:conformance>\r\n" +
			"</rdf:Description>\r\n";

		/// <summary>
		/// Written as element content by ProcessPdfUA. It stays null until PdfUAPart sets it, and
		/// then the element is written with null content.
		/// </summary>
		private string m_pdfuaPart;
		private string m_customValue1;
		private string m_customValue2;
		private const string sm_pdfuaDescriptionTemplate =
			"<rdf:Description rdf:about=\"\" xmlns:pdfuaid=\"http://www.aiim.org/pdfua/ns/id/\">\r\n" +
			"    <pdfuaid:part>{0}</pdfuaid:part>\r\n" +
			"</rdf:Description>\r\n";

		#endregion private fields
		#region public methods

		/// <summary>
		/// Creates an empty metadata stream. The PDF/A part and conformance defaults are seeded
		/// here, so a later InternalUpdate with PdfA set has values even if the caller never
		/// assigns them.
		/// </summary>
		public PdfXmpMetadata()
		{
			m_stream = new PdfCosStream();
			// Marks the dictionary with the Type and Subtype entries that identify it as an XML
			// metadata stream.
			m_stream[PdfNames.Type] = PdfNames.Metadata;
			m_stream[PdfNames.Subtype] = PdfNames.XML;
			// An empty block stream makes InternalStream.Length zero, so the first InternalUpdate
			// builds the whole tree from scratch instead of parsing.
			m_stream.InternalStream = new PdfBlockStream();
			m_part = MivaFen.Mono.ClientSettings.CloneDirectory(12249);
			m_conformanceLevel = MivaFen.Mono.ClientSettings.CloneDirectory(12252);
		}

		#endregion public methods
		#region internal constructors

		/// <summary>
		/// Wraps a stream read from an existing file. No defaults are set here, so the PDF/A part
		/// and conformance stay null until they are assigned.
		/// </summary>
		internal PdfXmpMetadata(PdfCosStream stream)
		{
			m_stream = stream;
		}

		#endregion internal constructors
		#region internal properties

		/// <summary>
		/// Gives other parts of the library the underlying stream, so it can be stored as the
		/// document's metadata object.
		/// </summary>
		internal PdfCosStream CosStream
		{
			get
			{
				return m_stream;
			}
		}

		/// <summary>
		/// Only read by InternalUpdate, so a change takes effect on the next update.
		/// </summary>
		internal bool PdfA
		{
			get
			{
				return m_pdfa;
			}
			set
			{
				m_pdfa = value;
			}
		}

		/// <summary>
		/// Passed as the first format argument when a new PDF/A block is created, and written as
		/// element content when an existing extension node is refreshed.
		/// </summary>
		internal string PdfAPart
		{
			get
			{
				return m_part;
			}
			set
			{
				m_part = value;
			}
		}

		internal string PdfAConformance
		{
			get
			{
				return m_conformanceLevel;
			}
			set
			{
				m_conformanceLevel = value;
			}
		}

		/// <summary>
		/// Only read by InternalUpdate, which adds the PDF/UA description when this is true.
		/// </summary>
		internal bool PdfUA
		{
			get
			{
				return m_pdfua;
			}
			set
			{
				m_pdfua = value;
			}
		}

		internal string PdfUAPart
		{
			get
			{
				return m_pdfuaPart;
			}
			set
			{
				m_pdfuaPart = value;
			}
		}

		internal string CustomValue1
		{
			get
			{
				return m_customValue1;
			}
			set
			{
				m_customValue1 = value;
			}
		}

		internal string CustomValue2
		{
			get
			{
				return m_customValue2;
			}
			set
			{
				m_customValue2 = value;
			}
		}

		#endregion internal properties
		#region public properties

		/// <summary>
		/// Direct access to the metadata text, bypassing the node handling of InternalUpdate.
		/// </summary>
		public string Metadata
		{
			get
			{
				// DecodedStream gives the bytes after any filter on the stream is undone, so the
				// text is readable even when the stored data is compressed.
				var stream = m_stream.DecodedStream as PdfBlockStream;

				byte[] array = stream.ToArray();
				return System.Text.Encoding.UTF8.GetString(array, 0, array.Length);
			}
			set
			{
				// A null value is treated as empty text, which leaves a zero-length stream.
				if (value == null)
				{
					value = "";
				}

				byte[] array = System.Text.Encoding.UTF8.GetBytes(value);
				// The bytes below are written unencoded, so the Filter entry is removed; otherwise
				// a reader would try to decode plain text with the old filter.
				m_stream[PdfNames.Filter] = null;
				// Truncating first matters: writing 3 bytes over a 10-byte stream without it would
				// leave 7 stale bytes at the end.
				m_stream.InternalStream.SetLength(0);
				m_stream.InternalStream.Write(array, 0, array.Length);
			}
		}

		#endregion public properties
		#region internal methods

		/// <summary>
		/// Rebuilds the metadata XML from documentInformation and the PDF/A and PDF/UA settings.
		/// Existing nodes are found and updated in place, so repeated calls refresh values instead
		/// of adding duplicates. Any exception is caught and discarded, so this never throws to its
		/// caller, but the stream may then hold only part of the output.
		/// </summary>
		internal void InternalUpdate(PdfDocumentInformation documentInformation)
		{
			// inputDocument ends up as the tree that gets saved. outputDocument only holds the
			// parsed stream until it is adopted or nested.
			XmlDocument inputDocument = new XmlDocument();
			XmlDocument outputDocument = new XmlDocument();

			try
			{
				// One name cache serves every node built during this update, so equal names
				// resolve through the same cache.
				var nameCache = new XmlNameCache();
				// An empty stream skips parsing, and the tree is then built entirely from new
				// nodes below.
				if (m_stream.InternalStream.Length > 0)
				{
					outputDocument.Load(m_stream.DecodedStream);

					if (outputDocument.Root != null)
					{
						// If the parsed root already has the expected local name, the parsed tree
						// is used as is. Clearing outputDocument stops it from being nested again
						// below.
						if (outputDocument.Root.Name.LocalName == MivaFen.Mono.ClientSettings.CloneDirectory(2052))
						{
							inputDocument = outputDocument;
							outputDocument = null;
						}
					}
				}

				// This runs when nothing was parsed or when the parsed root had another name. A
				// new root is created, and a parsed root with another name becomes its child, so
				// its content is kept.
				if (inputDocument.Root == null)
				{
					inputDocument.Root = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2067)));
					inputDocument.Root.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2086))] =
						MivaFen.Mono.ClientSettings.CloneDirectory(2101);
					inputDocument.Root.XmlNamespace = nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2086));

					if (outputDocument != null)
					{
						if (outputDocument.Root != null)
						{
							inputDocument.Root.ChildNodes.Add(outputDocument.Root);
							outputDocument.Root.ParentNode = inputDocument.Root;
							outputDocument = null;
						}
					}
				}

				// Finds the RDF container under the root, or creates it with its namespace
				// attribute. Every description node below is then added to this container.
				XmlNode rdfNode = inputDocument.Root.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(2130)});
				if (rdfNode == null)
				{
					rdfNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2130)));
					rdfNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2145))] =
						MivaFen.Mono.ClientSettings.CloneDirectory(2164);
					rdfNode.XmlNamespace = nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2145));
					inputDocument.Root.ChildNodes.Add(rdfNode);
					rdfNode.ParentNode = inputDocument.Root;
				}

				// Search the document info description node
				XmlNode descriptionNode = rdfNode.SelectSingleNode(MivaFen.Mono.ClientSettings.CloneDirectory(2251),
					MivaFen.Mono.ClientSettings.CloneDirectory(2282), null);
				// On a miss, a new description node is created. Its 2282 attribute is the same key
				// the lookup above uses, so later updates find it again. The child format node is
				// added only on creation, so an existing node keeps whatever format entry it had.
				if (descriptionNode == null)
				{
					descriptionNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2251)));
					descriptionNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2299))] = "";
					descriptionNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2282))] =
						MivaFen.Mono.ClientSettings.CloneDirectory(2318);
					rdfNode.ChildNodes.Add(descriptionNode);
					descriptionNode.ParentNode = rdfNode;
					var formatNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2383)));
					formatNode.Content = MivaFen.Mono.ClientSettings.CloneDirectory(2402);
					descriptionNode.ChildNodes.Add(formatNode);
					formatNode.ParentNode = descriptionNode;
				}

				// Fills title, description, subject and creator under the node found or created
				// above.
				ProcessBaseEntries(descriptionNode, nameCache, documentInformation);

				// The PDF and XMP description nodes follow the same find-or-create pattern, each
				// keyed by its own attribute string.
				XmlNode pdfNode = rdfNode.SelectSingleNode(MivaFen.Mono.ClientSettings.CloneDirectory(2251),
					MivaFen.Mono.ClientSettings.CloneDirectory(2433), null);
				if (pdfNode == null)
				{
					pdfNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2251)));
					pdfNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2299))] = "";
					pdfNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2433))] =
						MivaFen.Mono.ClientSettings.CloneDirectory(2452);
					rdfNode.ChildNodes.Add(pdfNode);
					pdfNode.ParentNode = rdfNode;
				}

				ProcessPdfEntries(pdfNode, nameCache, documentInformation);

				XmlNode xmpNode = rdfNode.SelectSingleNode(MivaFen.Mono.ClientSettings.CloneDirectory(2251),
					MivaFen.Mono.ClientSettings.CloneDirectory(2509), null);
				if (xmpNode == null)
				{
					xmpNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2251)));
					xmpNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2299))] = "";
					xmpNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2509))] =
						MivaFen.Mono.ClientSettings.CloneDirectory(2528);
					rdfNode.ChildNodes.Add(xmpNode);
					xmpNode.ParentNode = rdfNode;
				}

				ProcessXmpEntries(xmpNode, nameCache, documentInformation);

				// The PDF/UA node is touched only when the flag is set. Clearing the flag later
				// does not remove a node written by an earlier update.
				if (m_pdfua)
				{
					XmlNode pdfuaNode = rdfNode.SelectSingleNode(MivaFen.Mono.ClientSettings.CloneDirectory(2251),
						MivaFen.Mono.ClientSettings.CloneDirectory(2585), null);
					if (pdfuaNode == null)
					{
						pdfuaNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2251)));
						pdfuaNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2299))] = "";
						pdfuaNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(2585))] =
							MivaFen.Mono.ClientSettings.CloneDirectory(2612);
						rdfNode.ChildNodes.Add(pdfuaNode);
						pdfuaNode.ParentNode = rdfNode;
					}

					ProcessPdfUA(pdfuaNode, nameCache);
				}

				// With an existing extension node, its fields are refreshed in place. Without one,
				// a new raw block is formatted from part and conformance.
				if (m_pdfa)
				{
					XmlNode extensionNode = rdfNode.SelectSingleNode(MivaFen.Mono.ClientSettings.CloneDirectory(2251),
						MivaFen.Mono.ClientSettings.CloneDirectory(2677), null);

					if (extensionNode != null)
					{
						XmlNode pdfaIdNode = rdfNode.SelectSingleNode(MivaFen.Mono.ClientSettings.CloneDirectory(2251),
							MivaFen.Mono.ClientSettings.CloneDirectory(2716), null);
						if (pdfaIdNode != null)
						{
							// A separate identification node is removed so that the extension
							// node, refreshed next, is the one carrying part and conformance. The
							// check keeps the node from removing itself when both lookups return
							// the same node.
							if (pdfaIdNode != extensionNode)
							{
								bool result = rdfNode.ChildNodes.Remove(pdfaIdNode);
							}
						}

						ProcessPdfAExtension(extensionNode, nameCache);
					}
					else
					{
						// The raw node takes its text from string.Format with part as {0} and
						// conformance as {1}. Null values are formatted as empty text.
						extensionNode =
							new XmlRawNode(string.Format(MivaFen.Mono.ClientSettings.CloneDirectory(2741), m_part, m_conformanceLevel));

						rdfNode.ChildNodes.Add(extensionNode);
						extensionNode.ParentNode = rdfNode;
					}
				}

				// Set stream metadata

				m_stream[PdfNames.Filter] = null;
				// The Filter entry is cleared and the stream truncated before anything is written,
				// for the same reasons as in the Metadata setter.
				m_stream.InternalStream.SetLength(0);

				// Writes a numbered lookup string to the stream ahead of the XML. A matching
				// trailer is written after it.
				MivaFen.Mono.BookmarkInvoker.CloneDirectory(m_stream.InternalStream,
					MivaFen.Mono.ClientSettings.CloneDirectory(10177));

				// The XML is written as indented UTF-8 without an XML declaration. Character
				// checking is off, so document information text is not rejected by the writer's
				// character validation.
				var settings = new System.Xml.XmlWriterSettings();
				settings.Encoding = Encoding.UTF8;
				settings.Indent = true;
				settings.CheckCharacters = false;
				settings.OmitXmlDeclaration = true;

				// The writer goes straight onto InternalStream, after the bytes written just
				// above.
				var writer = System.Xml.XmlWriter.Create(m_stream.InternalStream, settings);
				inputDocument.Root.Save(writer);
				// Flush pushes the writer's buffered output into the stream. Without it, the
				// trailer below could land ahead of the XML.
				writer.Flush();

				MivaFen.Mono.BookmarkInvoker.CloneDirectory(m_stream.InternalStream,
					MivaFen.Mono.ClientSettings.CloneDirectory(10282));
			}
			catch
			{
			}
		}

		#endregion internal methods
		#region private methods

		/// <summary>
		/// Rebuilds the title, description, subject and creator entries under parentNode. Each
		/// entry is found or created, and its children are cleared before new ones are added, so
		/// repeated updates replace values rather than stacking them.
		/// </summary>
		private void ProcessBaseEntries(XmlNode parentNode, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
		{
			XmlNode titleNode = parentNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10325)});
			if (titleNode == null)
			{
				titleNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10325)));
				parentNode.ChildNodes.Add(titleNode);
				titleNode.ParentNode = parentNode;
			}
			// Clearing removes every earlier alternative, leaving exactly one item holding the
			// current Title.
			titleNode.ChildNodes.Clear();

			XmlNode altNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10342)));
			titleNode.ChildNodes.Add(altNode);
			altNode.ParentNode = titleNode;

			XmlNode titleContentNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10357)));
			altNode.ChildNodes.Add(titleContentNode);
			titleContentNode.ParentNode = altNode;

			titleContentNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10370))] = MivaFen.Mono.ClientSettings.CloneDirectory(10387);
			titleContentNode.Content = documentInformation.Title;

			// The description entry reuses the same alternative and item names and the same item
			// attribute as the title, and holds Subject.
			XmlNode descriptionNode = parentNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10406)});
			if (descriptionNode == null)
			{
				descriptionNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10406)));
				parentNode.ChildNodes.Add(descriptionNode);
				descriptionNode.ParentNode = parentNode;
			}
			descriptionNode.ChildNodes.Clear();

			altNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10342)));
			descriptionNode.ChildNodes.Add(altNode);
			altNode.ParentNode = descriptionNode;

			titleContentNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10357)));
			altNode.ChildNodes.Add(titleContentNode);
			titleContentNode.ParentNode = altNode;

			titleContentNode.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10370))] = MivaFen.Mono.ClientSettings.CloneDirectory(10387);
			titleContentNode.Content = documentInformation.Subject;

			// The subject list is rebuilt only when Keywords is not empty. With empty Keywords, an
			// existing subject entry is left as it was.
			if (documentInformation.Keywords.Length > 0)
			{
				XmlNode subjectNode = parentNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10435)});
				if (subjectNode == null)
				{
					subjectNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10435)));
					parentNode.ChildNodes.Add(subjectNode);
					subjectNode.ParentNode = parentNode;
				}
				subjectNode.ChildNodes.Clear();

				XmlNode bagNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10456)));
				subjectNode.ChildNodes.Add(bagNode);
				bagNode.ParentNode = subjectNode;

				// Both commas and semicolons separate keywords, and each part is trimmed. "a, b;c"
				// gives three items "a", "b" and "c", while "a,,b" also gives an empty middle
				// item, because empty parts are kept.
				string[] keywordsArray = documentInformation.Keywords.Split(new char[] {',', ';'});
				for (int index = 0; index < keywordsArray.Length; index++)
				{
					titleContentNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10357)));
					bagNode.ChildNodes.Add(titleContentNode);
					titleContentNode.ParentNode = bagNode;
					titleContentNode.Content = keywordsArray[index].Trim();
				}
			}

			// The creator entry always holds a single ordered item with the Author text.
			XmlNode creatorNode = parentNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10471)});
			if (creatorNode == null)
			{
				creatorNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10471)));
				parentNode.ChildNodes.Add(creatorNode);
				creatorNode.ParentNode = parentNode;
			}
			creatorNode.ChildNodes.Clear();

			XmlNode seqNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10492)));
			creatorNode.ChildNodes.Add(seqNode);
			seqNode.ParentNode = creatorNode;

			titleContentNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10357)));
			seqNode.ChildNodes.Add(titleContentNode);
			titleContentNode.ParentNode = seqNode;

			titleContentNode.Content = documentInformation.Author;
		}

		/// <summary>
		/// Sets the keywords and producer elements under the PDF description node, creating each
		/// one on first use.
		/// </summary>
		private void ProcessPdfEntries(XmlNode pdfNode, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
		{
			var keywordsNode = pdfNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10507)});
			if (keywordsNode == null)
			{
				keywordsNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10507)));
				pdfNode.ChildNodes.Add(keywordsNode);
				keywordsNode.ParentNode = pdfNode;
			}

			// Keywords are stored here as the raw string, unlike the split list in
			// ProcessBaseEntries.
			keywordsNode.Content = documentInformation.Keywords;

			var producerNode = pdfNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10532)});
			if (producerNode == null)
			{
				producerNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10532)));
				pdfNode.ChildNodes.Add(producerNode);
				producerNode.ParentNode = pdfNode;
			}

			producerNode.Content = documentInformation.Producer;
		}

		/// <summary>
		/// Sets the creator tool and the creation and modification dates under the XMP description
		/// node, creating each element on first use.
		/// </summary>
		private void ProcessXmpEntries(XmlNode xmpNode, XmlNameCache nameCache,
			PdfDocumentInformation documentInformation)
		{
			var creatorToolNode = xmpNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10557)});
			if (creatorToolNode == null)
			{
				creatorToolNode = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10557)));
				xmpNode.ChildNodes.Add(creatorToolNode);
				creatorToolNode.ParentNode = xmpNode;
			}

			creatorToolNode.Content = documentInformation.Creator;

			var creationDate = xmpNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10588)});
			if (creationDate == null)
			{
				creationDate = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10588)));
				xmpNode.ChildNodes.Add(creationDate);
				creationDate.ParentNode = xmpNode;
			}

			// Dates are turned into text by ControlContext.UncheckNode before being stored as
			// element content.
			creationDate.Content = MivaFen.Mono.ControlContext.UncheckNode(documentInformation.CreationDate);

			var modifyDate = xmpNode.SelectSingleNode(new[] {MivaFen.Mono.ClientSettings.CloneDirectory(10617)});
			if (modifyDate == null)
			{
				modifyDate = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10617)));
				xmpNode.ChildNodes.Add(modifyDate);
				modifyDate.ParentNode = xmpNode;
			}

			modifyDate.Content = MivaFen.Mono.ControlContext.UncheckNode(documentInformation.ModifyDate);
		}

		/// <summary>
		/// Writes the attribute and the part element of the PDF/UA description. The attribute value
		/// 2612 is the same one given to the node when InternalUpdate creates it.
		/// </summary>
		private void ProcessPdfUA(XmlNode parentNode, XmlNameCache nameCache)
		{
			SetNodeAttribute(parentNode, MivaFen.Mono.ClientSettings.CloneDirectory(10646), MivaFen.Mono.ClientSettings.CloneDirectory(2612), nameCache);
			XmlNode partNode = SetElementContent(parentNode, MivaFen.Mono.ClientSettings.CloneDirectory(10661), m_pdfuaPart, nameCache);
		}

		/// <summary>
		/// Refreshes an existing PDF/A extension node: three attributes, then the part and
		/// conformance elements from the current fields.
		/// </summary>
		private void ProcessPdfAExtension(XmlNode parentNode, XmlNameCache nameCache)
		{
			SetNodeAttribute(parentNode, MivaFen.Mono.ClientSettings.CloneDirectory(10686), MivaFen.Mono.ClientSettings.CloneDirectory(10699), nameCache);
			SetNodeAttribute(parentNode, MivaFen.Mono.ClientSettings.CloneDirectory(10762), MivaFen.Mono.ClientSettings.CloneDirectory(10783), nameCache);
			SetNodeAttribute(parentNode, MivaFen.Mono.ClientSettings.CloneDirectory(10854), MivaFen.Mono.ClientSettings.CloneDirectory(10879), nameCache);
			SetElementContent(parentNode, MivaFen.Mono.ClientSettings.CloneDirectory(10954), m_part, nameCache);
			SetElementContent(parentNode, MivaFen.Mono.ClientSettings.CloneDirectory(10977), m_conformanceLevel, nameCache);
			// Only ensures that this child exists. Its content is never set here, so a newly
			// created one stays empty.
			GetOrCreateNode(parentNode, MivaFen.Mono.ClientSettings.CloneDirectory(11014), nameCache);
		}

		/// <summary>
		/// The stored attribute key is the 11057 lookup string with attributeName appended,
		/// interned through the cache. Whatever it held before, the attribute equals attributeValue
		/// afterwards; the comparison only skips a write when the value is already the same.
		/// </summary>
		private void SetNodeAttribute(XmlNode parentNode, string attributeName, string attributeValue, XmlNameCache nameCache)
		{
			var name = nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(11057) + attributeName);
			if (parentNode.Attributes.ContainsKey(name))
			{
				if (parentNode.Attributes[name] != attributeValue)
				{
					parentNode.Attributes[name] = attributeValue;
				}
			}
			else
			{
				parentNode.Attributes[name] = attributeValue;
			}
		}

		/// <summary>
		/// Returns the first child matching searchPath, or appends a new child with that name and
		/// links its ParentNode. Repeated calls with the same path return the same node.
		/// </summary>
		private XmlNode GetOrCreateNode(XmlNode parentNode, string searchPath, XmlNameCache nameCache)
		{
			XmlNode retVal = parentNode.SelectSingleNode(new[] {searchPath});
			if (retVal == null)
			{
				retVal = new XmlNode(nameCache.GetName(searchPath));
				parentNode.ChildNodes.Add(retVal);
				retVal.ParentNode = parentNode;
			}

			return retVal;
		}

		/// <summary>
		/// Overwrites the content of the found or created node. A null text leaves the node with
		/// null content.
		/// </summary>
		private XmlNode SetElementContent(XmlNode parentNode, string searchPath, string text, XmlNameCache nameCache)
		{
			XmlNode node = GetOrCreateNode(parentNode, searchPath, nameCache);
			node.Content = text;
			return node;
		}

		/// <summary>
		/// Ensures a bag under schemasNode and adds or refreshes three schema entries in its
		/// children, in the order PDF, media management and PDF/A identification.
		/// </summary>
		private void AddExtensionSchemas(XmlNode schemasNode, XmlNameCache nameCache)
		{
			XmlNode bagNode = GetOrCreateNode(schemasNode, MivaFen.Mono.ClientSettings.CloneDirectory(10456), nameCache);
			AddPdfSchema(bagNode.ChildNodes, nameCache);
			AddMediaManagementSchema(bagNode.ChildNodes, nameCache);
			AddPdfAIdSchema(bagNode.ChildNodes, nameCache);
		}

		/// <summary>
		/// ScanPdfUANode reuses an entry whose 11070 child already holds the value 2452, so calling
		/// this again refreshes that entry instead of adding another.
		/// </summary>
		private void AddPdfSchema(List<XmlNode> schemaItems, XmlNameCache nameCache)
		{
			XmlNode schemaNode = ScanPdfUANode(schemaItems, MivaFen.Mono.ClientSettings.CloneDirectory(11070),
				MivaFen.Mono.ClientSettings.CloneDirectory(2452), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11070), MivaFen.Mono.ClientSettings.CloneDirectory(2452), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11117), MivaFen.Mono.ClientSettings.CloneDirectory(11152), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11159), MivaFen.Mono.ClientSettings.CloneDirectory(11194), nameCache);
			XmlNode propertyNode = GetOrCreateNode(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11227), nameCache);
			XmlNode seqNode = GetOrCreateNode(propertyNode, MivaFen.Mono.ClientSettings.CloneDirectory(10492), nameCache);
			AddSchemaProperty(seqNode.ChildNodes, MivaFen.Mono.ClientSettings.CloneDirectory(11266), MivaFen.Mono.ClientSettings.CloneDirectory(11281),
				MivaFen.Mono.ClientSettings.CloneDirectory(11298), MivaFen.Mono.ClientSettings.CloneDirectory(11490), nameCache);
		}

		private void AddMediaManagementSchema(List<XmlNode> schemaItems, XmlNameCache nameCache)
		{
			XmlNode schemaNode = ScanPdfUANode(schemaItems, MivaFen.Mono.ClientSettings.CloneDirectory(11070),
				MivaFen.Mono.ClientSettings.CloneDirectory(11499), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11070), MivaFen.Mono.ClientSettings.CloneDirectory(11499), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11117), MivaFen.Mono.ClientSettings.CloneDirectory(11562), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11159), MivaFen.Mono.ClientSettings.CloneDirectory(11573), nameCache);
			XmlNode propertyNode = GetOrCreateNode(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11227), nameCache);
			XmlNode seqNode = GetOrCreateNode(propertyNode, MivaFen.Mono.ClientSettings.CloneDirectory(10492), nameCache);
			AddSchemaProperty(seqNode.ChildNodes, MivaFen.Mono.ClientSettings.CloneDirectory(11628), MivaFen.Mono.ClientSettings.CloneDirectory(11281),
				MivaFen.Mono.ClientSettings.CloneDirectory(11649), MivaFen.Mono.ClientSettings.CloneDirectory(11770), nameCache);
		}

		/// <summary>
		/// Adds three properties to one ordered list, and each is matched by its name element, so
		/// repeated calls keep three entries.
		/// </summary>
		private void AddPdfAIdSchema(List<XmlNode> schemaItems, XmlNameCache nameCache)
		{
			XmlNode schemaNode = ScanPdfUANode(schemaItems, MivaFen.Mono.ClientSettings.CloneDirectory(11070),
				MivaFen.Mono.ClientSettings.CloneDirectory(10699), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11070), MivaFen.Mono.ClientSettings.CloneDirectory(10699), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11117), MivaFen.Mono.ClientSettings.CloneDirectory(10686), nameCache);
			SetElementContent(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11159), MivaFen.Mono.ClientSettings.CloneDirectory(11777), nameCache);
			XmlNode propertyNode = GetOrCreateNode(schemaNode, MivaFen.Mono.ClientSettings.CloneDirectory(11227), nameCache);
			XmlNode seqNode = GetOrCreateNode(propertyNode, MivaFen.Mono.ClientSettings.CloneDirectory(10492), nameCache);
			AddSchemaProperty(seqNode.ChildNodes, MivaFen.Mono.ClientSettings.CloneDirectory(11808), MivaFen.Mono.ClientSettings.CloneDirectory(11281),
				MivaFen.Mono.ClientSettings.CloneDirectory(11817), MivaFen.Mono.ClientSettings.CloneDirectory(11862), nameCache);
			AddSchemaProperty(seqNode.ChildNodes, MivaFen.Mono.ClientSettings.CloneDirectory(11877), MivaFen.Mono.ClientSettings.CloneDirectory(11281),
				MivaFen.Mono.ClientSettings.CloneDirectory(11884), MivaFen.Mono.ClientSettings.CloneDirectory(11490), nameCache);
			AddSchemaProperty(seqNode.ChildNodes, MivaFen.Mono.ClientSettings.CloneDirectory(11939), MivaFen.Mono.ClientSettings.CloneDirectory(11281),
				MivaFen.Mono.ClientSettings.CloneDirectory(11962), MivaFen.Mono.ClientSettings.CloneDirectory(11490), nameCache);
		}

		/// <summary>
		/// Finds the property entry whose name element equals name, or creates one. On creation,
		/// the four elements are appended in call order: category, description, name, value type.
		/// </summary>
		private void AddSchemaProperty(List<XmlNode> properties, string name, string category, string description, string valueType, XmlNameCache nameCache)
		{
			XmlNode propertyNode = ScanPdfUANode(properties, MivaFen.Mono.ClientSettings.CloneDirectory(12033), name, nameCache);
			SetElementContent(propertyNode, MivaFen.Mono.ClientSettings.CloneDirectory(12068), category, nameCache);
			SetElementContent(propertyNode, MivaFen.Mono.ClientSettings.CloneDirectory(12111), description, nameCache);
			SetElementContent(propertyNode, MivaFen.Mono.ClientSettings.CloneDirectory(12033), name, nameCache);
			SetElementContent(propertyNode, MivaFen.Mono.ClientSettings.CloneDirectory(12160), valueType, nameCache);
		}

		/// <summary>
		/// Returns the first item in cache that has a child at prefix whose content equals pdfuaid.
		/// On no match, a new item is created and added to cache, so the caller always gets a node.
		/// </summary>
		private XmlNode ScanPdfUANode(List<XmlNode> cache, string prefix, string pdfuaid, XmlNameCache nameCache)
		{
			XmlNode retVal = null;

			for (int index = 0; index < cache.Count; index++)
			{
				XmlNode node = cache[index].SelectSingleNode(new[] {prefix});
				if (node != null)
				{
					// Only the first match is used, because the loop stops here. Later items with
					// the same content are left untouched.
					if (node.Content == pdfuaid)
					{
						retVal = cache[index];
						break;
					}
				}
			}

			if (retVal == null)
			{
				retVal = CreateNewPdfUaNode(cache, nameCache);
			}

			return retVal;
		}

		/// <summary>
		/// Creates the item node with its 12205 attribute and appends it to the given list, so it
		/// becomes part of that list's owner's children.
		/// </summary>
		private XmlNode CreateNewPdfUaNode(List<XmlNode> cache, XmlNameCache nameCache)
		{
			XmlNode retVal = new XmlNode(nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(10357)));
			retVal.Attributes[nameCache.GetName(MivaFen.Mono.ClientSettings.CloneDirectory(12205))] =
				MivaFen.Mono.ClientSettings.CloneDirectory(12232);
			cache.Add(retVal);
			return retVal;
		}
		#endregion private methods
	}
}
