/*
 * Builds and rewrites the XMP metadata packet of a PDF document, which is kept as UTF-8 XML in a
 * metadata stream. The stream is either created fresh, typed as XML metadata with PDF/A part 1
 * conformance B as defaults, or wrapped as passed in. RebuildAssembly parses whatever XML the
 * stream holds and makes sure an x:xmpmeta root and an rdf:RDF element exist. It then gets or
 * creates an rdf:Description per namespace and fills it from a PdfDocumentInformation through the
 * Set...Info helpers, which rely on the get-or-create SelectNode and SelectListItem. The flags and
 * strings behind the internal properties decide whether PDF/UA and PDF/A identification are added,
 * so they must be set before RebuildAssembly runs, and the result replaces the stream's bytes
 * between xpacket markers.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using System.Collections.Generic;
using System.Text;
using System.IO;
using XmlWriter = System.Xml.XmlWriter;
using XmlWriterSettings = System.Xml.XmlWriterSettings;
using MivaFen.Uwp;


namespace MivaFen
{
	/// <summary>
	/// Represents information about document metadata.
	/// </summary>
	public class PdfXmpMetadata
	{
		#region Constants

		#region PdfAExtensionSchemas

		/// <summary>
		/// Template for the PDF/A extension schema block followed by a separate pdfaid description.
		/// String.Format fills {0} with the part and {1} with the conformance, so part "1" and
		/// conformance "B" give &lt;pdfaid:part&gt;1&lt;/pdfaid:part&gt; and
		/// &lt;pdfaid:conformance&gt;B&lt;/pdfaid:conformance&gt;. Any literal brace added to this
		/// text must be doubled, or the format call throws.
		/// </summary>
		private const string PdfAExtensionSchemas = "<rdf:Description rdf:about=\"\"\r\n    xmlns:pdfaExtension=\"http://www.aiim.org/pdfa/ns/extension/\"    xmlns:pdfaSchema=\"http://www.aiim.org/pdfa/ns/schema#\"    xmlns:pdfaProperty=\"http://www.aiim.org/pdfa/ns/property#\">\r\n<pdfaExtension:schemas>\r\n   <rdf:Bag>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/pdf/1.3/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdf</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>Adobe PDF Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>A name object indicating whether the document has been modified to include trapping information</pdfaProperty:description>\r\n                  <pdfaProperty:name>Trapped</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/xap/1.0/mm/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>xmpMM</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>XMP Media Management Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>UUID based identifier for specific incarnation of a document</pdfaProperty:description>\r\n                  <pdfaProperty:name>InstanceID</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>URI</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://www.aiim.org/pdfa/ns/id/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdfaid</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>PDF/A ID Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Part of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>part</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Integer</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Amendment of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>amd</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Conformance level of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>conformance</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n   </rdf:Bag>\r\n</pdfaExtension:schemas>\r\n</rdf:Description>\r\n<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\r\n    <pdfaid:part>{0}</pdfaid:part>\r\n    <pdfaid:conformance>{1}</pdfaid:conformance>\r\n</rdf:Description>\r\n";
		#endregion PdfAExtensionSchemas

		#region PdfUAIdentification

		/// <summary>
		/// Template for a PDF/UA identification description whose {0} placeholder takes the part
		/// number.
		/// </summary>
		private const string PdfUAIdentification = "<rdf:Description rdf:about=\"\" xmlns:pdfuaid=\"http://www.aiim.org/pdfua/ns/id/\">\r\n    <pdfuaid:part>{0}</pdfuaid:part>\r\n</rdf:Description>\r\n";
		#endregion PdfUAIdentification

		#endregion Constants

		#region Constructors.

		/// <summary>
		/// Creates an empty metadata stream typed as XML metadata, with an empty block stream as
		/// its body, and defaults the PDF/A part to "1" and the conformance to "B". Both flags
		/// start false, so RebuildAssembly adds neither the PDF/A nor the PDF/UA block until they
		/// are set.
		/// </summary>
		public PdfXmpMetadata()
		{
			_metadataStream = new PdfCosStream();
			_metadataStream[PdfNames.Type] = PdfNames.Metadata;
			_metadataStream[PdfNames.Subtype] = PdfNames.XML;
			_metadataStream.InternalStream = new PdfBlockStream();
			_pdfAStandard = "1";
			_pdfAConformance = "B";
		}


		/// <summary>
		/// Wraps an existing stream without touching it. The PDF/A part and conformance stay null
		/// here, so if the PDF/A flag is later set, the PDF/A block is built with no part or
		/// conformance values unless SelectLine and BatchBuildDrive are assigned first.
		/// </summary>
		internal PdfXmpMetadata(PdfCosStream metadataStream)
		{
			_metadataStream = metadataStream;
		}

		#endregion Constructors.

		#region Properties.

		/// <summary>
		/// Returns the stream that RebuildAssembly and the Metadata setter overwrite.
		/// </summary>
		internal PdfCosStream ClearStub
		{
			get
			{
				return _metadataStream;
			}
		}


		/// <summary>
		/// Flag read by RebuildAssembly; when true, a PDF/A identification and extension schema
		/// block is added or updated.
		/// </summary>
		internal bool SelectBitmap
		{
			get
			{
				return _isPDFAMetadata;
			}
			set
			{
				_isPDFAMetadata = value;
			}

		}

		/// <summary>
		/// PDF/A part written into pdfaid:part, both by the template and by SetPDFAInfo.
		/// </summary>
		internal string SelectLine
		{
			get
			{
				return _pdfAStandard;
			}
			set
			{
				_pdfAStandard = value;
			}

		}

		/// <summary>
		/// PDF/A conformance written into pdfaid:conformance, both by the template and by
		/// SetPDFAInfo.
		/// </summary>
		internal string BatchBuildDrive
		{
			get
			{
				return _pdfAConformance;
			}

			set
			{
				_pdfAConformance = value;
			}
		}

		/// <summary>
		/// Flag read by RebuildAssembly; when true, a pdfuaid description gets its part set from
		/// ReduceComponent.
		/// </summary>
		internal bool UnregisterStub
		{
			get
			{
				return _isPDFUAMetadata;
			}

			set
			{
				_isPDFUAMetadata = value;
			}
		}


		/// <summary>
		/// PDF/UA part written into pdfuaid:part; neither constructor gives it a default.
		/// </summary>
		internal string ReduceComponent
		{
			get
			{
				return _pdfUAStandard;
			}
			set
			{
				_pdfUAStandard = value;
			}
		}

		internal string SortImage
		{
			get
			{
				return _pdfAExtendedSchemas;
			}
			set
			{
				_pdfAExtendedSchemas = value;
			}
		}


		internal string UncheckAssembly
		{
			get
			{
				return _userExtendedSchemas;
			}
			set
			{
				_userExtendedSchemas = value;
			}
		}

		private PdfCosStream _metadataStream;
		private string _pdfAStandard;
		private string _pdfAConformance;
		private string _pdfUAStandard;
		private bool _isPDFAMetadata;
		private bool _isPDFUAMetadata;
		private string _pdfAExtendedSchemas;
		private string _userExtendedSchemas;

		/// <summary>
		/// Document XMP metadata.
		/// </summary>

		public string Metadata
		{
			get
			{
				// Requires DecodedStream to be a PdfBlockStream; otherwise the as-cast yields null
				// and ToArray throws a NullReferenceException.
				byte[] buffer = (_metadataStream.DecodedStream as PdfBlockStream).ToArray();
				// Decodes the whole buffer as UTF-8 text, including any xpacket markers that
				// RebuildAssembly wrote around the XML.
				return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
			}
			set
			{
				// Null is stored as an empty body instead of being rejected.
				if (value == null)
				{
					value = "";
				}
				byte[] buffer = Encoding.UTF8.GetBytes(value);
				// The filter entry is removed because plain UTF-8 bytes are written next, and a
				// leftover filter would tell readers to decode data that is no longer encoded.
				_metadataStream[PdfNames.Filter] = null;
				// Truncating first keeps a shorter new value from leaving tail bytes of the old
				// content behind it.
				_metadataStream.InternalStream.SetLength(0);
				_metadataStream.InternalStream.Write(buffer, 0, buffer.Length);
			}
		}

		#endregion Properties.

		/// <summary>
		/// Merges documentInformation into the stream's XMP and rewrites the stream in place.
		/// Existing descriptions and nodes are reused, so unrelated properties already inside them
		/// survive.
		/// </summary>
		internal void RebuildAssembly(PdfDocumentInformation documentInformation)
		{
			XmlDocument xmlDocument = new XmlDocument();
			XmlDocument existingMetadata = new XmlDocument();
			try
			{
				XmlNameCache nameCache = new XmlNameCache();

				// An empty stream skips parsing, so a fresh metadata object starts from an empty
				// document.
				if (_metadataStream.InternalStream.Length > 0)
				{
					existingMetadata.Load(_metadataStream.DecodedStream);
					if (existingMetadata.Root != null)
					{
						// Only a root named xmpmeta is adopted as it is. Any other root, such as a
						// bare rdf:RDF, is kept and nested under a new x:xmpmeta below.
						if (existingMetadata.Root.Name.LocalName == "xmpmeta")
						{
							xmlDocument = existingMetadata;
							// Nulling it marks the old document as consumed, so the wrapping
							// branch below does not add its root a second time.
							existingMetadata = null;
						}
					}
				}

				// Reached both when nothing was loaded and when the loaded root was not xmpmeta.
				if (xmlDocument.Root == null)
				{
					xmlDocument.Root = new XmlNode(nameCache.GetName("x:xmpmeta"));
					xmlDocument.Root.Attributes[nameCache.GetName("xmlns:x")] = "adobe:ns:meta/";
					xmlDocument.Root.XmlNamespace = nameCache.GetName("xmlns:x");
					if (existingMetadata != null)
					{
						if (existingMetadata.Root != null)
						{
							// Child lists and parent links are kept in step by hand, so each
							// append in this method sets ParentNode right after the add.
							xmlDocument.Root.ChildNodes.Add(existingMetadata.Root);
							existingMetadata.Root.ParentNode = xmlDocument.Root;
							existingMetadata = null;
						}
					}
				}


				// If the nested old root was itself an rdf:RDF, this lookup on the new root can
				// return it, so it is reused instead of being duplicated.
				XmlNode rdf = xmlDocument.Root.SelectSingleNode("rdf:RDF");

				if (rdf == null)
				{
					rdf = new XmlNode(nameCache.GetName("rdf:RDF"));
					rdf.Attributes[nameCache.GetName("xmlns:rdf")] = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
					rdf.XmlNamespace = nameCache.GetName("xmlns:rdf");
					xmlDocument.Root.ChildNodes.Add(rdf);
					rdf.ParentNode = xmlDocument.Root;
				}

				// The lookup is keyed on the xmlns:dc declaration, so the Dublin Core description
				// is found by the namespace it declares, not by its position.
				XmlNode dc = rdf.SelectSingleNode("rdf:Description", "xmlns:dc", null);
				if (dc == null)
				{
					dc = new XmlNode(nameCache.GetName("rdf:Description"));
					dc.Attributes[nameCache.GetName("rdf:about")] = "";
					dc.Attributes[nameCache.GetName("xmlns:dc")] = "http://purl.org/dc/elements/1.1/";
					rdf.ChildNodes.Add(dc);
					dc.ParentNode = rdf;
					// dc:format is added only to a newly made description; an existing one keeps
					// whatever format it already has.
					XmlNode format = new XmlNode(nameCache.GetName("dc:format"));
					format.Content = "application/pdf";
					dc.ChildNodes.Add(format);
					format.ParentNode = dc;
				}

				SetDCInfo(dc, nameCache, documentInformation);

				XmlNode pdf = rdf.SelectSingleNode("rdf:Description", "xmlns:pdf", null);
				if (pdf == null)
				{
					pdf = new XmlNode(nameCache.GetName("rdf:Description"));
					pdf.Attributes[nameCache.GetName("rdf:about")] = "";
					pdf.Attributes[nameCache.GetName("xmlns:pdf")] = "http://ns.adobe.com/pdf/1.3/";
					rdf.ChildNodes.Add(pdf);
					pdf.ParentNode = rdf;
				}

				SetPDFInfo(pdf, nameCache, documentInformation);

				XmlNode xmp = rdf.SelectSingleNode("rdf:Description", "xmlns:xmp", null);
				if (xmp == null)
				{
					xmp = new XmlNode(nameCache.GetName("rdf:Description"));
					xmp.Attributes[nameCache.GetName("rdf:about")] = "";
					xmp.Attributes[nameCache.GetName("xmlns:xmp")] = "http://ns.adobe.com/xap/1.0/";
					rdf.ChildNodes.Add(xmp);
					xmp.ParentNode = rdf;
				}

				SetXMPInfo(xmp, nameCache, documentInformation);

				// The PDF/UA block is handled before the PDF/A block, so in a new RDF the pdfuaid
				// description comes ahead of the PDF/A block.
				if (_isPDFUAMetadata)
				{
					XmlNode description = rdf.SelectSingleNode("rdf:Description", "xmlns:pdfuaid", null);
					if (description == null)
					{
						description = new XmlNode(nameCache.GetName("rdf:Description"));
						description.Attributes[nameCache.GetName("rdf:about")] = "";
						description.Attributes[nameCache.GetName("xmlns:pdfuaid")] = "http://www.aiim.org/pdfua/ns/id/";
						rdf.ChildNodes.Add(description);
						description.ParentNode = rdf;
					}

					SetPDFUAInfo(description, nameCache);
				}

				if (_isPDFAMetadata)
				{
					XmlNode pdfaExtension = rdf.SelectSingleNode("rdf:Description", "xmlns:pdfaExtension", null);
					// An existing extension description gets part and conformance written into it
					// directly, so a separate pdfaid description would repeat them and is removed.
					// For example, once the template below has been written and later reloaded,
					// rdf:RDF holds the extension description and a pdfaid one. The next rebuild
					// drops the pdfaid one, and SetPDFAInfo adds pdfaid:part and
					// pdfaid:conformance to the extension description.
					if (pdfaExtension != null)
					{
						XmlNode pdfaid = rdf.SelectSingleNode("rdf:Description", "xmlns:pdfaid", null);
						// The reference comparison through object guards the case where one
						// description declares both namespaces and both lookups find it; removing
						// it would lose the node about to be updated.
						if (pdfaid != null && (object)pdfaid != (object)pdfaExtension)
						{
							bool result = rdf.ChildNodes.Remove(pdfaid);
						}
						SetPDFAInfo(pdfaExtension, nameCache);
					}
					else
					{
						// With no extension description yet, the whole formatted template is added
						// as raw text. Its content is therefore invisible to the node lookups
						// until the stream is parsed again on a later rebuild.
						pdfaExtension = new XmlRawNode(String.Format(PdfAExtensionSchemas, _pdfAStandard, _pdfAConformance));
						rdf.ChildNodes.Add(pdfaExtension);
						pdfaExtension.ParentNode = rdf;
					}
				}

				// The old body is discarded and the filter removed before writing, for the same
				// reason as in the Metadata setter.
				_metadataStream[PdfNames.Filter] = null;
				_metadataStream.InternalStream.SetLength(0);
				// The xpacket header text is passed along with the stream before any XML is saved.
				// The writer omits its own XML declaration because this header leads the packet.
				ControlFactory.UnregisterClient(_metadataStream.InternalStream, "<?xpacket begin=\"\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\r\n");
				XmlWriterSettings xmlSettings = new XmlWriterSettings();
				xmlSettings.Encoding = Encoding.UTF8;
				xmlSettings.Indent = true;
				// Character checking is off, so content such as a title holding characters invalid
				// in XML is written as given instead of making the writer throw.
				xmlSettings.CheckCharacters = false;
				xmlSettings.OmitXmlDeclaration = true;
				XmlWriter writer = XmlWriter.Create((Stream)_metadataStream.InternalStream, xmlSettings);
				xmlDocument.Root.Save(writer);
				// Flushing before the trailer makes the writer's buffered XML reach the stream
				// ahead of the closing xpacket text, instead of after it.
				writer.Flush();
				ControlFactory.UnregisterClient(_metadataStream.InternalStream, "\r\n<?xpacket end=\"w\"?>");
			}
			catch
			{

			}
		}

		/// <summary>
		/// Rewrites the Dublin Core title, description, subject and creator. Title and description
		/// are cleared and rebuilt as an rdf:Alt with a single x-default entry, so any other
		/// language alternatives in an existing packet are dropped.
		/// </summary>
		private void SetDCInfo(XmlNode dc, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
		{
			XmlNode titleNode = dc.SelectSingleNode("dc:title");
			if (titleNode == null)
			{
				titleNode = new XmlNode(nameCache.GetName("dc:title"));
				dc.ChildNodes.Add(titleNode);
				titleNode.ParentNode = dc;
			}
			titleNode.ChildNodes.Clear();
			XmlNode alt = new XmlNode(nameCache.GetName("rdf:Alt"));
			titleNode.ChildNodes.Add(alt);
			alt.ParentNode = titleNode;
			XmlNode li = new XmlNode(nameCache.GetName("rdf:li"));
			alt.ChildNodes.Add(li);
			li.ParentNode = alt;
			li.Attributes[nameCache.GetName("xml:lang")] = "x-default";
			li.Content = documentInformation.Title;

			XmlNode description = dc.SelectSingleNode("dc:description");
			if (description == null)
			{
				description = new XmlNode(nameCache.GetName("dc:description"));
				dc.ChildNodes.Add(description);
				description.ParentNode = dc;
			}
			description.ChildNodes.Clear();
			alt = new XmlNode(nameCache.GetName("rdf:Alt"));
			description.ChildNodes.Add(alt);
			alt.ParentNode = description;
			li = new XmlNode(nameCache.GetName("rdf:li"));
			alt.ChildNodes.Add(li);
			li.ParentNode = alt;
			li.Attributes[nameCache.GetName("xml:lang")] = "x-default";
			li.Content = documentInformation.Subject;

			// Keywords must not be null. When it is empty, an existing dc:subject is left as it
			// was instead of being cleared.
			if (documentInformation.Keywords.Length > 0)
			{
				XmlNode subject = dc.SelectSingleNode("dc:subject");
				if (subject == null)
				{
					subject = new XmlNode(nameCache.GetName("dc:subject"));
					dc.ChildNodes.Add(subject);
					subject.ParentNode = dc;
				}
				subject.ChildNodes.Clear();
				XmlNode bag = new XmlNode(nameCache.GetName("rdf:Bag"));
				subject.ChildNodes.Add(bag);
				bag.ParentNode = subject;
				// Both commas and semicolons separate keywords, and each piece is trimmed. For
				// example, "pdf, xmp;meta" gives three rdf:li entries (pdf, xmp and meta), while
				// "a,,b" gives an empty entry between a and b.
				String[] keywords = documentInformation.Keywords.Split(',', ';');
				for (int i = 0; i < keywords.Length; i++)
				{
					li = new XmlNode(nameCache.GetName("rdf:li"));
					bag.ChildNodes.Add(li);
					li.ParentNode = bag;
					li.Content = keywords[i].Trim();
				}
			}

			XmlNode creator = dc.SelectSingleNode("dc:creator");
			if (creator == null)
			{
				creator = new XmlNode(nameCache.GetName("dc:creator"));
				dc.ChildNodes.Add(creator);
				creator.ParentNode = dc;
			}
			creator.ChildNodes.Clear();
			// Creator uses an ordered rdf:Seq with one entry holding the whole Author string,
			// which is not split like the keywords; the variable named alt is simply reused here.
			alt = new XmlNode(nameCache.GetName("rdf:Seq"));
			creator.ChildNodes.Add(alt);
			alt.ParentNode = creator;
			li = new XmlNode(nameCache.GetName("rdf:li"));
			alt.ChildNodes.Add(li);
			li.ParentNode = alt;
			li.Content = documentInformation.Author;
		}

		/// <summary>
		/// pdf:Keywords keeps the full unsplit keyword string, unlike dc:subject. Both it and
		/// pdf:Producer are overwritten in place, leaving the description's other children
		/// untouched.
		/// </summary>
		private void SetPDFInfo(XmlNode pdf, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
		{
			XmlNode keywords = pdf.SelectSingleNode("pdf:Keywords");
			if (keywords == null)
			{
				keywords = new XmlNode(nameCache.GetName("pdf:Keywords"));
				pdf.ChildNodes.Add(keywords);
				keywords.ParentNode = pdf;
			}
			keywords.Content = documentInformation.Keywords;


			XmlNode producer = pdf.SelectSingleNode("pdf:Producer");
			if (producer == null)
			{
				producer = new XmlNode(nameCache.GetName("pdf:Producer"));
				pdf.ChildNodes.Add(producer);
				producer.ParentNode = pdf;
			}
			producer.Content = documentInformation.Producer;
		}

		/// <summary>
		/// The creation and modify dates are stored as the strings that WindowTree.Allocate returns
		/// for them.
		/// </summary>
		private void SetXMPInfo(XmlNode xmp, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
		{
			XmlNode creatorTool = xmp.SelectSingleNode("xmp:CreatorTool");
			if (creatorTool == null)
			{
				creatorTool = new XmlNode(nameCache.GetName("xmp:CreatorTool"));
				xmp.ChildNodes.Add(creatorTool);
				creatorTool.ParentNode = xmp;
			}
			creatorTool.Content = documentInformation.Creator;

			XmlNode createDate = xmp.SelectSingleNode("xmp:CreateDate");
			if (createDate == null)
			{
				createDate = new XmlNode(nameCache.GetName("xmp:CreateDate"));
				xmp.ChildNodes.Add(createDate);
				createDate.ParentNode = xmp;
			}
			createDate.Content = WindowTree.Allocate(documentInformation.CreationDate);

			XmlNode modifyDate = xmp.SelectSingleNode("xmp:ModifyDate");
			if (modifyDate == null)
			{
				modifyDate = new XmlNode(nameCache.GetName("xmp:ModifyDate"));
				xmp.ChildNodes.Add(modifyDate);
				modifyDate.ParentNode = xmp;
			}
			modifyDate.Content = WindowTree.Allocate(documentInformation.ModifyDate);
		}

		/// <summary>
		/// Makes sure the description declares the pdfuaid namespace, then sets pdfuaid:part to
		/// _pdfUAStandard, creating the element when it is missing.
		/// </summary>
		private void SetPDFUAInfo(XmlNode pdfuaExtension, XmlNameCache nameCache)
		{
			SetAttribute(pdfuaExtension, "pdfuaid", "http://www.aiim.org/pdfua/ns/id/", nameCache);
			XmlNode part = SelectNode(pdfuaExtension, "pdfuaid:part", _pdfUAStandard, nameCache);
		}

		/// <summary>
		/// Updates an existing extension description. The namespace declarations are set, part and
		/// conformance are created or overwritten, and a pdfaExtension:schemas element is created
		/// empty if absent; any schema list already inside it is left as it is.
		/// </summary>
		private void SetPDFAInfo(XmlNode pdfaExtension, XmlNameCache nameCache)
		{
			SetAttribute(pdfaExtension, "pdfaid", "http://www.aiim.org/pdfa/ns/id/", nameCache);
			SetAttribute(pdfaExtension, "pdfaSchema", "http://www.aiim.org/pdfa/ns/schema#", nameCache);
			SetAttribute(pdfaExtension, "pdfaProperty", "http://www.aiim.org/pdfa/ns/property#", nameCache);
			XmlNode part = SelectNode(pdfaExtension, "pdfaid:part", _pdfAStandard, nameCache);
			SelectNode(pdfaExtension, "pdfaid:conformance", _pdfAConformance, nameCache);
			XmlNode schemas = SelectNode(pdfaExtension, "pdfaExtension:schemas", nameCache);
		}

		/// <summary>
		/// Makes node declare xmlns:schemaName with schemaValue. An existing declaration with
		/// another URI is replaced, so after the call the prefix maps to schemaValue.
		/// </summary>
		private void SetAttribute(XmlNode node, string schemaName, string schemaValue, XmlNameCache nameCache)
		{
			XmlName xmlName = nameCache.GetName("xmlns:" + schemaName);
			if (node.Attributes.ContainsKey(xmlName))
			{
				if (node.Attributes[xmlName] != schemaValue)
				{
					node.Attributes[xmlName] = schemaValue;
				}
			}
			else
			{
				node.Attributes[xmlName] = schemaValue;
			}
		}

		/// <summary>
		/// Get-or-create: returns the child matching nodeName, or else appends a new empty one at
		/// the end of parent's children. Repeated calls with the same name reuse that node instead
		/// of adding duplicates.
		/// </summary>
		private XmlNode SelectNode(XmlNode parent, string nodeName, XmlNameCache nameCache)
		{
			XmlNode result = parent.SelectSingleNode(nodeName);
			if (result == null)
			{
				result = new XmlNode(nameCache.GetName(nodeName));
				parent.ChildNodes.Add(result);
				result.ParentNode = parent;
			}
			return result;
		}

		/// <summary>
		/// Same as the overload above, but it always overwrites the content, so an existing
		/// element's old value is replaced.
		/// </summary>
		private XmlNode SelectNode(XmlNode parent, string nodeName, string value, XmlNameCache nameCache)
		{
			XmlNode result = SelectNode(parent, nodeName, nameCache);
			result.Content = value;
			return result;
		}

		/// <summary>
		/// Fills the bag of a pdfaExtension:schemas element with the three schema entries the
		/// template lists, reusing entries already present and adding only what is missing.
		/// </summary>
		private void SetSchemas(XmlNode schemas, XmlNameCache nameCache)
		{
			XmlNode bag = SelectNode(schemas, "rdf:Bag", nameCache);
			SelectSchema(bag.ChildNodes, nameCache);
			SchemaExtension(bag.ChildNodes, nameCache);
			SchemaID(bag.ChildNodes, nameCache);
		}

		/// <summary>
		/// Ensures the bag has the Adobe PDF schema entry, matched by its namespace URI, together
		/// with its Trapped property.
		/// </summary>
		private void SelectSchema(List<XmlNode> bag, XmlNameCache nameCache)
		{
			XmlNode li = SelectListItem(bag, "pdfaSchema:namespaceURI", "http://ns.adobe.com/pdf/1.3/", nameCache);
			SelectNode(li, "pdfaSchema:namespaceURI", "http://ns.adobe.com/pdf/1.3/", nameCache);
			SelectNode(li, "pdfaSchema:prefix", "pdf", nameCache);
			SelectNode(li, "pdfaSchema:schema", "Adobe PDF Schema", nameCache);
			XmlNode property = SelectNode(li, "pdfaSchema:property", nameCache);
			XmlNode seq = SelectNode(property, "rdf:Seq", nameCache);
			SelectProperty(seq.ChildNodes, "Trapped", "internal", "A name object indicating whether the document has been modified to include trapping information", "Text", nameCache);
		}

		private void SchemaExtension(List<XmlNode> bag, XmlNameCache nameCache)
		{
			XmlNode li = SelectListItem(bag, "pdfaSchema:namespaceURI", "http://ns.adobe.com/xap/1.0/mm/", nameCache);
			SelectNode(li, "pdfaSchema:namespaceURI", "http://ns.adobe.com/xap/1.0/mm/", nameCache);
			SelectNode(li, "pdfaSchema:prefix", "xmpMM", nameCache);
			SelectNode(li, "pdfaSchema:schema", "XMP Media Management Schema", nameCache);
			XmlNode property = SelectNode(li, "pdfaSchema:property", nameCache);
			XmlNode seq = SelectNode(property, "rdf:Seq", nameCache);
			SelectProperty(seq.ChildNodes, "InstanceID", "internal", "UUID based identifier for specific incarnation of a document", "URI", nameCache);
		}

		/// <summary>
		/// The PDF/A ID entry gets three properties (part, amd and conformance), each matched by
		/// name, so reruns update them instead of appending copies.
		/// </summary>
		private void SchemaID(List<XmlNode> bag, XmlNameCache nameCache)
		{
			XmlNode li = SelectListItem(bag, "pdfaSchema:namespaceURI", "http://www.aiim.org/pdfa/ns/id/", nameCache);
			SelectNode(li, "pdfaSchema:namespaceURI", "http://www.aiim.org/pdfa/ns/id/", nameCache);
			SelectNode(li, "pdfaSchema:prefix", "pdfaid", nameCache);
			SelectNode(li, "pdfaSchema:schema", "PDF/A ID Schema", nameCache);
			XmlNode property = SelectNode(li, "pdfaSchema:property", nameCache);
			XmlNode seq = SelectNode(property, "rdf:Seq", nameCache);
			SelectProperty(seq.ChildNodes, "part", "internal", "Part of PDF/A standard", "Integer", nameCache);
			SelectProperty(seq.ChildNodes, "amd", "internal", "Amendment of PDF/A standard", "Text", nameCache);
			SelectProperty(seq.ChildNodes, "conformance", "internal", "Conformance level of PDF/A standard", "Text", nameCache);
		}

		/// <summary>
		/// Finds the property entry by pdfaProperty:name and sets its four fields. Fields already
		/// present keep their position and only get new content, while missing ones are appended in
		/// the order category, description, name, valueType.
		/// </summary>
		private void SelectProperty(List<XmlNode> seq, string name, string category, string description, string valueType, XmlNameCache nameCache)
		{
			XmlNode li = SelectListItem(seq, "pdfaProperty:name", name, nameCache);
			XmlNode propertyCategry = SelectNode(li, "pdfaProperty:category", category, nameCache);
			SelectNode(li, "pdfaProperty:description", description, nameCache);
			XmlNode propertyName = SelectNode(li, "pdfaProperty:name", name, nameCache);
			XmlNode propertyValueType = SelectNode(li, "pdfaProperty:valueType", valueType, nameCache);
		}

		/// <summary>
		/// Searches linearly for the first item whose child nodeName has exactly nodeContent,
		/// compared as strings; items lacking that child are skipped. With no match a new entry is
		/// appended, so the caller always gets a node to fill.
		/// </summary>
		private XmlNode SelectListItem(List<XmlNode> listItems, string nodeName, string nodeContent, XmlNameCache nameCache)
		{
			XmlNode result = null;
			for (int i = 0; i < listItems.Count; i++)
			{
				XmlNode node = listItems[i].SelectSingleNode(nodeName);
				if (node != null)
				{
					if (node.Content == nodeContent)
					{
						result = listItems[i];
						break;
					}
				}
			}

			if (result == null)
			{
				result = AddSchema(listItems, nameCache);
			}
			return result;
		}

		/// <summary>
		/// Appends an empty rdf:li marked with rdf:parseType Resource, the RDF form that lets its
		/// child elements act as properties of one resource.
		/// </summary>
		private XmlNode AddSchema(List<XmlNode> bag, XmlNameCache nameCache)
		{
			XmlNode li = new XmlNode(nameCache.GetName("rdf:li"));
			li.Attributes[nameCache.GetName("rdf:parseType")] = "Resource";
			bag.Add(li);
			return li;
		}
	}
}
