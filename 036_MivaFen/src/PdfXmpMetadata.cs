/*
 * Keeps a PDF metadata stream that holds XML text and regenerates that XML from document
 * information fields. The Metadata property reads and replaces the raw bytes as UTF-8.
 * ChangePlugin parses the current content, reuses or wraps its root, finds or creates one
 * description node per schema, fills each one through an Update helper, and then serializes the
 * tree back into the same stream. The flags and strings exposed by the trailing properties must be
 * set before ChangePlugin runs, because they decide whether the optional identification
 * descriptions are written and which part and conformance values they carry. The extension-schema
 * writers share find-or-create helpers that key entries by a child element's content, so running
 * them again updates entries instead of adding new ones.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Win;

namespace MivaFen
{
    public class PdfXmpMetadata
    {
        /// <summary>
        /// The COS stream being edited. The Metadata setter and ChangePlugin both truncate and
        /// rewrite its InternalStream in place, and ReduceGroup returns this same instance, so
        /// changes made through either reference are shared.
        /// </summary>
        private PdfCosStream stream;
        /// <summary>
        /// When true, ChangePlugin adds or refreshes the PDF/A identification description. It is
        /// toggled through BatchBuildDatabase.
        /// </summary>
        private bool writePdfAIdentification;
        /// <summary>
        /// PDF/A part and conformance values. The public constructor fills them from lookups and
        /// the internal constructor leaves them null until OpenRegistry and DisconnectFile assign
        /// them. Both the update path and the string.Format path in ChangePlugin read them.
        /// </summary>
        private string pdfAPart;
        private string pdfAConformance;
        /// <summary>
        /// When true, ChangePlugin writes the PDF/UA identification description using pdfUAPart. It
        /// is toggled through AllocatePartition.
        /// </summary>
        private bool writePdfUAIdentification;
        /// <summary>
        /// RDF text made of two parts. The first is a pdfaExtension description that declares three
        /// schemas: pdf with Trapped, xmpMM with InstanceID, and pdfaid with part, amd and
        /// conformance. The second is a pdfaid description whose {0} and {1} placeholders take part
        /// and conformance through string.Format. Any literal brace added to this text must be
        /// doubled for Format.
        /// </summary>
        private const string pdfAExtensionTemplate = "<rdf:Description rdf:about=\"\"\r\n    xmlns:pdfaExtension=\"http://www.aiim.org/pdfa/ns/extension/\"    xmlns:pdfaSchema=\"http://www.aiim.org/pdfa/ns/schema#\"    xmlns:pdfaProperty=\"http://www.aiim.org/pdfa/ns/property#\">\r\n<pdfaExtension:schemas>\r\n   <rdf:Bag>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/pdf/1.3/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdf</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>Adobe PDF Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>A name object indicating whether the document has been modified to include trapping information</pdfaProperty:description>\r\n                  <pdfaProperty:name>Trapped</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/xap/1.0/mm/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>xmpMM</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>XMP Media Management Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>UUID based identifier for specific incarnation of a document</pdfaProperty:description>\r\n                  <pdfaProperty:name>InstanceID</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>URI</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://www.aiim.org/pdfa/ns/id/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdfaid</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>PDF/A ID Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Part of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>part</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Integer</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Amendment of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>amd</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Conformance level of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>conformance</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n   </rdf:Bag>\r\n</pdfaExtension:schemas>\r\n</rdf:Description>\r\n<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\r\n    <pdfaid:part>{0}</pdfaid:part>\r\n    <pdfaid:conformance>{1}</pdfaid:conformance>\r\n</rdf:Description>\r\n";
        /// <summary>
        /// Part value written into the UA identification node. It stays null unless OrderEditor
        /// sets it.
        /// </summary>
        private string pdfUAPart;
        private string auxiliaryText;
        private string auxiliaryValue;
        /// <summary>
        /// RDF description with a single {0} placeholder for the pdfuaid part, meant to be filled
        /// by string.Format.
        /// </summary>
        private const string pdfUAIdentificationTemplate = "<rdf:Description rdf:about=\"\" xmlns:pdfuaid=\"http://www.aiim.org/pdfua/ns/id/\">\r\n    <pdfuaid:part>{0}</pdfuaid:part>\r\n</rdf:Description>\r\n";

        public string Metadata
        {
            // Reads through DecodedStream, so any stored filter is undone first, then turns every
            // byte into text as UTF-8. GetString does not strip a leading byte-order mark, so one
            // stored in the data comes back as U+FEFF.
            get
            {
                byte[] data = (stream.DecodedStream as PdfBlockStream).ToArray();
                return System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
            }
            set
            {
                // Null becomes empty text, which leaves the stream at zero length instead of
                // failing in GetBytes.
                if (value == null)
                    value = "";
                // GetBytes adds no preamble. For example, "é" is stored as exactly two bytes, C3
                // A9, with no mark in front.
                byte[] data = System.Text.Encoding.UTF8.GetBytes(value);
                // The filter entry is dropped because the bytes written below are plain UTF-8. A
                // leftover filter would tell readers to decode plain text as if it were encoded.
                stream[PdfNames.Filter] = null;
                // Truncating first means a shorter new value leaves no tail of the previous
                // content.
                stream.InternalStream.SetLength(0);
                stream.InternalStream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Creates an empty metadata stream with Type and Subtype set and a fresh in-memory block
        /// stream. PDF/A part and conformance start from lookup values rather than null.
        /// </summary>
        public PdfXmpMetadata()
        {
            stream = new PdfCosStream();
            stream[PdfNames.Type] = PdfNames.Metadata;
            stream[PdfNames.Subtype] = PdfNames.XML;
            stream.InternalStream = new PdfBlockStream();
            this.pdfAPart = ActivatorEditor.ConnectActivity(12415);
            this.pdfAConformance = ActivatorEditor.ConnectActivity(12418);
        }

        /// <summary>
        /// Wraps an existing stream without touching its dictionary. The PDF/A part and conformance
        /// fields stay null here; string.Format renders null arguments as empty text.
        /// </summary>
        internal PdfXmpMetadata(PdfCosStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Returns the wrapped stream itself, not a copy, so the owner can place it in the document
        /// and still see later rewrites.
        /// </summary>
        internal PdfCosStream ReduceGroup
        {
            get { return this.stream; }
        }

        /// <summary>
        /// Switches PDF/A identification output in ChangePlugin on or off.
        /// </summary>
        internal bool BatchBuildDatabase
        {
            get { return this.writePdfAIdentification; }
            set { this.writePdfAIdentification = value; }
        }

        /// <summary>
        /// Parses the stream, merges document information into the schema descriptions and rewrites
        /// the stream with the result. Set the identification flags and values before calling. An
        /// exception from any step is caught at the end and not passed on to the caller.
        /// </summary>
        internal void ChangePlugin(PdfDocumentInformation documentInformation)
        {
            XmlDocument xmpDocument = new XmlDocument();
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                XmlNameCache xmlNameCache = new XmlNameCache();
                // An empty stream is not parsed. xmpDocument then has no root, and a fresh root is
                // built below.
                if (this.stream.InternalStream.Length > 0)
                {
                    xmlDocument.Load(this.stream.DecodedStream);
                    // The whole parsed document is reused only when its root's local name equals a
                    // fixed looked-up name. Any other root stays in xmlDocument so it can be
                    // nested under a new root.
                    if (xmlDocument.Root != null && xmlDocument.Root.Name.LocalName == ActivatorEditor.ConnectActivity(2218))
                    {
                        xmpDocument = xmlDocument;
                        // Setting xmlDocument to null records that nothing is left to nest under a
                        // new root.
                        xmlDocument = null;
                    }
                }
                // This runs when the stream was empty or when the parsed root had a different
                // name.
                if (xmpDocument.Root == null)
                {
                    xmpDocument.Root = new XmlNode(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2233)));
                    xmpDocument.Root.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2252))] = ActivatorEditor.ConnectActivity(2267);
                    xmpDocument.Root.XmlNamespace = xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2252));
                    // A parsed root with a different name is moved under the new root rather than
                    // dropped. For example, a stream whose root is some other element comes out
                    // with that element as the first child of the new root.
                    if (xmlDocument != null && xmlDocument.Root != null)
                    {
                        xmpDocument.Root.ChildNodes.Add(xmlDocument.Root);
                        xmlDocument.Root.ParentNode = xmpDocument.Root;
                        xmlDocument = null;
                    }
                }
                // Finds or creates the container node, together with its namespace attribute.
                // Every schema description below is attached to it.
                XmlNode xmlNode = xmpDocument.Root.SelectSingleNode(new string[]
				{
					ActivatorEditor.ConnectActivity(2296)
				});
                if (xmlNode == null)
                {
                    xmlNode = new XmlNode(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2296)));
                    xmlNode.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2311))] = ActivatorEditor.ConnectActivity(2330);
                    xmlNode.XmlNamespace = xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2311));
                    xmpDocument.Root.ChildNodes.Add(xmlNode);
                    xmlNode.ParentNode = xmpDocument.Root;
                }
                // Descriptions are looked up by a shared element name plus an attribute key, and
                // each schema uses its own key. When the description is missing, a new one gets an
                // empty attribute, the same key for every schema, and its namespace attribute.
                XmlNode xmlNode2 = xmlNode.SelectSingleNode(ActivatorEditor.ConnectActivity(2417), ActivatorEditor.ConnectActivity(2448), null);
                if (xmlNode2 == null)
                {
                    xmlNode2 = new XmlNode(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2417)));
                    xmlNode2.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2465))] = "";
                    xmlNode2.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2448))] = ActivatorEditor.ConnectActivity(2484);
                    xmlNode.ChildNodes.Add(xmlNode2);
                    xmlNode2.ParentNode = xmlNode;
                    // Only a newly created description of this first kind gets this fixed child
                    // with fixed content. A description found in the parsed data is left without
                    // it being added.
                    XmlNode xmlNode3 = new XmlNode(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2549)));
                    xmlNode3.Content = ActivatorEditor.ConnectActivity(2568);
                    xmlNode2.ChildNodes.Add(xmlNode3);
                    xmlNode3.ParentNode = xmlNode2;
                }
                // Each Update helper runs whether its node was found or created. A rerun therefore
                // refreshes the existing descriptions instead of adding copies.
                this.UpdateDublinCoreSchema(xmlNode2, xmlNameCache, documentInformation);
                XmlNode xmlNode4 = xmlNode.SelectSingleNode(ActivatorEditor.ConnectActivity(2417), ActivatorEditor.ConnectActivity(2599), null);
                if (xmlNode4 == null)
                {
                    xmlNode4 = new XmlNode(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2417)));
                    xmlNode4.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2465))] = "";
                    xmlNode4.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2599))] = ActivatorEditor.ConnectActivity(2618);
                    xmlNode.ChildNodes.Add(xmlNode4);
                    xmlNode4.ParentNode = xmlNode;
                }
                this.UpdatePdfSchema(xmlNode4, xmlNameCache, documentInformation);
                XmlNode xmlNode5 = xmlNode.SelectSingleNode(ActivatorEditor.ConnectActivity(2417), ActivatorEditor.ConnectActivity(2675), null);
                if (xmlNode5 == null)
                {
                    xmlNode5 = new XmlNode(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2417)));
                    xmlNode5.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2465))] = "";
                    xmlNode5.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2675))] = ActivatorEditor.ConnectActivity(2694);
                    xmlNode.ChildNodes.Add(xmlNode5);
                    xmlNode5.ParentNode = xmlNode;
                }
                this.UpdateXmpBasicSchema(xmlNode5, xmlNameCache, documentInformation);
                // When the UA flag is false, no UA description is created or changed, and one
                // already present in the parsed data is kept as it is.
                if (this.writePdfUAIdentification)
                {
                    XmlNode xmlNode6 = xmlNode.SelectSingleNode(ActivatorEditor.ConnectActivity(2417), ActivatorEditor.ConnectActivity(2751), null);
                    if (xmlNode6 == null)
                    {
                        xmlNode6 = new XmlNode(xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2417)));
                        xmlNode6.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2465))] = "";
                        xmlNode6.Attributes[xmlNameCache.GetName(ActivatorEditor.ConnectActivity(2751))] = ActivatorEditor.ConnectActivity(2778);
                        xmlNode.ChildNodes.Add(xmlNode6);
                        xmlNode6.ParentNode = xmlNode;
                    }
                    this.UpdatePdfUAIdentification(xmlNode6, xmlNameCache);
                }
                // The PDF/A description is looked up by a third attribute key, and either
                // refreshed in place or appended as raw text.
                if (this.writePdfAIdentification)
                {
                    XmlNode xmlNode7 = xmlNode.SelectSingleNode(ActivatorEditor.ConnectActivity(2417), ActivatorEditor.ConnectActivity(2843), null);
                    if (xmlNode7 != null)
                    {
                        // A second description found by another key is removed when it is a
                        // different node, so only the refreshed description stays. If both lookups
                        // return the same node, nothing is removed.
                        XmlNode xmlNode8 = xmlNode.SelectSingleNode(ActivatorEditor.ConnectActivity(2417), ActivatorEditor.ConnectActivity(2882), null);
                        if (xmlNode8 != null && xmlNode8 != xmlNode7)
                        {
                            xmlNode.ChildNodes.Remove(xmlNode8);
                        }
                        this.UpdatePdfAIdentification(xmlNode7, xmlNameCache);
                    }
                    else
                    {
                        // With no existing description, a formatted text node that carries part
                        // and conformance is appended without being parsed. Because the next call
                        // parses the stream again, that text then comes back as ordinary nodes.
                        xmlNode7 = new XmlRawNode(string.Format(ActivatorEditor.ConnectActivity(2907), this.pdfAPart, this.pdfAConformance));
                        xmlNode.ChildNodes.Add(xmlNode7);
                        xmlNode7.ParentNode = xmlNode;
                    }
                }
                // As in the Metadata setter, the filter entry is dropped and the stream truncated,
                // so the output is stored unfiltered and fully replaces the old bytes.
                this.stream[PdfNames.Filter] = null;
                this.stream.InternalStream.SetLength(0);
                // A helper writes one looked-up text to the stream before the XML, and the call
                // after Flush writes another. The serialized root therefore sits between the two
                // texts.
                DirectoryInvoker.ConnectActivity(this.stream.InternalStream, ActivatorEditor.ConnectActivity(10343));
                System.Xml.XmlWriterSettings xmlWriterSettings = new System.Xml.XmlWriterSettings();
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.Indent = true;
                // With CheckCharacters off, content holding characters that XML disallows is
                // written out instead of raising an error.
                xmlWriterSettings.CheckCharacters = false;
                // Leaving out the declaration means only the two bracketing texts and the root
                // element reach the stream.
                xmlWriterSettings.OmitXmlDeclaration = true;
                System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(this.stream.InternalStream, xmlWriterSettings);
                xmpDocument.Root.Save(xmlWriter);
                // Flush moves the writer's buffered output into InternalStream before the trailing
                // text is written. Without it, that text could land ahead of part of the XML.
                xmlWriter.Flush();
                DirectoryInvoker.ConnectActivity(this.stream.InternalStream, ActivatorEditor.ConnectActivity(10448));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Refreshes the title, subject, keywords and author entries under the given description.
        /// Title and subject each become one container holding one item with a fixed attribute.
        /// Keywords become a list of items split from a single string. Author becomes one item with
        /// no attribute. The children of each element are cleared first, so a rerun replaces the
        /// values instead of stacking them.
        /// </summary>
        private void UpdateDublinCoreSchema(XmlNode parentNode, XmlNameCache metadataNameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode xmlNode = parentNode.SelectSingleNode(new string[]
			{
				ActivatorEditor.ConnectActivity(10491)
			});
            if (xmlNode == null)
            {
                xmlNode = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10491)));
                parentNode.ChildNodes.Add(xmlNode);
                xmlNode.ParentNode = parentNode;
            }
            // Clearing drops every item the element held, including items from the parsed input,
            // before the single new item is added.
            xmlNode.ChildNodes.Clear();
            XmlNode xmlNode2 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10508)));
            xmlNode.ChildNodes.Add(xmlNode2);
            xmlNode2.ParentNode = xmlNode;
            XmlNode xmlNode3 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10523)));
            xmlNode2.ChildNodes.Add(xmlNode3);
            xmlNode3.ParentNode = xmlNode2;
            // The subject item below gets the same attribute and value, so title and subject items
            // have the same shape.
            xmlNode3.Attributes[metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10536))] = ActivatorEditor.ConnectActivity(10553);
            xmlNode3.Content = documentInformation.Title;
            XmlNode xmlNode4 = parentNode.SelectSingleNode(new string[]
			{
				ActivatorEditor.ConnectActivity(10572)
			});
            if (xmlNode4 == null)
            {
                xmlNode4 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10572)));
                parentNode.ChildNodes.Add(xmlNode4);
                xmlNode4.ParentNode = parentNode;
            }
            xmlNode4.ChildNodes.Clear();
            xmlNode2 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10508)));
            xmlNode4.ChildNodes.Add(xmlNode2);
            xmlNode2.ParentNode = xmlNode4;
            xmlNode3 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10523)));
            xmlNode2.ChildNodes.Add(xmlNode3);
            xmlNode3.ParentNode = xmlNode2;
            xmlNode3.Attributes[metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10536))] = ActivatorEditor.ConnectActivity(10553);
            xmlNode3.Content = documentInformation.Subject;
            // An empty keywords string leaves any existing keywords element untouched, so values
            // from the parsed input or an earlier run stay in place.
            if (documentInformation.Keywords.Length > 0)
            {
                XmlNode xmlNode5 = parentNode.SelectSingleNode(new string[]
				{
					ActivatorEditor.ConnectActivity(10601)
				});
                if (xmlNode5 == null)
                {
                    xmlNode5 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10601)));
                    parentNode.ChildNodes.Add(xmlNode5);
                    xmlNode5.ParentNode = parentNode;
                }
                xmlNode5.ChildNodes.Clear();
                XmlNode xmlNode6 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10622)));
                xmlNode5.ChildNodes.Add(xmlNode6);
                xmlNode6.ParentNode = xmlNode5;
                // The string is split on commas and semicolons and each piece is trimmed. For
                // example, "red, green;blue" gives three items: "red", "green" and "blue". Empty
                // pieces are kept, so "a,,b" produces a middle item with empty content.
                string[] array = documentInformation.Keywords.Split(new char[]
				{
					',',
					';'
				});
                for (int i = 0; i < array.Length; i++)
                {
                    string content = array[i];
                    xmlNode3 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10523)));
                    xmlNode6.ChildNodes.Add(xmlNode3);
                    xmlNode3.ParentNode = xmlNode6;
                    xmlNode3.Content = content.Trim();
                }
            }
            XmlNode xmlNode7 = parentNode.SelectSingleNode(new string[]
			{
				ActivatorEditor.ConnectActivity(10637)
			});
            if (xmlNode7 == null)
            {
                xmlNode7 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10637)));
                parentNode.ChildNodes.Add(xmlNode7);
                xmlNode7.ParentNode = parentNode;
            }
            xmlNode7.ChildNodes.Clear();
            // The author list uses a different container key from title and subject. It is the
            // same key the extension writers use for property lists.
            xmlNode2 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10658)));
            xmlNode7.ChildNodes.Add(xmlNode2);
            xmlNode2.ParentNode = xmlNode7;
            xmlNode3 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10523)));
            xmlNode2.ChildNodes.Add(xmlNode3);
            xmlNode3.ParentNode = xmlNode2;
            xmlNode3.Content = documentInformation.Author;
        }

        /// <summary>
        /// Sets two direct children of the description: the keywords as one unsplit string, unlike
        /// the list built in UpdateDublinCoreSchema, and the producer. Existing child nodes are
        /// reused and their content is overwritten.
        /// </summary>
        private void UpdatePdfSchema(XmlNode parentNode, XmlNameCache metadataNameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode xmlNode = parentNode.SelectSingleNode(new string[]
			{
				ActivatorEditor.ConnectActivity(10673)
			});
            if (xmlNode == null)
            {
                xmlNode = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10673)));
                parentNode.ChildNodes.Add(xmlNode);
                xmlNode.ParentNode = parentNode;
            }
            xmlNode.Content = documentInformation.Keywords;
            XmlNode xmlNode2 = parentNode.SelectSingleNode(new string[]
			{
				ActivatorEditor.ConnectActivity(10698)
			});
            if (xmlNode2 == null)
            {
                xmlNode2 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10698)));
                parentNode.ChildNodes.Add(xmlNode2);
                xmlNode2.ParentNode = parentNode;
            }
            xmlNode2.Content = documentInformation.Producer;
        }

        /// <summary>
        /// Sets the creator and the creation and modification dates as direct children of the
        /// description. Existing child nodes are reused and overwritten.
        /// </summary>
        private void UpdateXmpBasicSchema(XmlNode parentNode, XmlNameCache metadataNameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode xmlNode = parentNode.SelectSingleNode(new string[]
			{
				ActivatorEditor.ConnectActivity(10723)
			});
            if (xmlNode == null)
            {
                xmlNode = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10723)));
                parentNode.ChildNodes.Add(xmlNode);
                xmlNode.ParentNode = parentNode;
            }
            xmlNode.Content = documentInformation.Creator;
            XmlNode xmlNode2 = parentNode.SelectSingleNode(new string[]
			{
				ActivatorEditor.ConnectActivity(10754)
			});
            if (xmlNode2 == null)
            {
                xmlNode2 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10754)));
                parentNode.ChildNodes.Add(xmlNode2);
                xmlNode2.ParentNode = parentNode;
            }
            // The dates are not stored as-is. RegistryCollection.FindComponent turns each one into
            // the stored content, and the modify date below goes through the same call.
            xmlNode2.Content = RegistryCollection.FindComponent(documentInformation.CreationDate);
            XmlNode xmlNode3 = parentNode.SelectSingleNode(new string[]
			{
				ActivatorEditor.ConnectActivity(10783)
			});
            if (xmlNode3 == null)
            {
                xmlNode3 = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10783)));
                parentNode.ChildNodes.Add(xmlNode3);
                xmlNode3.ParentNode = parentNode;
            }
            xmlNode3.Content = RegistryCollection.FindComponent(documentInformation.ModifyDate);
        }

        /// <summary>
        /// Sets a prefixed attribute to the same looked-up value used for a new UA description's
        /// namespace attribute in ChangePlugin. It then sets the part child's content from
        /// pdfUAPart.
        /// </summary>
        private void UpdatePdfUAIdentification(XmlNode parentNode, XmlNameCache metadataNameCache)
        {
            this.SetPrefixedAttribute(parentNode, ActivatorEditor.ConnectActivity(10812), ActivatorEditor.ConnectActivity(2778), metadataNameCache);
            XmlNode descriptorNode = this.SetChildNodeContent(parentNode, ActivatorEditor.ConnectActivity(10827), this.pdfUAPart, metadataNameCache);
        }

        /// <summary>
        /// Sets three prefixed attributes, then the part and conformance children from the fields.
        /// Finally it makes sure a third child exists but does not change that child's content when
        /// it is already present.
        /// </summary>
        private void UpdatePdfAIdentification(XmlNode parentNode, XmlNameCache metadataNameCache)
        {
            this.SetPrefixedAttribute(parentNode, ActivatorEditor.ConnectActivity(10852), ActivatorEditor.ConnectActivity(10865), metadataNameCache);
            this.SetPrefixedAttribute(parentNode, ActivatorEditor.ConnectActivity(10928), ActivatorEditor.ConnectActivity(10949), metadataNameCache);
            this.SetPrefixedAttribute(parentNode, ActivatorEditor.ConnectActivity(11020), ActivatorEditor.ConnectActivity(11045), metadataNameCache);
            XmlNode descriptorNode = this.SetChildNodeContent(parentNode, ActivatorEditor.ConnectActivity(11120), this.pdfAPart, metadataNameCache);
            descriptorNode = this.SetChildNodeContent(parentNode, ActivatorEditor.ConnectActivity(11143), this.pdfAConformance, metadataNameCache);
            descriptorNode = this.GetOrCreateChildNode(parentNode, ActivatorEditor.ConnectActivity(11180), metadataNameCache);
        }

        /// <summary>
        /// The attribute name is a looked-up prefix joined to the given name. Both branches store
        /// the value, so afterwards the attribute always equals value; the comparison only skips
        /// rewriting a value that is already equal.
        /// </summary>
        private void SetPrefixedAttribute(XmlNode parentNode, string attribute, string value, XmlNameCache metadataNameCache)
        {
            XmlName xmlName = metadataNameCache.GetName(ActivatorEditor.ConnectActivity(11223) + attribute);
            if (parentNode.Attributes.ContainsKey(xmlName))
            {
                if (parentNode.Attributes[xmlName] != value)
                {
                    parentNode.Attributes[xmlName] = value;
                }
            }
            else
            {
                parentNode.Attributes[xmlName] = value;
            }
        }

        /// <summary>
        /// Returns the first child that matches nodeName. If there is none, it appends a new empty
        /// child at the end and links its parent. Content of an existing child is never changed
        /// here.
        /// </summary>
        private XmlNode GetOrCreateChildNode(XmlNode parentNode, string nodeName, XmlNameCache metadataNameCache)
        {
            XmlNode xmlNode = parentNode.SelectSingleNode(new string[]
			{
				nodeName
			});
            if (xmlNode == null)
            {
                xmlNode = new XmlNode(metadataNameCache.GetName(nodeName));
                parentNode.ChildNodes.Add(xmlNode);
                xmlNode.ParentNode = parentNode;
            }
            return xmlNode;
        }

        /// <summary>
        /// Overwrites the child's content even when it already has some, so a null value replaces
        /// existing content with null.
        /// </summary>
        private XmlNode SetChildNodeContent(XmlNode parentNode, string nodeName, string value, XmlNameCache metadataNameCache)
        {
            XmlNode xmlNode = this.GetOrCreateChildNode(parentNode, nodeName, metadataNameCache);
            xmlNode.Content = value;
            return xmlNode;
        }

        /// <summary>
        /// Makes sure the list container exists, then fills three schema entries in a fixed order.
        /// Each entry is looked up by the content of a key child, so repeated calls update the
        /// entries instead of appending new ones.
        /// </summary>
        private void WriteExtensionSchemas(XmlNode parentNode, XmlNameCache metadataNameCache)
        {
            XmlNode xmlNode = this.GetOrCreateChildNode(parentNode, ActivatorEditor.ConnectActivity(10622), metadataNameCache);
            this.WritePdfExtensionSchema(xmlNode.ChildNodes, metadataNameCache);
            this.WriteMediaManagementExtensionSchema(xmlNode.ChildNodes, metadataNameCache);
            this.WritePdfAIdExtensionSchema(xmlNode.ChildNodes, metadataNameCache);
        }

        /// <summary>
        /// The PDF schema entry is keyed by the same looked-up value that ChangePlugin uses as the
        /// namespace attribute of a new PDF description. The method sets the key, prefix and name
        /// children, then one property inside the entry's nested property list.
        /// </summary>
        private void WritePdfExtensionSchema(System.Collections.Generic.List<XmlNode> children, XmlNameCache metadataNameCache)
        {
            XmlNode schemaNode = this.FindOrCreateSchemaNode(children, ActivatorEditor.ConnectActivity(11236), ActivatorEditor.ConnectActivity(2618), metadataNameCache);
            // The key child is set to the value that was just matched. A new entry gets it
            // written; a found entry keeps the same content.
            XmlNode xmlNode = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11236), ActivatorEditor.ConnectActivity(2618), metadataNameCache);
            XmlNode xmlNode2 = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11283), ActivatorEditor.ConnectActivity(11318), metadataNameCache);
            XmlNode xmlNode3 = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11325), ActivatorEditor.ConnectActivity(11360), metadataNameCache);
            XmlNode xmlNode4 = this.GetOrCreateChildNode(schemaNode, ActivatorEditor.ConnectActivity(11393), metadataNameCache);
            XmlNode xmlNode5 = this.GetOrCreateChildNode(xmlNode4, ActivatorEditor.ConnectActivity(10658), metadataNameCache);
            this.WriteExtensionProperty(xmlNode5.ChildNodes, ActivatorEditor.ConnectActivity(11432), ActivatorEditor.ConnectActivity(11447), ActivatorEditor.ConnectActivity(11464), ActivatorEditor.ConnectActivity(11656), metadataNameCache);
        }

        /// <summary>
        /// Same shape as the PDF schema entry, with its own key value and a single property.
        /// </summary>
        private void WriteMediaManagementExtensionSchema(System.Collections.Generic.List<XmlNode> children, XmlNameCache metadataNameCache)
        {
            XmlNode schemaNode = this.FindOrCreateSchemaNode(children, ActivatorEditor.ConnectActivity(11236), ActivatorEditor.ConnectActivity(11665), metadataNameCache);
            XmlNode xmlNode = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11236), ActivatorEditor.ConnectActivity(11665), metadataNameCache);
            XmlNode xmlNode2 = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11283), ActivatorEditor.ConnectActivity(11728), metadataNameCache);
            xmlNode2 = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11325), ActivatorEditor.ConnectActivity(11739), metadataNameCache);
            XmlNode xmlNode3 = this.GetOrCreateChildNode(schemaNode, ActivatorEditor.ConnectActivity(11393), metadataNameCache);
            XmlNode xmlNode4 = this.GetOrCreateChildNode(xmlNode3, ActivatorEditor.ConnectActivity(10658), metadataNameCache);
            this.WriteExtensionProperty(xmlNode4.ChildNodes, ActivatorEditor.ConnectActivity(11794), ActivatorEditor.ConnectActivity(11447), ActivatorEditor.ConnectActivity(11815), ActivatorEditor.ConnectActivity(11936), metadataNameCache);
        }

        /// <summary>
        /// The PDF/A ID entry is keyed by the same looked-up value that UpdatePdfAIdentification
        /// assigns to one of its prefixed attributes. It holds three properties; all share one
        /// category value, and the last two share one value type.
        /// </summary>
        private void WritePdfAIdExtensionSchema(System.Collections.Generic.List<XmlNode> children, XmlNameCache metadataNameCache)
        {
            XmlNode schemaNode = this.FindOrCreateSchemaNode(children, ActivatorEditor.ConnectActivity(11236), ActivatorEditor.ConnectActivity(10865), metadataNameCache);
            XmlNode xmlNode = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11236), ActivatorEditor.ConnectActivity(10865), metadataNameCache);
            XmlNode xmlNode2 = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11283), ActivatorEditor.ConnectActivity(10852), metadataNameCache);
            XmlNode xmlNode3 = this.SetChildNodeContent(schemaNode, ActivatorEditor.ConnectActivity(11325), ActivatorEditor.ConnectActivity(11943), metadataNameCache);
            XmlNode xmlNode4 = this.GetOrCreateChildNode(schemaNode, ActivatorEditor.ConnectActivity(11393), metadataNameCache);
            XmlNode xmlNode5 = this.GetOrCreateChildNode(xmlNode4, ActivatorEditor.ConnectActivity(10658), metadataNameCache);
            this.WriteExtensionProperty(xmlNode5.ChildNodes, ActivatorEditor.ConnectActivity(11974), ActivatorEditor.ConnectActivity(11447), ActivatorEditor.ConnectActivity(11983), ActivatorEditor.ConnectActivity(12028), metadataNameCache);
            this.WriteExtensionProperty(xmlNode5.ChildNodes, ActivatorEditor.ConnectActivity(12043), ActivatorEditor.ConnectActivity(11447), ActivatorEditor.ConnectActivity(12050), ActivatorEditor.ConnectActivity(11656), metadataNameCache);
            this.WriteExtensionProperty(xmlNode5.ChildNodes, ActivatorEditor.ConnectActivity(12105), ActivatorEditor.ConnectActivity(11447), ActivatorEditor.ConnectActivity(12128), ActivatorEditor.ConnectActivity(11656), metadataNameCache);
        }

        /// <summary>
        /// Finds the property entry whose name child equals propertyName and sets all four
        /// children. In a new entry the children are appended in the order category, description,
        /// name, value type, because each SetChildNodeContent call appends when the child is
        /// missing.
        /// </summary>
        private void WriteExtensionProperty(System.Collections.Generic.List<XmlNode> children, string propertyName, string category, string description, string valueType, XmlNameCache metadataNameCache)
        {
            XmlNode propertyNode = this.FindOrCreateSchemaNode(children, ActivatorEditor.ConnectActivity(12199), propertyName, metadataNameCache);
            XmlNode xmlNode = this.SetChildNodeContent(propertyNode, ActivatorEditor.ConnectActivity(12234), category, metadataNameCache);
            XmlNode xmlNode2 = this.SetChildNodeContent(propertyNode, ActivatorEditor.ConnectActivity(12277), description, metadataNameCache);
            XmlNode xmlNode3 = this.SetChildNodeContent(propertyNode, ActivatorEditor.ConnectActivity(12199), propertyName, metadataNameCache);
            xmlNode3 = this.SetChildNodeContent(propertyNode, ActivatorEditor.ConnectActivity(12326), valueType, metadataNameCache);
        }

        /// <summary>
        /// Scans the list from the start and returns the first entry whose key child's content
        /// equals keyValue by ordinal string comparison; entries without the key child are skipped.
        /// For example, with entries keyed "x" and "y", a keyValue of "y" returns the second entry,
        /// while "z" appends a new third entry.
        /// </summary>
        private XmlNode FindOrCreateSchemaNode(System.Collections.Generic.List<XmlNode> children, string keyNodeName, string keyValue, XmlNameCache metadataNameCache)
        {
            XmlNode xmlNode = null;
            for (int i = 0; i < children.Count; i++)
            {
                XmlNode xmlNode2 = children[i].SelectSingleNode(new string[]
				{
					keyNodeName
				});
                if (xmlNode2 != null && xmlNode2.Content == keyValue)
                {
                    xmlNode = children[i];
                    break;
                }
            }
            if (xmlNode == null)
            {
                xmlNode = this.CreateResourceNode(children, metadataNameCache);
            }
            return xmlNode;
        }

        private XmlNode CreateResourceNode(System.Collections.Generic.List<XmlNode> children, XmlNameCache metadataNameCache)
        {
            // The new entry uses the same element name as the list items in
            // UpdateDublinCoreSchema, gets a fixed attribute, and is appended at the end of the
            // given list.
            XmlNode xmlNode = new XmlNode(metadataNameCache.GetName(ActivatorEditor.ConnectActivity(10523)));
            xmlNode.Attributes[metadataNameCache.GetName(ActivatorEditor.ConnectActivity(12371))] = ActivatorEditor.ConnectActivity(12398);
            children.Add(xmlNode);
            return xmlNode;
        }

        /// <summary>
        /// PDF/A part value, read both when an existing PDF/A description is refreshed and when new
        /// raw text is formatted.
        /// </summary>
        internal string OpenRegistry
        {
            get { return this.pdfAPart; }
            set { this.pdfAPart = value; }
        }

        /// <summary>
        /// PDF/A conformance value, used in the same two places as the part value.
        /// </summary>
        internal string DisconnectFile
        {
            get { return this.pdfAConformance; }
            set { this.pdfAConformance = value; }
        }

        /// <summary>
        /// Switches UA identification output in ChangePlugin on or off.
        /// </summary>
        internal bool AllocatePartition
        {
            get { return this.writePdfUAIdentification; }
            set { this.writePdfUAIdentification = value; }
        }

        /// <summary>
        /// UA part value written by UpdatePdfUAIdentification.
        /// </summary>
        internal string OrderEditor
        {
            get { return this.pdfUAPart; }
            set { this.pdfUAPart = value; }
        }

        internal string IncreaseSelection
        {
            get { return this.auxiliaryText; }
            set { this.auxiliaryText = value; }
        }

        internal string ConnectMemory
        {
            get { return this.auxiliaryValue; }
            set { this.auxiliaryValue = value; }
        }
    }
}
