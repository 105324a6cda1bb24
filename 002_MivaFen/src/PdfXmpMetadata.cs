/*
 * Keeps a PDF metadata stream and regenerates its XMP packet from document information. A new
 * instance starts with an empty stream marked as XML metadata, with PDF/A defaults of part "1" and
 * conformance "B". The internal constructor wraps a stream that already exists. Rebuild parses any
 * existing content, reuses or creates an xmpmeta root and an rdf:RDF element, and fills
 * Description elements for the dc, pdf and xmp prefixes from the document information. It can add
 * PDF/UA and PDF/A identification, then rewrites the stream as an indented UTF-8 document between
 * xpacket instructions. The helpers below find a child node or create it, either by qualified name
 * or by matching the content of a child inside a list of rdf:li entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Xsl;
using System.IO;

using MivaFen.Core.Xml;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.NetCore;

namespace MivaFen
{
    public class PdfXmpMetadata
    {
        #region Private Members

        /// <summary>
        /// The stream that Rebuild and the Metadata property both read and rewrite in place. Its
        /// InternalStream holds the serialized packet bytes.
        /// </summary>
        private PdfCosStream m_cosMetadata;
        /// <summary>
        /// Switch read by Rebuild. While it is false, no pdfaid or pdfaExtension description is
        /// added or updated.
        /// </summary>
        private bool m_modified;
        /// <summary>
        /// PDF/A part value. It is formatted into m_pdfaBlock and written to pdfaid:part by
        /// SetupPdfaExtensionFields. The public constructor sets "1"; the internal constructor
        /// leaves it null.
        /// </summary>
        private string m_pdfaPart;
        /// <summary>
        /// PDF/A conformance value, used beside m_pdfaPart in the same two places. The public
        /// constructor sets "B".
        /// </summary>
        private string m_pdfaConformance;
        /// <summary>
        /// Switch read by Rebuild. When it is true, a pdfuaid description is found or created and
        /// its part is set to "1".
        /// </summary>
        private bool m_pdfaUA;
        /// <summary>
        /// Template for String.Format: {0} receives m_pdfaPart and {1} receives m_pdfaConformance.
        /// For example, "1" and "B" yield &lt;pdfaid:part&gt;1&lt;/pdfaid:part&gt; and
        /// &lt;pdfaid:conformance&gt;B&lt;/pdfaid:conformance&gt;. The template holds an
        /// extension-schema description followed by a separate pdfaid description, and carries its
        /// own xmlns declarations for the prefixes it uses. Any literal brace added to this text
        /// would have to be doubled, or String.Format would reject it.
        /// </summary>
        private const string m_pdfaBlock = "<rdf:Description rdf:about=\"\"\r\n    xmlns:pdfaExtension=\"http://www.aiim.org/pdfa/ns/extension/\"    xmlns:pdfaSchema=\"http://www.aiim.org/pdfa/ns/schema#\"    xmlns:pdfaProperty=\"http://www.aiim.org/pdfa/ns/property#\">\r\n<pdfaExtension:schemas>\r\n   <rdf:Bag>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/pdf/1.3/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdf</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>Adobe PDF Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>A name object indicating whether the document has been modified to include trapping information</pdfaProperty:description>\r\n                  <pdfaProperty:name>Trapped</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/xap/1.0/mm/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>xmpMM</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>XMP Media Management Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>UUID based identifier for specific incarnation of a document</pdfaProperty:description>\r\n                  <pdfaProperty:name>InstanceID</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>URI</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://www.aiim.org/pdfa/ns/id/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdfaid</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>PDF/A ID Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Part of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>part</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Integer</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Amendment of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>amd</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Conformance level of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>conformance</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n   </rdf:Bag>\r\n</pdfaExtension:schemas>\r\n</rdf:Description>\r\n<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\r\n    <pdfaid:part>{0}</pdfaid:part>\r\n    <pdfaid:conformance>{1}</pdfaid:conformance>\r\n</rdf:Description>\r\n";
        private string m_pdfaAdvancedFields;
        private string m_extensionFields;
        private string m_xmpExtension;
        /// <summary>
        /// Format template whose {0} takes a PDF/UA part number, inside its own Description with
        /// its own namespace declaration.
        /// </summary>
        private const string m_pdfuaBlock = "<rdf:Description rdf:about=\"\" xmlns:pdfuaid=\"http://www.aiim.org/pdfua/ns/id/\">\r\n    <pdfuaid:part>{0}</pdfuaid:part>\r\n</rdf:Description>\r\n";

        #endregion

        #region Constructors
        
        /// <summary>
        /// Builds an empty metadata stream typed as Metadata with subtype XML. Its InternalStream
        /// starts at length zero, so the first Rebuild skips parsing and builds the whole tree from
        /// scratch.
        /// </summary>
        public PdfXmpMetadata()
        {
            m_cosMetadata = new PdfCosStream();
            m_cosMetadata[PdfNames.Type] = PdfNames.Metadata;
            m_cosMetadata[PdfNames.Subtype] = PdfNames.XML;
            m_cosMetadata.InternalStream = new PdfBlockStream();
            m_pdfaPart = "1";
            m_pdfaConformance = "B";
        }

        /// <summary>
        /// Wraps an existing stream without changing it. PdfAPart and PdfAConformance stay null
        /// here. If Modified is set before they are assigned, String.Format renders the null
        /// arguments as empty strings in the inserted block.
        /// </summary>
        internal PdfXmpMetadata(PdfCosStream cosMetadata)
        {
            m_cosMetadata = cosMetadata;
        }

        #endregion

        #region Internal Interface

        /// <summary>
        /// The same stream instance that Rebuild and the Metadata setter rewrite, so whoever holds
        /// it sees their changes.
        /// </summary>
        internal PdfCosStream CosMetadata
        {
            get { return m_cosMetadata; }
        }

        /// <summary>
        /// Nothing in this class sets it; a caller must set it to true before Rebuild for PDF/A
        /// identification to be written.
        /// </summary>
        internal bool Modified
        {
            get { return m_modified; }
            set { m_modified = value; }
        }

        /// <summary>
        /// Read when the PDF/A block is formatted or when pdfaid:part is refreshed, so it must be
        /// set before Rebuild to take effect.
        /// </summary>
        internal string PdfAPart
        {
            get { return m_pdfaPart; }
            set { m_pdfaPart = value; }
        }

        /// <summary>
        /// Read together with PdfAPart in the same two places of Rebuild.
        /// </summary>
        internal string PdfAConformance
        {
            get { return m_pdfaConformance; }
            set { m_pdfaConformance = value; }
        }
        /// <summary>
        /// Must be set before Rebuild for the pdfuaid description to be produced.
        /// </summary>
        internal bool PdfUA
        {
            get { return m_pdfaUA; }
            set { m_pdfaUA = value; }
        }

        internal string PdfAAdvancedFields
        {
            get { return m_pdfaAdvancedFields; }
            set { m_pdfaAdvancedFields = value; }
        }

        internal string ExtensionFields
        {
            get { return m_extensionFields; }
            set { m_extensionFields = value; }
        }

        internal string XmpExtension
        {
            get { return m_xmpExtension; }
            set {m_xmpExtension = value;}
        }

        /// <summary>
        /// Raw access to the packet as text. The getter returns the decoded stream bytes as UTF-8.
        /// The setter stores the new text unfiltered, replacing whatever Rebuild wrote. A later
        /// Rebuild parses this text again, if it is not empty.
        /// </summary>
        public string Metadata
        {
            get
            {
                PdfBlockStream decodedStream = m_cosMetadata.DecodedStream as PdfBlockStream;
                byte[] bytes = decodedStream.ToArray();
                // Decoding the whole byte array means a stream of length zero yields an empty
                // string.
                return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
            }
            set
            {
                // Null is treated as empty, which leaves a zero-length stream; the next Rebuild
                // then skips parsing and starts a fresh tree.
                if (value == null)
                    value = "";

                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(value);
                // The filter entry is removed first, so the plain UTF-8 bytes written below are
                // not later decoded as if they were still compressed or encoded.
                m_cosMetadata[PdfNames.Filter] = null;
                // Truncating before the write keeps a shorter value from leaving trailing bytes of
                // the previous content. For example, writing "ab" over "abcd" leaves exactly 2
                // bytes.
                m_cosMetadata.InternalStream.SetLength(0);
                m_cosMetadata.InternalStream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Rebuilds the packet from docInfo in this order: parse the old content, make sure the
        /// root and rdf:RDF exist, update the dc, pdf and xmp descriptions, and optionally the
        /// PDF/UA and PDF/A ones. Only then does it truncate and serialize. Existing descriptions
        /// are reused, so calling it again updates values in place instead of duplicating them.
        /// Exceptions raised inside are caught below and not rethrown.
        /// </summary>
        internal void Rebuild(PdfDocumentInformation docInfo)
        {
            // doc is the tree that gets saved. xmpDoc receives the parsed old content, which is
            // either adopted as doc or wrapped under a new root.
            XmlDocument doc = new XmlDocument();
            XmlDocument xmpDoc = new XmlDocument();

            try
            {
                XmlNameCache nameCache = new XmlNameCache();

                // Parsing happens only when the stream holds bytes. A new instance, or one whose
                // Metadata was set to "", goes straight to building a fresh root.
                if (m_cosMetadata.InternalStream.Length > 0)
                {
                    xmpDoc.Load(m_cosMetadata.DecodedStream);
                    if (xmpDoc.Root != null)
                    {
                        // A parsed root named xmpmeta is kept as the output tree. Any other root,
                        // such as a bare rdf:RDF, stays in xmpDoc and is wrapped below.
                        if (xmpDoc.Root.Name.LocalName == "xmpmeta")
                        {
                            doc = xmpDoc;
                            xmpDoc = null;
                        }
                    }
                }

                // Root is still missing either because nothing was parsed or because the parsed
                // root was not xmpmeta.
                if (doc.Root == null)
                {
                    doc.Root = new XmlNode(nameCache.GetName("x:xmpmeta"));
                    doc.Root.Attributes = new Dictionary<XmlName, string>();
                    doc.Root.Attributes[nameCache.GetName("xmlns:x")] = "adobe:ns:meta/";
                    doc.Root.XmlNamespace = nameCache.GetName("xmlns:x");

                    if (xmpDoc != null)
                    {
                        if (xmpDoc.Root != null)
                        {
                            // The parsed root is moved under the new xmpmeta root. ChildNodes.Add
                            // is paired with an explicit ParentNode assignment here, as it is at
                            // most insertion points in this file.
                            doc.Root.ChildNodes.Add(xmpDoc.Root);
                            xmpDoc.Root.ParentNode = doc.Root;
                            xmpDoc = null;
                        }
                    }
                }

                // The rdf:RDF element is looked up by path from the root; one is created only when
                // the lookup fails. This keeps repeated rebuilds from stacking RDF elements.
                XmlNode rdfNode = doc.Root.SelectSingleNode(new string[] { "rdf:RDF" });
                if (rdfNode == null)
                {
                    rdfNode = new XmlNode(nameCache.GetName("rdf:RDF"));
                    rdfNode.Attributes = new Dictionary<XmlName, string>();
                    rdfNode.Attributes[nameCache.GetName("xmlns:rdf")] = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
                    rdfNode.XmlNamespace = nameCache.GetName("xmlns:rdf");
                    doc.Root.ChildNodes.Add(rdfNode);
                    rdfNode.ParentNode = doc.Root;
                }

                // The Dublin Core description is looked up with the xmlns:dc name. The dc:format
                // child with the PDF media type is added only when the description itself is
                // created here; an existing description keeps its other children.
                XmlNode dcNode = rdfNode.SelectSingleNode("rdf:Description", "xmlns:dc", null);
                if (dcNode == null)
                {
                    dcNode = new XmlNode(nameCache.GetName("rdf:Description"));
                    dcNode.Attributes = new Dictionary<XmlName, string>();
                    dcNode.Attributes[nameCache.GetName("rdf:about")] = "";
                    dcNode.Attributes[nameCache.GetName("xmlns:dc")] = "http://purl.org/dc/elements/1.1/";
                    rdfNode.ChildNodes.Add(dcNode);
                    dcNode.ParentNode = rdfNode;

                    XmlNode dcFormatNode = new XmlNode(nameCache.GetName("dc:format"));
                    dcFormatNode.Content = "application/pdf";
                    dcNode.ChildNodes.Add(dcFormatNode);
                    dcFormatNode.ParentNode = dcNode;
                }

                // Title, description, subject and creator are rewritten from docInfo on every
                // call.
                SetupFreeTextData(dcNode, nameCache, docInfo);

                // The same find-or-create pattern, keyed on the xmlns:pdf declaration.
                XmlNode pdfNode = rdfNode.SelectSingleNode("rdf:Description", "xmlns:pdf", null);
                if (pdfNode == null)
                {
                    pdfNode = new XmlNode(nameCache.GetName("rdf:Description"));
                    pdfNode.Attributes = new Dictionary<XmlName, string>();
                    pdfNode.Attributes[nameCache.GetName("rdf:about")] = "";
                    pdfNode.Attributes[nameCache.GetName("xmlns:pdf")] = "http://ns.adobe.com/pdf/1.3/";
                    rdfNode.ChildNodes.Add(pdfNode);
                    pdfNode.ParentNode = rdfNode;
                }

                SetupInteractiveFormFields(pdfNode, nameCache, docInfo);

                // The same find-or-create pattern, keyed on the xmlns:xmp declaration, for tool
                // and date fields.
                XmlNode xmpNode = rdfNode.SelectSingleNode("rdf:Description", "xmlns:xmp", null);
                if (xmpNode == null)
                {
                    xmpNode = new XmlNode(nameCache.GetName("rdf:Description"));
                    xmpNode.Attributes = new Dictionary<XmlName, string>();
                    xmpNode.Attributes[nameCache.GetName("rdf:about")] = "";
                    xmpNode.Attributes[nameCache.GetName("xmlns:xmp")] = "http://ns.adobe.com/xap/1.0/";
                    rdfNode.ChildNodes.Add(xmpNode);
                    xmpNode.ParentNode = rdfNode;
                }

                SetupXmpFields(xmpNode, nameCache, docInfo);

                // The PDF/UA identification is added or updated only when PdfUA is set.
                if (m_pdfaUA)
                {
                    // An existing pdfuaid description is reused, so repeated rebuilds keep one. A
                    // new one gets the declaration that SetupPDFUAFields would otherwise add.
                    XmlNode xmpExtensionNode = rdfNode.SelectSingleNode("rdf:Description", "xmlns:pdfuaid", null);
                    if (xmpExtensionNode == null)
                    {
                        xmpExtensionNode = new XmlNode(nameCache.GetName("rdf:Description"));
                        xmpExtensionNode.Attributes = new Dictionary<XmlName, string>();
                        xmpExtensionNode.Attributes[nameCache.GetName("rdf:about")] = "";
                        xmpExtensionNode.Attributes[nameCache.GetName("xmlns:pdfuaid")] = "http://www.aiim.org/pdfua/ns/id/";
                        rdfNode.ChildNodes.Add(xmpExtensionNode);
                        xmpExtensionNode.ParentNode = rdfNode;
                    }
                    SetupPDFUAFields(xmpExtensionNode, nameCache);
                }

                // The PDF/A identification and extension block are written only when Modified
                // has been set.
                if (m_modified)
                {
                    // With an existing extension description, a separate pdfaid description is
                    // dropped, and part and conformance are written into the extension description
                    // instead. Without one, the formatted template is appended in a single step.
                    XmlNode pdfaExtensionNode = rdfNode.SelectSingleNode("rdf:Description", "xmlns:pdfaExtension", null);
                    if (pdfaExtensionNode != null)
                    {
                        XmlNode pdfaidNode = rdfNode.SelectSingleNode("rdf:Description", "xmlns:pdfaid", null);
                        // The cast to object forces a reference comparison. A single description
                        // that carries both the pdfaExtension and pdfaid declarations is therefore
                        // matched by both lookups and is not removed.
                        if (pdfaidNode != null && (object)pdfaidNode != pdfaExtensionNode)
                        {
                            rdfNode.ChildNodes.Remove(pdfaidNode);
                        }

                        SetupPdfaExtensionFields(pdfaExtensionNode, nameCache);
                    }
                    else
                    {
                        // The template goes in as one raw node. For example, part "2" with
                        // conformance "U" produces <pdfaid:part>2</pdfaid:part> and
                        // <pdfaid:conformance>U</pdfaid:conformance>.
                        pdfaExtensionNode = new XmlRawNode(String.Format(m_pdfaBlock, m_pdfaPart, m_pdfaConformance));
                        rdfNode.ChildNodes.Add(pdfaExtensionNode);
                        pdfaExtensionNode.ParentNode = rdfNode;
                    }
                }

                // Truncation waits until the tree is complete, because the parse above read the
                // old content from this same stream.
                m_cosMetadata.InternalStream.SetLength(0);
                // The opening xpacket instruction is written as plain text before the XML writer
                // starts, so it appears ahead of the root element.
                ContentStreamWriter.WriteText(m_cosMetadata.InternalStream, "<?xpacket begin=\"\" id=\"W5M0MpCehiHzreSzNTczkc9d\"?>\r\n");
                System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
                writerSettings.Encoding = System.Text.Encoding.UTF8;
                writerSettings.Indent = true;
                writerSettings.CheckCharacters = false;
                // OmitXmlDeclaration keeps an XML declaration from appearing after the xpacket
                // header. CheckCharacters false lets characters that are invalid in XML pass
                // through without the writer throwing.
                writerSettings.OmitXmlDeclaration = true;
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(m_cosMetadata.InternalStream,writerSettings);
                doc.Root.Save(writer);
                // The flush pushes the writer's buffered output into the stream, so the closing
                // instruction lands after the XML instead of in the middle of it.
                writer.Flush();
                // end="w" marks the packet as writable in place under the XMP packet convention.
                ContentStreamWriter.WriteText(m_cosMetadata.InternalStream, "\r\n<?xpacket end=\"w\"?>");
            }
            catch { }
        }

        /// <summary>
        /// Rewrites the Dublin Core children of dcNode. Title and description each become an
        /// rdf:Alt with a single x-default rdf:li, and their previous children are cleared, so
        /// other language entries are dropped. Keywords become a Bag only when docInfo.Keywords is
        /// non-empty; otherwise an existing dc:subject is left as it was. The author becomes a
        /// single Seq entry holding the whole Author string.
        /// </summary>
        private void SetupFreeTextData(XmlNode dcNode, XmlNameCache nameCache, PdfDocumentInformation docInfo)
        {
            // title
            XmlNode titleNode = dcNode.SelectSingleNode(new string[] { "dc:title" });
            if (titleNode == null)
            {
                titleNode = new XmlNode(nameCache.GetName("dc:title"));
                dcNode.ChildNodes.Add(titleNode);
                titleNode.ParentNode = dcNode;
            }

            // Clearing before adding keeps repeated rebuilds from piling up Alt elements under the
            // title.
            titleNode.ChildNodes.Clear();
            XmlNode altNode = new XmlNode(nameCache.GetName("rdf:Alt"));
            titleNode.ChildNodes.Add(altNode);
            altNode.ParentNode = titleNode;

            XmlNode liNode = new XmlNode(nameCache.GetName("rdf:li"));
            altNode.ChildNodes.Add(liNode);
            liNode.ParentNode = altNode;
            liNode.Attributes = new Dictionary<XmlName, string>();
            // x-default marks the language-neutral alternative that XMP readers use when no
            // specific language matches.
            liNode.Attributes[nameCache.GetName("xml:lang")] = "x-default";
            liNode.Content = docInfo.Title;

            // description
            XmlNode descriptionNode = dcNode.SelectSingleNode(new string[] { "dc:description" });
            if (descriptionNode == null)
            {
                descriptionNode = new XmlNode(nameCache.GetName("dc:description"));
                dcNode.ChildNodes.Add(descriptionNode);
                descriptionNode.ParentNode = dcNode;
            }
            descriptionNode.ChildNodes.Clear();
            altNode = new XmlNode(nameCache.GetName("rdf:Alt"));
            descriptionNode.ChildNodes.Add(altNode);
            altNode.ParentNode = descriptionNode;

            liNode = new XmlNode(nameCache.GetName("rdf:li"));
            altNode.ChildNodes.Add(liNode);
            liNode.ParentNode = altNode;
            liNode.Attributes = new Dictionary<XmlName, string>();
            liNode.Attributes[nameCache.GetName("xml:lang")] = "x-default";
            liNode.Content = docInfo.Subject;

            // keywords
            if (docInfo.Keywords.Length > 0)
            {
                XmlNode subjectNode = dcNode.SelectSingleNode(new string[] { "dc:subject" });
                if (subjectNode == null)
                {
                    subjectNode = new XmlNode(nameCache.GetName("dc:subject"));
                    dcNode.ChildNodes.Add(subjectNode);
                    subjectNode.ParentNode = dcNode;
                }
                subjectNode.ChildNodes.Clear();

                XmlNode bag = new XmlNode(nameCache.GetName("rdf:Bag"));
                subjectNode.ChildNodes.Add(bag);
                bag.ParentNode = subjectNode;

                // Splitting on both separators, then trimming, turns "pdf, xmp;tags" into the
                // entries "pdf", "xmp" and "tags". Adjacent separators still yield an entry:
                // "a,,b" gives "a", "" and "b".
                string[] keywords = docInfo.Keywords.Split(new char[] { ',', ';' });
                for (int i = 0; i < keywords.Length; ++i)
                {
                    XmlNode keywordNode = new XmlNode(nameCache.GetName("rdf:li"));
                    bag.ChildNodes.Add(keywordNode);
                    keywordNode.ParentNode = bag;
                    keywordNode.Content = keywords[i].Trim();
                }
            }

            // author
            XmlNode creatorNode = dcNode.SelectSingleNode(new string[] { "dc:creator" });
            if (creatorNode == null)
            {
                creatorNode = new XmlNode(nameCache.GetName("dc:creator"));
                dcNode.ChildNodes.Add(creatorNode);
                creatorNode.ParentNode = dcNode;
            }
            creatorNode.ChildNodes.Clear();

            XmlNode seq = new XmlNode(nameCache.GetName("rdf:Seq"));
            creatorNode.ChildNodes.Add(seq);
            seq.ParentNode = creatorNode;

            XmlNode authorNode = new XmlNode(nameCache.GetName("rdf:li"));
            seq.ChildNodes.Add(authorNode);
            authorNode.ParentNode = seq;
            // The author is not split, so "A; B" stays a single rdf:li.
            authorNode.Content = docInfo.Author;
        }

        /// <summary>
        /// Writes pdf:Keywords as the unsplit keywords string, unlike the Bag built for dc:subject,
        /// and writes pdf:Producer. Only Content is replaced; any other children of pdfNode remain.
        /// </summary>
        private void SetupInteractiveFormFields(XmlNode pdfNode, XmlNameCache nameCache, PdfDocumentInformation docInfo)
        {
            XmlNode keywordsNode = pdfNode.SelectSingleNode(new string[] { "pdf:Keywords" });
            if (keywordsNode == null)
            {
                keywordsNode = new XmlNode(nameCache.GetName("pdf:Keywords"));
                pdfNode.ChildNodes.Add(keywordsNode);
                keywordsNode.ParentNode = pdfNode;
            }
            keywordsNode.Content = docInfo.Keywords;

            XmlNode producerNode = pdfNode.SelectSingleNode(new string[] { "pdf:Producer" });
            if (producerNode == null)
            {
                producerNode = new XmlNode(nameCache.GetName("pdf:Producer"));
                pdfNode.ChildNodes.Add(producerNode);
                producerNode.ParentNode = pdfNode;
            }
            producerNode.Content = docInfo.Producer;
        }

        /// <summary>
        /// Writes xmp:CreatorTool from docInfo.Creator, and xmp:CreateDate and xmp:ModifyDate as
        /// XMP date strings produced by ToXmpDateString. Each node is found or created, then its
        /// Content is overwritten.
        /// </summary>
        private void SetupXmpFields(XmlNode xmpNode, XmlNameCache nameCache, PdfDocumentInformation docInfo)
        {
            // CreatorTool
            XmlNode creatorToolNode = xmpNode.SelectSingleNode(new string[] { "xmp:CreatorTool" });
            if (creatorToolNode == null)
            {
                creatorToolNode = new XmlNode(nameCache.GetName("xmp:CreatorTool"));
                xmpNode.ChildNodes.Add(creatorToolNode);
                creatorToolNode.ParentNode = xmpNode;
            }
            creatorToolNode.Content = docInfo.Creator;

            // CreateDate
            XmlNode createDateNode = xmpNode.SelectSingleNode(new string[] { "xmp:CreateDate" });
            if (createDateNode == null)
            {
                createDateNode = new XmlNode(nameCache.GetName("xmp:CreateDate"));
                xmpNode.ChildNodes.Add(createDateNode);
                createDateNode.ParentNode = xmpNode;
            }
            createDateNode.Content = PdfStreamLiteralValue.ToXmpDateString(docInfo.CreationDate);

            // ModifyDate
            XmlNode modifyDateNode = xmpNode.SelectSingleNode(new string[] { "xmp:ModifyDate" });
            if (modifyDateNode == null)
            {
                modifyDateNode = new XmlNode(nameCache.GetName("xmp:ModifyDate"));
                xmpNode.ChildNodes.Add(modifyDateNode);
                modifyDateNode.ParentNode = xmpNode;
            }
            modifyDateNode.Content = PdfStreamLiteralValue.ToXmpDateString(docInfo.ModifyDate);

        }

        /// <summary>
        /// Ensures the pdfuaid declaration on the description and sets pdfuaid:part to the fixed
        /// value "1".
        /// </summary>
        private void SetupPDFUAFields(XmlNode xmpNode, XmlNameCache nameCache)
        {
            FindXmlNamespace(xmpNode, "pdfuaid", "http://www.aiim.org/pdfua/ns/id/", nameCache);

            //part
            XmlNode partNode = SetupMetadataPropertyField(xmpNode, "pdfuaid:part", "1", nameCache);
        }

        /// <summary>
        /// Refreshes an existing extension description. It ensures three namespace declarations and
        /// overwrites pdfaid:part and pdfaid:conformance with the current fields. It also makes
        /// sure a pdfaExtension:schemas child exists, creating an empty one when absent.
        /// </summary>
        private void SetupPdfaExtensionFields(XmlNode xmpNode, XmlNameCache nameCache)
        {
            // setup xml namespaces
            FindXmlNamespace(xmpNode, "pdfaid", "http://www.aiim.org/pdfa/ns/id/", nameCache);
            FindXmlNamespace(xmpNode, "pdfaSchema", "http://www.aiim.org/pdfa/ns/schema#", nameCache);
            FindXmlNamespace(xmpNode, "pdfaProperty", "http://www.aiim.org/pdfa/ns/property#", nameCache);
            
            //part
            XmlNode partNode = SetupMetadataPropertyField(xmpNode, "pdfaid:part", m_pdfaPart, nameCache);

            // conformance
            XmlNode conformanceNode = SetupMetadataPropertyField(xmpNode, "pdfaid:conformance", m_pdfaConformance, nameCache);

            // schemas - pdfaExtension:schemas
            XmlNode pdfaExtensionSchemasNode = GetXmlNode(xmpNode, "pdfaExtension:schemas", nameCache);
        }

        /// <summary>
        /// Makes the xmlns attribute for the given prefix equal xmlNamespaceValue, whether it was
        /// missing or held another value. Afterward it always matches. It writes into
        /// xmlNode.Attributes directly, so that dictionary has to exist already.
        /// </summary>
        private void FindXmlNamespace(XmlNode xmlNode, string xmlNamespace,string xmlNamespaceValue, XmlNameCache nameCache)
        {
            XmlName xmlNamespaceName = nameCache.GetName("xmlns:" + xmlNamespace);
            if (xmlNode.Attributes.ContainsKey(xmlNamespaceName))
            {
                if (xmlNode.Attributes[xmlNamespaceName] != xmlNamespaceValue)
                {
                    // replace - the provided value is the correct one
                    xmlNode.Attributes[xmlNamespaceName] = xmlNamespaceValue;
                }
            }
            else
            {
                xmlNode.Attributes[xmlNamespaceName] = xmlNamespaceValue;
            }
        }

        /// <summary>
        /// Find-or-create by qualified name beneath parentNode. A second call with the same name
        /// returns the node the first call created, which is what keeps rebuilds from duplicating
        /// elements.
        /// </summary>
        private XmlNode GetXmlNode(XmlNode parentNode, string nodeName, XmlNameCache nameCache)
        {
            XmlNode resultNode = parentNode.SelectSingleNode(new string[] { nodeName });
            if (resultNode == null)
            {
                resultNode = new XmlNode(nameCache.GetName(nodeName));
                parentNode.ChildNodes.Add(resultNode);
                resultNode.ParentNode = parentNode;
            }

            return resultNode;
        }

        /// <summary>
        /// Find-or-create the named child, then overwrite its Content with nodeValue, so old text
        /// is replaced rather than appended.
        /// </summary>
        private XmlNode SetupMetadataPropertyField(XmlNode xmlNode, string nodeName, string nodeValue, XmlNameCache nameCache)
        {
            XmlNode resultNode = GetXmlNode(xmlNode, nodeName, nameCache);
            resultNode.Content = nodeValue;
            return resultNode;
        }

        /// <summary>
        /// Ensures an rdf:Bag under schemasNode and refreshes three schema entries in the order
        /// pdf, xmpMM, pdfaid. Each entry is matched by the content of its namespaceURI child, so
        /// an existing entry is updated and a missing one is appended.
        /// </summary>
        private void SetupPdfaExtensionSchemaBag(XmlNode schemasNode, XmlNameCache nameCache)
        {
            XmlNode pdfaExtensionBagNode = GetXmlNode(schemasNode, "rdf:Bag", nameCache);
            SetupPdfExtensionField(pdfaExtensionBagNode.ChildNodes, nameCache);
            SetupXmpExtensionField(pdfaExtensionBagNode.ChildNodes, nameCache);
            SetupPdfaIdExtensionField(pdfaExtensionBagNode.ChildNodes, nameCache);
        }

        private void SetupPdfExtensionField(List<XmlNode> pdfaBagChildNodes, XmlNameCache nameCache)
        {
            // Finds the Bag entry whose pdfaSchema:namespaceURI child holds the pdf schema URI, or
            // appends a new rdf:li that the following calls fill in.
            XmlNode pdfLiNode = GetXmlNode(pdfaBagChildNodes, "pdfaSchema:namespaceURI", "http://ns.adobe.com/pdf/1.3/", nameCache);
            // setup namespace uri
            XmlNode pdfNamespaceUriNode = SetupMetadataPropertyField(pdfLiNode, "pdfaSchema:namespaceURI", "http://ns.adobe.com/pdf/1.3/", nameCache);
            // setup namespace prefix
            XmlNode pdfNamespacePrefixNode = SetupMetadataPropertyField(pdfLiNode, "pdfaSchema:prefix", "pdf", nameCache);
            // setup namespace schema name
            XmlNode pdfNamespaceSchemaNode = SetupMetadataPropertyField(pdfLiNode, "pdfaSchema:schema", "Adobe PDF Schema", nameCache);

            // setup namespace properties
            XmlNode pdfSchemaPropertyNode = GetXmlNode(pdfLiNode, "pdfaSchema:property", nameCache);
            // The property list is an rdf:Seq under pdfaSchema:property; SetupProperty matches its
            // entries by property name.
            XmlNode pdfSeqNode = GetXmlNode(pdfSchemaPropertyNode, "rdf:Seq", nameCache);
            // name, category, description, valueType
            SetupProperty(pdfSeqNode.ChildNodes, "Trapped", "internal", "A name object indicating whether the document has been modified to include trapping information", "Text", nameCache);
        }

        private void SetupXmpExtensionField(List<XmlNode> pdfaBagChildNodes, XmlNameCache nameCache)
        {
            // Same lookup as for the pdf entry, keyed on the xmpMM namespace URI.
            XmlNode xmpMMLiNode = GetXmlNode(pdfaBagChildNodes, "pdfaSchema:namespaceURI", "http://ns.adobe.com/xap/1.0/mm/", nameCache);
            // setup namespace uri
            XmlNode xmpNamespaceUriNode = SetupMetadataPropertyField(xmpMMLiNode, "pdfaSchema:namespaceURI", "http://ns.adobe.com/xap/1.0/mm/", nameCache);
            // setup namespace prefix
            XmlNode xmpNamespacePrefixNode = SetupMetadataPropertyField(xmpMMLiNode, "pdfaSchema:prefix", "xmpMM", nameCache);
            // setup namespace schema name
            XmlNode xmpNamespaceSchemaNode = SetupMetadataPropertyField(xmpMMLiNode, "pdfaSchema:schema", "XMP Media Management Schema", nameCache);

            // setup namespace properties
            XmlNode xmpSchemaPropertyNode = GetXmlNode(xmpMMLiNode, "pdfaSchema:property", nameCache);
            // The Seq that receives the InstanceID property definition.
            XmlNode xmpSeqNode = GetXmlNode(xmpSchemaPropertyNode, "rdf:Seq", nameCache);
            // name, category, description, valueType
            SetupProperty(xmpSeqNode.ChildNodes, "InstanceID", "internal", "UUID based identifier for specific incarnation of a document", "URI", nameCache);
        }

        private void SetupPdfaIdExtensionField(List<XmlNode> pdfaBagChildNodes, XmlNameCache nameCache)
        {
            // Same lookup again, keyed on the pdfaid namespace URI.
            XmlNode pdfaIdLiNode = GetXmlNode(pdfaBagChildNodes, "pdfaSchema:namespaceURI", "http://www.aiim.org/pdfa/ns/id/", nameCache);
            // setup namespace uri
            XmlNode pdfaIdNamespaceUriNode = SetupMetadataPropertyField(pdfaIdLiNode, "pdfaSchema:namespaceURI", "http://www.aiim.org/pdfa/ns/id/", nameCache);
            // setup namespace prefix
            XmlNode pdfaIdNamespacePrefixNode = SetupMetadataPropertyField(pdfaIdLiNode, "pdfaSchema:prefix", "pdfaid", nameCache);
            // setup namespace schema name
            XmlNode pdfaIdNamespaceSchemaNode = SetupMetadataPropertyField(pdfaIdLiNode, "pdfaSchema:schema", "PDF/A ID Schema", nameCache);

            // setup namespace properties
            XmlNode pdfaIdSchemaPropertyNode = GetXmlNode(pdfaIdLiNode, "pdfaSchema:property", nameCache);
            // This Seq receives three property definitions, for part, amd and conformance.
            XmlNode pdfaIdSeqNode = GetXmlNode(pdfaIdSchemaPropertyNode, "rdf:Seq", nameCache);
            // name, category, description, valueType
            SetupProperty(pdfaIdSeqNode.ChildNodes, "part", "internal", "Part of PDF/A standard", "Integer", nameCache);
            // Each SetupProperty call matches its own entry by name, so the order of these calls
            // fixes only the order in which missing entries get appended.
            SetupProperty(pdfaIdSeqNode.ChildNodes, "amd", "internal", "Amendment of PDF/A standard", "Text", nameCache);
            SetupProperty(pdfaIdSeqNode.ChildNodes, "conformance", "internal", "Conformance level of PDF/A standard", "Text", nameCache);
        }

        /// <summary>
        /// Finds the rdf:li in the list whose pdfaProperty:name equals name, or appends one. It
        /// then overwrites the category, description, name and valueType children with the given
        /// values.
        /// </summary>
        private void SetupProperty(List<XmlNode> pdfaIdSeqChildNodes, string name,
                                       string value_category,
                                       string value_description,
                                       string value_valueType, XmlNameCache nameCache
                                                                                              )
        {
            XmlNode propLiNode = GetXmlNode(pdfaIdSeqChildNodes, "pdfaProperty:name", name, nameCache);

            // setup property category
            XmlNode propertyCategoryNode = SetupMetadataPropertyField(propLiNode, "pdfaProperty:category", value_category, nameCache);
            // setup property description
            XmlNode propertyDescriptionNode = SetupMetadataPropertyField(propLiNode, "pdfaProperty:description", value_description, nameCache);
            // setup property name
            XmlNode propertyNameNode = SetupMetadataPropertyField(propLiNode, "pdfaProperty:name", name, nameCache);
            // setup property valueType
            XmlNode propertyValueTypeNode = SetupMetadataPropertyField(propLiNode, "pdfaProperty:valueType", value_valueType, nameCache);
        }

        /// <summary>
        /// Scans the list in order and returns the first item whose nodeName child has Content
        /// equal to nodeValue. The == comparison is ordinal and case-sensitive. For example, with
        /// entries named "part" and "amd", searching for "amd" returns the second. When nothing
        /// matches, a new rdf:li is appended and returned for the caller to fill.
        /// </summary>
        private XmlNode GetXmlNode(List<XmlNode> xmlNodes, string nodeName, string nodeValue, XmlNameCache nameCache)
        {
            XmlNode foundNode = null;
            for (int i = 0; i < xmlNodes.Count; i++)
            {
                XmlNode resultNode = xmlNodes[i].SelectSingleNode(new string[] { nodeName });
                if (resultNode != null)
                {
                    if (resultNode.Content == nodeValue)
                    {
                        foundNode = xmlNodes[i];
                        break;
                    }
                }
            }

            if (foundNode == null)
                foundNode = CreateXmlNodeLi(xmlNodes, nameCache);

            return foundNode;
        }

        /// <summary>
        /// Creates an rdf:li with rdf:parseType="Resource", so its child elements are read as
        /// properties of one resource, and appends it to the end of the given list.
        /// </summary>
        private XmlNode CreateXmlNodeLi(List<XmlNode> nodes, XmlNameCache nameCache)
        {
            XmlNode foundNode = new XmlNode(nameCache.GetName("rdf:li"));
            foundNode.Attributes[nameCache.GetName("rdf:parseType")] = "Resource";
            nodes.Add(foundNode);
            return foundNode;
        }

        #endregion
    }
}
