/*
 * Keeps a PDF metadata stream of XMP text and rebuilds its XML from the document information on
 * request. The Metadata property reads or replaces the stream bytes directly as UTF-8 text.
 * UpdateMetadata parses any existing XML and merges into it by finding or creating nodes, then
 * writes the whole tree back into the same stream. The Build helpers each take a parent node and a
 * shared XmlNameCache, and they reuse a child that already has the wanted name or key, so values
 * already present are overwritten in place. The PDF/A and PDF/UA flags, parts and conformance must
 * be set before UpdateMetadata runs, because it reads them only then.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.Android;
using System;
using System.Collections.Generic;
using System.Text;

namespace MivaFen
{
	/// <summary>
	/// Represents an XMP metadata object of the PDF document.
	/// </summary>
	public class PdfXmpMetadata
	{
		/// <summary>
		/// Stream dictionary and body for the XMP text; both Metadata and UpdateMetadata truncate
		/// and rewrite its InternalStream.
		/// </summary>
		PdfCosStream m_stream;
		/// <summary>
		/// When true, UpdateMetadata adds or refreshes the PDF/A identification section using
		/// m_pdfAPart and m_pdfAConformance.
		/// </summary>
		bool m_isPdfA;
		/// <summary>
		/// Written into the PDF/A section, either as node content or through the format string of a
		/// newly built raw node. The public constructor gives this and m_pdfAConformance defaults
		/// from FunctionResolver; the internal one leaves both null.
		/// </summary>
		string m_pdfAPart;
		string m_pdfAConformance;
		/// <summary>
		/// When true, UpdateMetadata adds or refreshes a PDF/UA section whose part node gets
		/// m_pdfUaPart, which neither constructor sets.
		/// </summary>
		bool m_isPdfUa;
		const string m_adobeXmpXml = "<rdf:Description rdf:about=\"\"\r\n    xmlns:pdfaExtension=\"http://www.aiim.org/pdfa/ns/extension/\"    xmlns:pdfaSchema=\"http://www.aiim.org/pdfa/ns/schema#\"    xmlns:pdfaProperty=\"http://www.aiim.org/pdfa/ns/property#\">\r\n<pdfaExtension:schemas>\r\n   <rdf:Bag>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/pdf/1.3/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdf</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>Adobe PDF Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>A name object indicating whether the document has been modified to include trapping information</pdfaProperty:description>\r\n                  <pdfaProperty:name>Trapped</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/xap/1.0/mm/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>xmpMM</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>XMP Media Management Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>UUID based identifier for specific incarnation of a document</pdfaProperty:description>\r\n                  <pdfaProperty:name>InstanceID</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>URI</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://www.aiim.org/pdfa/ns/id/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdfaid</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>PDF/A ID Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Part of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>part</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Integer</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Amendment of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>amd</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Conformance level of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>conformance</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n   </rdf:Bag>\r\n</pdfaExtension:schemas>\r\n</rdf:Description>\r\n<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\r\n    <pdfaid:part>{0}</pdfaid:part>\r\n    <pdfaid:conformance>{1}</pdfaid:conformance>\r\n</rdf:Description>\r\n";
		string m_pdfUaPart;
		string m_keywords;
		string m_generatorName;
		const string m_pdfUaXmpXml = "<rdf:Description rdf:about=\"\" xmlns:pdfuaid=\"http://www.aiim.org/pdfua/ns/id/\">\r\n    <pdfuaid:part>{0}</pdfuaid:part>\r\n</rdf:Description>\r\n";

		/// <summary>
		/// Creates new instance of PdfXmpMetadata class.
		/// </summary>
		public PdfXmpMetadata()
		{
			// A new object gets its own empty stream marked as XML metadata, so UpdateMetadata
			// sees length zero and builds the tree from scratch.
			m_stream = new PdfCosStream();
			m_stream[PdfNames.Type] = PdfNames.Metadata;
			m_stream[PdfNames.Subtype] = PdfNames.XML;
			m_stream.InternalStream = new PdfBlockStream();

			// Defaults for the PDF/A values; they reach the output only if IsPdfA is set before
			// UpdateMetadata runs.
			m_pdfAPart = FunctionResolver.OpenNode(12249);
			m_pdfAConformance = FunctionResolver.OpenNode(12252);
		}
		/// <summary>
		/// Wraps a stream read from an existing document. The flags stay false and the part strings
		/// stay null until they are set, and UpdateMetadata then merges into whatever XML the
		/// stream already holds.
		/// </summary>
		internal PdfXmpMetadata(PdfCosStream stream)
		{
			m_stream = stream;
		}
		internal PdfCosStream CosStream
		{
			get
			{
				return m_stream;
			}
		}
		/// <summary>
		/// UpdateMetadata reads this flag when it runs, so setting it afterwards changes nothing
		/// until the next update.
		/// </summary>
		internal bool IsPdfA
		{
			get
			{
				return m_isPdfA;
			}
			set
			{
				m_isPdfA = value;
			}
		}
		internal string PdfAPart
		{
			get
			{
				return m_pdfAPart;
			}
			set
			{
				m_pdfAPart = value;
			}
		}
		internal string PdfAConformance
		{
			get
			{
				return m_pdfAConformance;
			}
			set
			{
				m_pdfAConformance = value;
			}
		}
		internal bool IsPdfUa
		{
			get
			{
				return m_isPdfUa;
			}
			set
			{
				m_isPdfUa = value;
			}
		}
		internal string PdfUaPart
		{
			get
			{
				return m_pdfUaPart;
			}
			set
			{
				m_pdfUaPart = value;
			}
		}
		internal string Keywords
		{
			get
			{
				return m_keywords;
			}
			set
			{
				m_keywords = value;
			}
		}
		internal string GeneratorName
		{
			get
			{
				return m_generatorName;
			}
			set
			{
				m_generatorName = value;
			}
		}
		/// <summary>
		/// Gets or sets the XMP metadata stream content.
		/// </summary>
		public string Metadata
		{
			get
			{
				// Bytes come from DecodedStream, the same source UpdateMetadata parses. They are
				// decoded as UTF-8, matching the encoding the setter and the XML writer use.
				byte[] buffer = (m_stream.DecodedStream as PdfBlockStream).ToArray();
				string metadata = Encoding.UTF8.GetString(buffer, 0, buffer.Length);
				return metadata;
			}
			set
			{
				// Null is stored as an empty body instead of making Encoding.GetBytes throw.
				if (value == null)
				{
					value = "";
				}
				byte[] metadataBuffer = Encoding.UTF8.GetBytes(value);
				// The new bytes are written unencoded, so any Filter entry from a loaded stream is
				// removed; otherwise readers would try to decode plain text with that filter.
				m_stream[PdfNames.Filter] = null;
				// Truncating first keeps the tail of a longer previous body from staying after the
				// new bytes.
				m_stream.InternalStream.SetLength(0);
				m_stream.InternalStream.Write(metadataBuffer, 0, metadataBuffer.Length);
			}
		}
		/// <summary>
		/// Merges the document information into the stream's XMP tree and rewrites the stream. The
		/// steps run in a fixed order: load, ensure the root, ensure the container, refresh three
		/// standard sections, then the optional PDF/UA and PDF/A sections, then serialize.
		/// </summary>
		internal void UpdateMetadata(PdfDocumentInformation info)
		{
			//base xmp XML tree
			XmlDocument baseXmlDoc = new XmlDocument();
			//existing XMP metadata
			XmlDocument loadedXmlDoc = new XmlDocument();
			try
			{
				XmlNameCache nameCache = new XmlNameCache();
				//load existing XMP metadata
				if ((m_stream.InternalStream.Length > 0))
				{
					// Existing XML is parsed only when the stream has bytes; a fresh object goes
					// straight to building a new tree.
					loadedXmlDoc.Load(m_stream.DecodedStream);
					if ((loadedXmlDoc.Root != null))
					{
						// If the loaded root already has the expected local name, it becomes the
						// base tree and is updated in place. loadedXmlDoc is nulled so the root is
						// not nested a second time below.
						if (FunctionResolver.OpenNode(2052) == loadedXmlDoc.Root.Name.LocalName)
						{
							baseXmlDoc = loadedXmlDoc;
							loadedXmlDoc = null;
						}
					}
				}
				//build XMP metadata XML tree
				//base XMP metadata root node
				if ((baseXmlDoc.Root == null))
				{
					// With no usable root (an empty stream, or a root of another name), a new root
					// is made with its namespace attribute. Any loaded root is moved beneath it,
					// so existing content is kept rather than dropped.
					baseXmlDoc.Root = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(2067)));
					baseXmlDoc.Root.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2086))] = FunctionResolver.OpenNode(2101);
					baseXmlDoc.Root.XmlNamespace = nameCache.GetName(FunctionResolver.OpenNode(2086));
					if ((loadedXmlDoc != null))
					{
						if ((loadedXmlDoc.Root != null))
						{
							baseXmlDoc.Root.ChildNodes.Add(loadedXmlDoc.Root);
							loadedXmlDoc.Root.ParentNode = baseXmlDoc.Root;
							loadedXmlDoc = null;
						}
					}
				}
				// Finds or creates the single container that every following section is looked up
				// in and appended to.
				XmlNode rdfNode = baseXmlDoc.Root.SelectSingleNode(FunctionResolver.OpenNode(2130));
				if ((rdfNode == null))
				{
					rdfNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(2130)));
					rdfNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2145))] = FunctionResolver.OpenNode(2164);
					rdfNode.XmlNamespace = nameCache.GetName(FunctionResolver.OpenNode(2145));
					baseXmlDoc.Root.ChildNodes.Add(rdfNode);
					rdfNode.ParentNode = baseXmlDoc.Root;
				}
				//build dc metadata
				XmlNode dcNode = rdfNode.SelectSingleNode(FunctionResolver.OpenNode(2251), FunctionResolver.OpenNode(2282), null);
				// Section lookups match a child by the element name OpenNode(2251) and an
				// attribute name. The create branch writes that same attribute, so a section made
				// on an earlier run is found and reused instead of duplicated.
				if ((dcNode == null))
				{
					dcNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(2251)));
					dcNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2299))] = "";
					dcNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2282))] = FunctionResolver.OpenNode(2318);
					rdfNode.ChildNodes.Add(dcNode);
					dcNode.ParentNode = rdfNode;
					// This extra child with fixed content is added only when the section is new;
					// an existing section keeps whatever it had.
					XmlNode formatNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(2383)));
					formatNode.Content = FunctionResolver.OpenNode(2402);
					dcNode.ChildNodes.Add(formatNode);
					formatNode.ParentNode = dcNode;
				}
				// Title, subject, keywords and author are rebuilt on every call, whether the
				// section was found or just created.
				BuildTitleNode(dcNode, nameCache, info);
				// Same find-or-create pattern for the section filled by BuildPdfNode; only the
				// attribute name and value differ. The next section, for BuildXmpNode, follows it
				// the same way.
				XmlNode pdfNode = rdfNode.SelectSingleNode(FunctionResolver.OpenNode(2251), FunctionResolver.OpenNode(2433), null);
				if ((pdfNode == null))
				{
					pdfNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(2251)));
					pdfNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2299))] = "";
					pdfNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2433))] = FunctionResolver.OpenNode(2452);
					rdfNode.ChildNodes.Add(pdfNode);
					pdfNode.ParentNode = rdfNode;
				}
				BuildPdfNode(pdfNode, nameCache, info);
				XmlNode xmpNode = rdfNode.SelectSingleNode(FunctionResolver.OpenNode(2251), FunctionResolver.OpenNode(2509), null);
				if ((xmpNode == null))
				{
					xmpNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(2251)));
					xmpNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2299))] = "";
					xmpNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2509))] = FunctionResolver.OpenNode(2528);
					rdfNode.ChildNodes.Add(xmpNode);
					xmpNode.ParentNode = rdfNode;
				}
				BuildXmpNode(xmpNode, nameCache, info);
				// The PDF/UA section is touched only when IsPdfUa is set; when the flag is false,
				// an existing section stays as loaded.
				if ((m_isPdfUa))
				{
					XmlNode xmpNode1 = rdfNode.SelectSingleNode(FunctionResolver.OpenNode(2251), FunctionResolver.OpenNode(2585), null);
					if ((xmpNode1 == null))
					{
						xmpNode1 = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(2251)));
						xmpNode1.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2299))] = "";
						xmpNode1.Attributes[nameCache.GetName(FunctionResolver.OpenNode(2585))] = FunctionResolver.OpenNode(2612);
						rdfNode.ChildNodes.Add(xmpNode1);
						xmpNode1.ParentNode = rdfNode;
					}
					BuildPdfUaNode(xmpNode1, nameCache);
				}
				if ((m_isPdfA))
				{
					XmlNode xmpExNode = rdfNode.SelectSingleNode(FunctionResolver.OpenNode(2251), FunctionResolver.OpenNode(2677), null);
					// An existing PDF/A section is refreshed through BuildXmpExNode. A node
					// matched by the other attribute, OpenNode(2716), is removed first, unless
					// both lookups returned the same node, which would drop the section being
					// updated.
					if ((xmpExNode != null))
					{
						XmlNode old = rdfNode.SelectSingleNode(FunctionResolver.OpenNode(2251), FunctionResolver.OpenNode(2716), null);
						if ((old != null) && (old != xmpExNode))
						{
							rdfNode.ChildNodes.Remove(old);
						}
						BuildXmpExNode(xmpExNode, nameCache);
					}
					else
					{
						// With no existing section, the text comes from string.Format with
						// m_pdfAPart as {0} and m_pdfAConformance as {1}. It is stored as an
						// XmlRawNode, so it is written as given instead of being built node by
						// node.
						string xmpExXml = string.Format(FunctionResolver.OpenNode(2741), m_pdfAPart, m_pdfAConformance);
						xmpExNode = new XmlRawNode(xmpExXml);
						rdfNode.ChildNodes.Add(xmpExNode);
						xmpExNode.ParentNode = rdfNode;
					}
				}
				// From here the stream is truncated and refilled; Filter is cleared because the
				// XML is written unencoded.
				m_stream[PdfNames.Filter] = null;
				m_stream.InternalStream.SetLength(0);
				// ActionDictionary.OpenNode gets the stream before Save and again after Flush,
				// each time with a different resolved string. Anything it writes therefore
				// surrounds the serialized tree, so these calls must keep this order.
				ActionDictionary.OpenNode(m_stream.InternalStream, FunctionResolver.OpenNode(10177));
				//write xml
				System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
				xmlWriterSettings.Encoding = Encoding.UTF8;
				xmlWriterSettings.Indent = true;
				// With CheckCharacters false, text holding characters that XML does not allow is
				// written instead of making the writer throw. OmitXmlDeclaration keeps a
				// declaration from appearing between the first ActionDictionary call and the root
				// element.
				xmlWriterSettings.CheckCharacters = false;
				xmlWriterSettings.OmitXmlDeclaration = true;
				System.Xml.XmlWriter xWriter = System.Xml.XmlWriter.Create(m_stream.InternalStream, xmlWriterSettings);
				baseXmlDoc.Root.Save(xWriter);
				// The XmlWriter buffers, so it is flushed before the closing call; otherwise its
				// pending output would land after whatever that call writes.
				xWriter.Flush();
				ActionDictionary.OpenNode(m_stream.InternalStream, FunctionResolver.OpenNode(10282));
			}
			catch
			{
			}
		}
		/// <summary>
		/// Fills four child properties of the section. Each is found or created, its children are
		/// cleared, then it is rebuilt, so values from a previous run are replaced rather than
		/// appended. Title and subject go into a wrapper item carrying a fixed attribute; author
		/// goes into a different wrapper without it.
		/// </summary>
		void BuildTitleNode(XmlNode dcNode, XmlNameCache nameCache, PdfDocumentInformation info)
		{
			XmlNode titleNode = dcNode.SelectSingleNode(FunctionResolver.OpenNode(10325));
			if ((titleNode == null))
			{
				//title
				titleNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10325)));
				dcNode.ChildNodes.Add(titleNode);
				titleNode.ParentNode = dcNode;
			}
			titleNode.ChildNodes.Clear();
			XmlNode titleLi1Node = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10342)));
			titleNode.ChildNodes.Add(titleLi1Node);
			titleLi1Node.ParentNode = titleNode;
			XmlNode titleLi1TextNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10357)));
			titleLi1Node.ChildNodes.Add(titleLi1TextNode);
			titleLi1TextNode.ParentNode = titleLi1Node;
			titleLi1TextNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(10370))] = FunctionResolver.OpenNode(10387);
			titleLi1TextNode.Content = info.Title;
			XmlNode creatorNode = dcNode.SelectSingleNode(FunctionResolver.OpenNode(10406));
			if ((creatorNode == null))
			{
				creatorNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10406)));
				dcNode.ChildNodes.Add(creatorNode);
				creatorNode.ParentNode = dcNode;
			}
			creatorNode.ChildNodes.Clear();
			titleLi1Node = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10342)));
			creatorNode.ChildNodes.Add(titleLi1Node);
			titleLi1Node.ParentNode = creatorNode;
			titleLi1TextNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10357)));
			titleLi1Node.ChildNodes.Add(titleLi1TextNode);
			titleLi1TextNode.ParentNode = titleLi1Node;
			titleLi1TextNode.Attributes[nameCache.GetName(FunctionResolver.OpenNode(10370))] = FunctionResolver.OpenNode(10387);
			titleLi1TextNode.Content = info.Subject;
			// Keywords are handled only when non-empty; with an empty string, an existing keywords
			// node keeps its old children. Splitting on ',' and ';' and trimming turns "pdf,
			// xmp;tags" into three items "pdf", "xmp" and "tags", while "a,,b" yields an empty
			// middle item.
			if (info.Keywords.Length > 0)
			{
				XmlNode descriptionNode = dcNode.SelectSingleNode(FunctionResolver.OpenNode(10435));
				if ((descriptionNode == null))
				{
					descriptionNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10435)));
					dcNode.ChildNodes.Add(descriptionNode);
					descriptionNode.ParentNode = dcNode;
				}
				descriptionNode.ChildNodes.Clear();
				XmlNode descriptionLi1Node = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10456)));
				descriptionNode.ChildNodes.Add(descriptionLi1Node);
				descriptionLi1Node.ParentNode = descriptionNode;
				string[] keywords = info.Keywords.Split(new char[] { ',', ';' });
				for (int i = 0; (i < keywords.Length); i++)
				{
					titleLi1TextNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10357)));
					descriptionLi1Node.ChildNodes.Add(titleLi1TextNode);
					titleLi1TextNode.ParentNode = descriptionLi1Node;
					titleLi1TextNode.Content = keywords[i].Trim();
				}
			}
			XmlNode languageNode = dcNode.SelectSingleNode(FunctionResolver.OpenNode(10471));
			if ((languageNode == null))
			{
				languageNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10471)));
				dcNode.ChildNodes.Add(languageNode);
				languageNode.ParentNode = dcNode;
			}
			languageNode.ChildNodes.Clear();
			titleLi1Node = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10492)));
			languageNode.ChildNodes.Add(titleLi1Node);
			titleLi1Node.ParentNode = languageNode;
			titleLi1TextNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10357)));
			titleLi1Node.ChildNodes.Add(titleLi1TextNode);
			titleLi1TextNode.ParentNode = titleLi1Node;
			titleLi1TextNode.Content = info.Author;
		}
		/// <summary>
		/// Sets two single-valued children in place. Unlike BuildTitleNode, the keywords are stored
		/// here as one unsplit string.
		/// </summary>
		void BuildPdfNode(XmlNode pdfNode, XmlNameCache nameCache, PdfDocumentInformation info)
		{
			//Keywords
			XmlNode keyNode = pdfNode.SelectSingleNode(FunctionResolver.OpenNode(10507));
			if ((keyNode == null))
			{
				keyNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10507)));
				pdfNode.ChildNodes.Add(keyNode);
				keyNode.ParentNode = pdfNode;
			}
			keyNode.Content = info.Keywords;
			//Producer
			XmlNode producNode = pdfNode.SelectSingleNode(FunctionResolver.OpenNode(10532));
			if ((producNode == null))
			{
				producNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10532)));
				pdfNode.ChildNodes.Add(producNode);
				producNode.ParentNode = pdfNode;
			}
			producNode.Content = info.Producer;
		}
		/// <summary>
		/// Sets info.Creator and the creation and modify dates in place; each date goes through
		/// DirectoryInvoker.RemoveStream before it is stored as content.
		/// </summary>
		void BuildXmpNode(XmlNode xmpNode, XmlNameCache nameCache, PdfDocumentInformation info)
		{
			//CreatorTool
			XmlNode creNode = xmpNode.SelectSingleNode(FunctionResolver.OpenNode(10557));
			if ((creNode == null))
			{
				creNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10557)));
				xmpNode.ChildNodes.Add(creNode);
				creNode.ParentNode = xmpNode;
			}
			creNode.Content = info.Creator;
			//CreateDate
			XmlNode ccdNode = xmpNode.SelectSingleNode(FunctionResolver.OpenNode(10588));
			if ((ccdNode == null))
			{
				ccdNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10588)));
				xmpNode.ChildNodes.Add(ccdNode);
				ccdNode.ParentNode = xmpNode;
			}
			ccdNode.Content = DirectoryInvoker.RemoveStream(info.CreationDate);
			//ModifyDate
			XmlNode cmdNode = xmpNode.SelectSingleNode(FunctionResolver.OpenNode(10617));
			if ((cmdNode == null))
			{
				cmdNode = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10617)));
				xmpNode.ChildNodes.Add(cmdNode);
				cmdNode.ParentNode = xmpNode;
			}
			cmdNode.Content = DirectoryInvoker.RemoveStream(info.ModifyDate);
		}
		/// <summary>
		/// Writes the prefixed attribute with the same value UpdateMetadata uses when it creates
		/// this section, then sets the part child to m_pdfUaPart.
		/// </summary>
		void BuildPdfUaNode(XmlNode pdfUaNode, XmlNameCache nameCache)
		{
			SetXmlAttribute(pdfUaNode, FunctionResolver.OpenNode(10646), FunctionResolver.OpenNode(2612), nameCache);
			XmlNode pdfUaIdNode = BuildXmlNode(pdfUaNode, FunctionResolver.OpenNode(10661), m_pdfUaPart, nameCache);
		}
		/// <summary>
		/// Refreshes an existing PDF/A section: three prefixed attributes, the part and conformance
		/// content, and one more child that is only made to exist, with its content untouched.
		/// </summary>
		void BuildXmpExNode(XmlNode xmpExNode, XmlNameCache nameCache)
		{
			SetXmlAttribute(xmpExNode, FunctionResolver.OpenNode(10686), FunctionResolver.OpenNode(10699), nameCache);
			SetXmlAttribute(xmpExNode, FunctionResolver.OpenNode(10762), FunctionResolver.OpenNode(10783), nameCache);
			SetXmlAttribute(xmpExNode, FunctionResolver.OpenNode(10854), FunctionResolver.OpenNode(10879), nameCache);
			XmlNode partNode = BuildXmlNode(xmpExNode, FunctionResolver.OpenNode(10954), m_pdfAPart, nameCache);
			XmlNode conformanceNode = BuildXmlNode(xmpExNode, FunctionResolver.OpenNode(10977), m_pdfAConformance, nameCache);
			XmlNode pdfaId = BuildXmlsNode(xmpExNode, FunctionResolver.OpenNode(11014), nameCache);
		}
		/// <summary>
		/// The attribute name is the resolved prefix OpenNode(11057) plus attributeName, looked up
		/// through the cache. Whether the attribute is missing, different or equal, it ends up
		/// equal to attributeValue.
		/// </summary>
		void SetXmlAttribute(XmlNode XmlNode, string attributeName, string attributeValue, XmlNameCache nameCache)
		{
			XmlName attnm = nameCache.GetName(FunctionResolver.OpenNode(11057) + attributeName);
			if ((XmlNode.Attributes.ContainsKey(attnm)))
			{
				string value = XmlNode.Attributes[attnm];
				if (value != attributeValue)
				{
					XmlNode.Attributes[attnm] = attributeValue;
				}
			}
			else
			{
				XmlNode.Attributes[attnm] = attributeValue;
			}
		}
		/// <summary>
		/// Finds or creates a child by name only. An existing node's content and children are left
		/// untouched, which suits container nodes.
		/// </summary>
		XmlNode BuildXmlsNode(XmlNode baseNode, string nodeName, XmlNameCache nameCache)
		{
			XmlNode node = baseNode.SelectSingleNode(nodeName);
			if ((node == null))
			{
				node = new XmlNode(nameCache.GetName(nodeName));
				baseNode.ChildNodes.Add(node);
				node.ParentNode = baseNode;
			}
			return node;
		}
		/// <summary>
		/// Like BuildXmlsNode, but it overwrites Content on every call, null included.
		/// </summary>
		XmlNode BuildXmlNode(XmlNode baseNode, string nodeName, string content, XmlNameCache nameCache)
		{
			XmlNode node = BuildXmlsNode(baseNode, nodeName, nameCache);
			node.Content = content;
			return node;
		}
		/// <summary>
		/// Ensures one list node under rootNode and fills its child list through three helpers,
		/// each adding or reusing one entry.
		/// </summary>
		void BuildXmlFile(XmlNode rootNode, XmlNameCache nameCache)
		{
			XmlNode schemaslNode = BuildXmlsNode(rootNode, FunctionResolver.OpenNode(10456), nameCache);
			AttachXmlNode(schemaslNode.ChildNodes, nameCache);
			DetachXmlNode(schemaslNode.ChildNodes, nameCache);
			RemoveXmlNode(schemaslNode.ChildNodes, nameCache);
		}
		/// <summary>
		/// Picks its entry by the content of the OpenNode(11070) child, then writes that same value
		/// back along with the namespace and prefix values, so a second call reuses the entry made
		/// by the first. The nested containers are ensured, and property entries are added through
		/// SetSeqXmlNode.
		/// </summary>
		void AttachXmlNode(List<XmlNode> rootNodes, XmlNameCache nameCache)
		{
			XmlNode bagPdfAExtNode = AllocateXmlNode(rootNodes, FunctionResolver.OpenNode(11070), FunctionResolver.OpenNode(2452), nameCache);
			XmlNode bagLiPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11070), FunctionResolver.OpenNode(2452), nameCache);
			XmlNode bagLiNsPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11117), FunctionResolver.OpenNode(11152), nameCache);
			XmlNode bagLiPrefixPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11159), FunctionResolver.OpenNode(11194), nameCache);
			XmlNode bagLiPropertiesPdfAExtNode = BuildXmlsNode(bagPdfAExtNode, FunctionResolver.OpenNode(11227), nameCache);
			XmlNode bagLiSeqPropertiesPdfAExtNode = BuildXmlsNode(bagLiPropertiesPdfAExtNode, FunctionResolver.OpenNode(10492), nameCache);
			SetSeqXmlNode(bagLiSeqPropertiesPdfAExtNode.ChildNodes, FunctionResolver.OpenNode(11266), FunctionResolver.OpenNode(11281), FunctionResolver.OpenNode(11298), FunctionResolver.OpenNode(11490), nameCache);
		}
		void DetachXmlNode(List<XmlNode> rootNodes, XmlNameCache nameCache)
		{
			XmlNode bagPdfAExtNode = AllocateXmlNode(rootNodes, FunctionResolver.OpenNode(11070), FunctionResolver.OpenNode(11499), nameCache);
			XmlNode bagLiPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11070), FunctionResolver.OpenNode(11499), nameCache);
			XmlNode bagLiNsPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11117), FunctionResolver.OpenNode(11562), nameCache);
			XmlNode bagLiPrefixPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11159), FunctionResolver.OpenNode(11573), nameCache);
			XmlNode bagLiPropertiesPdfAExtNode = BuildXmlsNode(bagPdfAExtNode, FunctionResolver.OpenNode(11227), nameCache);
			XmlNode bagLiSeqPropertiesPdfAExtNode = BuildXmlsNode(bagLiPropertiesPdfAExtNode, FunctionResolver.OpenNode(10492), nameCache);
			SetSeqXmlNode(bagLiSeqPropertiesPdfAExtNode.ChildNodes, FunctionResolver.OpenNode(11628), FunctionResolver.OpenNode(11281), FunctionResolver.OpenNode(11649), FunctionResolver.OpenNode(11770), nameCache);
		}
		/// <summary>
		/// Same shape as the two helpers above, but it adds three property entries instead of one.
		/// </summary>
		void RemoveXmlNode(List<XmlNode> rootNodes, XmlNameCache nameCache)
		{
			XmlNode bagPdfAExtNode = AllocateXmlNode(rootNodes, FunctionResolver.OpenNode(11070), FunctionResolver.OpenNode(10699), nameCache);
			XmlNode bagLiPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11070), FunctionResolver.OpenNode(10699), nameCache);
			XmlNode bagLiNsPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11117), FunctionResolver.OpenNode(10686), nameCache);
			XmlNode bagLiPrefixPdfAExtNode = BuildXmlNode(bagPdfAExtNode, FunctionResolver.OpenNode(11159), FunctionResolver.OpenNode(11777), nameCache);
			XmlNode bagLiPropertiesPdfAExtNode = BuildXmlsNode(bagPdfAExtNode, FunctionResolver.OpenNode(11227), nameCache);
			XmlNode bagLiSeqPropertiesPdfAExtNode = BuildXmlsNode(bagLiPropertiesPdfAExtNode, FunctionResolver.OpenNode(10492), nameCache);
			SetSeqXmlNode(bagLiSeqPropertiesPdfAExtNode.ChildNodes, FunctionResolver.OpenNode(11808), FunctionResolver.OpenNode(11281), FunctionResolver.OpenNode(11817), FunctionResolver.OpenNode(11862), nameCache);
			SetSeqXmlNode(bagLiSeqPropertiesPdfAExtNode.ChildNodes, FunctionResolver.OpenNode(11877), FunctionResolver.OpenNode(11281), FunctionResolver.OpenNode(11884), FunctionResolver.OpenNode(11490), nameCache);
			SetSeqXmlNode(bagLiSeqPropertiesPdfAExtNode.ChildNodes, FunctionResolver.OpenNode(11939), FunctionResolver.OpenNode(11281), FunctionResolver.OpenNode(11962), FunctionResolver.OpenNode(11490), nameCache);
		}
		/// <summary>
		/// Finds the property entry whose OpenNode(12033) child equals name, or appends a new one,
		/// then overwrites its four children. Because name is both the lookup key and one of the
		/// written values, later lookups keep finding the same entry.
		/// </summary>
		void SetSeqXmlNode(List<XmlNode> rootNodes, string name, string description, string category, string valueType, XmlNameCache nameCache)
		{
			XmlNode liSeqPropertiesPdfAExtNode = AllocateXmlNode(rootNodes, FunctionResolver.OpenNode(12033), name, nameCache);
			XmlNode liDescriptionPdfAExtNode = BuildXmlNode(liSeqPropertiesPdfAExtNode, FunctionResolver.OpenNode(12068), description, nameCache);
			XmlNode liCategoryPdfAExtNode = BuildXmlNode(liSeqPropertiesPdfAExtNode, FunctionResolver.OpenNode(12111), category, nameCache);
			XmlNode liNamePdfAExtNode = BuildXmlNode(liSeqPropertiesPdfAExtNode, FunctionResolver.OpenNode(12033), name, nameCache);
			XmlNode liValueTypePdfAExtNode = BuildXmlNode(liSeqPropertiesPdfAExtNode, FunctionResolver.OpenNode(12160), valueType, nameCache);
		}
		/// <summary>
		/// Scans in order and returns the first node whose propertyName child has Content equal to
		/// propertyValue, comparing strings ordinally; nodes lacking that child are skipped. With
		/// no match, a new item is appended to rootNodes and returned, so the result is never null.
		/// </summary>
		XmlNode AllocateXmlNode(List<XmlNode> rootNodes, string propertyName, string propertyValue, XmlNameCache nameCache)
		{
			XmlNode findNode = null;
			for (int i = 0; (i < rootNodes.Count); i++)
			{
				XmlNode prName = rootNodes[i].SelectSingleNode(propertyName);
				if ((prName != null))
				{
					if (prName.Content == propertyValue)
					{
						findNode = rootNodes[i];
						break;
					}
				}
			}
			if ((findNode == null))
			{
				//<rdf:li>
				findNode = BuildXmlLiNode(rootNodes, nameCache);
			}
			return findNode;
		}
		XmlNode BuildXmlLiNode(List<XmlNode> rootNodes, XmlNameCache nameCache)
		{
			// Only the list is passed in, so the new node is added to it, but its ParentNode is
			// not assigned here.
			XmlNode li = new XmlNode(nameCache.GetName(FunctionResolver.OpenNode(10357)));
			li.Attributes[nameCache.GetName(FunctionResolver.OpenNode(12205))] = FunctionResolver.OpenNode(12232);
			rootNodes.Add(li);
			return li;
		}
	}
}
