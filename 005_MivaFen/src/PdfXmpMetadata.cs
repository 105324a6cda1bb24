/*
 * Holds a document's XMP metadata packet inside a metadata stream object and rebuilds that packet
 * from document information. The public constructor makes a new stream dictionary with type and
 * subtype entries and an empty block stream, while the internal one wraps a stream taken from an
 * existing document. Metadata reads or replaces the raw UTF-8 bytes directly, whereas
 * UpdateMetadata parses the current bytes into an XML tree, finds or creates each expected
 * element, fills it from a PdfDocumentInformation through the Generate helpers, and writes the
 * tree back into the same stream. The internal flags and strings are read by UpdateMetadata, so
 * they must be set before it runs to take effect.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.iOS;

namespace MivaFen
{
    /// <summary>
    /// XMP metadata of a document.
    /// </summary>
    public class PdfXmpMetadata
    {
        /// <summary>
        /// The stream object that every member reads or writes; the XML packet lives in its
        /// InternalStream.
        /// </summary>
        private PdfCosStream m_cosObject;
        /// <summary>
        /// When true, UpdateMetadata adds or refreshes the identifier block built from m_xmpId and
        /// m_xmpInstanceId.
        /// </summary>
        private bool m_generateDocumentIdentifiers;
        /// <summary>
        /// Set by the public constructor; the internal constructor leaves it null until XmpId is
        /// assigned.
        /// </summary>
        private string m_xmpId;
        private string m_xmpInstanceId;
        /// <summary>
        /// When true, UpdateMetadata adds or refreshes the identification block whose child content
        /// comes from m_userDataHeader.
        /// </summary>
        private bool m_generatePdfAIdentificationInformation;
        /// <summary>
        /// Written as child content only when m_generatePdfAIdentificationInformation is true.
        /// </summary>
        private string m_userDataHeader;
        private string m_propertyValuesEnabled;
        private string m_propertyValuesCanceled;

        /// <summary>
        /// Initilaizes new instance of classs.
        /// </summary>
        public PdfXmpMetadata()
        {
            //initlaize metadata dictionary with type and subtype
            m_cosObject = new PdfCosStream();
            // The Type and Subtype entries mark the stream as XML metadata in the PDF object
            // model.
            m_cosObject[PdfNames.Type] = PdfNames.Metadata;
            m_cosObject[PdfNames.Subtype] = PdfNames.XML;
            // Starting with an empty block stream means UpdateMetadata sees length zero and builds
            // a new tree instead of parsing.
            m_cosObject.InternalStream = new PdfBlockStream();
            // Default identifiers; they reach the output only if GenerateDocumentIdentifiers is
            // set before UpdateMetadata.
            m_xmpId = SelectionResolver.NavigateProcess(12249);
            m_xmpInstanceId = SelectionResolver.NavigateProcess(12252);
        }

        /// <summary>
        /// Wraps an existing stream as is; the identifier strings stay null, so unless XmpId and
        /// XmpInstanceId are assigned the identifier block receives null values.
        /// </summary>
        internal PdfXmpMetadata(PdfCosStream cosObject)
        {
            m_cosObject = cosObject;
        }

        /// <summary>
        /// Returns the wrapped stream object itself, so changes made through Metadata or
        /// UpdateMetadata show through it.
        /// </summary>
        internal PdfCosStream CosObject
        {
            get
            {
                return m_cosObject;
            }
        }

        /// <summary>
        /// Only UpdateMetadata reads this, so a change takes effect at the next UpdateMetadata
        /// call.
        /// </summary>
        internal bool GenerateDocumentIdentifiers
        {
            get
            {
                return m_generateDocumentIdentifiers;
            }
            set
            {
                m_generateDocumentIdentifiers = value;
            }
        }

        internal string XmpId
        {
            get
            {
                return m_xmpId;
            }
            set
            {
                m_xmpId = value;
            }
        }

        internal string XmpInstanceId
        {
            get
            {
                return m_xmpInstanceId;
            }
            set
            {
                m_xmpInstanceId = value;
            }
        }

        internal bool GeneratePdfAIdentificationInformation
        {
            get
            {
                return m_generatePdfAIdentificationInformation;
            }
            set
            {
                m_generatePdfAIdentificationInformation = value;
            }
        }

        /// <summary>
        /// Used only by GeneratePdfAIdentificationNode as the content of one child element.
        /// </summary>
        internal string UserDataHeader
        {
            get
            {
                return m_userDataHeader;
            }
            set
            {
                m_userDataHeader = value;
            }
        }

        internal string PropertyValuesEnabled
        {
            get
            {
                return m_propertyValuesEnabled;
            }
            set
            {
                m_propertyValuesEnabled = value;
            }
        }

        internal string PropertyValuesCanceled
        {
            get
            {
                return m_propertyValuesCanceled;
            }
            set
            {
                m_propertyValuesCanceled = value;
            }
        }

        /// <summary>
        /// Gets or sets XMP metadata.
        /// </summary>
        public string Metadata
        {
            get
            {
                // Decodes the whole of DecodedStream as UTF-8; an empty stream yields an empty
                // string.
                byte[] rawMetadata = (m_cosObject.DecodedStream as PdfBlockStream).ToArray();
                return System.Text.Encoding.UTF8.GetString(rawMetadata, 0, rawMetadata.Length);
            }
            set
            {
                // Null is stored as an empty string, so the stream ends with zero bytes rather
                // than the UTF-8 call receiving null.
                if (value == null) value = "";
                byte[] rawMetadata = System.Text.Encoding.UTF8.GetBytes(value);
                // The filter entry is removed because the bytes written next are plain UTF-8; an
                // old filter would make readers try to decode them.
                m_cosObject[PdfNames.Filter] = null;
                // Truncating first keeps no tail of a longer earlier packet: replacing 900 bytes
                // with 300 would otherwise leave bytes 300 to 899 behind.
                m_cosObject.InternalStream.SetLength(0);
                m_cosObject.InternalStream.Write(rawMetadata, 0, rawMetadata.Length);
            }
        }

        /// <summary>
        /// Rebuilds the packet in place: parse existing bytes, ensure the root, one container child
        /// and each expected description element, fill them, then rewrite the stream as a leading
        /// string, the indented XML and a trailing string. Any exception inside is caught and
        /// ignored, and the method returns normally.
        /// </summary>
        internal void UpdateMetadata(PdfDocumentInformation documentInformation)
        {
            // binding is the tree that gets written; pageOrderingData keeps whatever was parsed
            // when its root is not the expected one.
            XmlDocument binding = new XmlDocument();
            XmlDocument pageOrderingData = new XmlDocument();
            
            try
            {
                XmlNameCache nameCache = new XmlNameCache();
                // An empty stream skips parsing, leaving both documents without a root so a whole
                // new tree is built.
                if (this.m_cosObject.InternalStream.Length > 0)
                {
                    pageOrderingData.Load(this.m_cosObject.DecodedStream);
                    if (pageOrderingData.Root != null)
                    {
                        // If the parsed root already has the expected local name, the parsed
                        // document becomes the output tree and pageOrderingData is cleared so it
                        // is not also nested below.
                        if (pageOrderingData.Root.Name.LocalName == SelectionResolver.NavigateProcess(2052))
                        {
                            binding = pageOrderingData;
                            pageOrderingData = null;
                        }
                    }
                }

                // Reached for an empty stream or a root with another name; in the second case the
                // parsed root is moved under the new root rather than dropped, so its content
                // survives.
                if (binding.Root == null)
                {
                    binding.Root = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(2067)));
                    binding.Root.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2086))] = SelectionResolver.NavigateProcess(2101);
                    // The same looked-up name serves as both an attribute name and the node's
                    // XmlNamespace, a pattern repeated for the container element below.
                    binding.Root.XmlNamespace = nameCache.GetName(SelectionResolver.NavigateProcess(2086));
                    if (pageOrderingData != null)
                    {
                        if (pageOrderingData.Root != null)
                        {
                            binding.Root.ChildNodes.Add(pageOrderingData.Root);
                            // Every ChildNodes.Add in this class is paired with a ParentNode
                            // assignment, keeping both links of the tree consistent.
                            pageOrderingData.Root.ParentNode = binding.Root;
                            pageOrderingData = null;
                        }
                    }
                }

                // Finds or creates the single container element under the root that holds all the
                // description elements handled next.
                XmlNode curentNode = binding.Root.SelectSingleNode(SelectionResolver.NavigateProcess(2130));
                if (curentNode == null)
                {
                    curentNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(2130)));
                    curentNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2145))] = SelectionResolver.NavigateProcess(2164);
                    curentNode.XmlNamespace = nameCache.GetName(SelectionResolver.NavigateProcess(2145));
                    binding.Root.ChildNodes.Add(curentNode);
                    curentNode.ParentNode = binding.Root;
                }

                // Description elements share one element name and are told apart by a second
                // lookup argument that differs per block.
                XmlNode descriptionNode = curentNode.SelectSingleNode(SelectionResolver.NavigateProcess(2251), SelectionResolver.NavigateProcess(2282), null);
                if (descriptionNode == null)
                {
                    descriptionNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(2251)));
                    // A new element gets an empty-valued attribute plus an attribute named by the
                    // same key used in the lookup above, so the next run finds this element
                    // instead of adding a duplicate.
                    descriptionNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2299))] = "";
                    descriptionNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2282))] = SelectionResolver.NavigateProcess(2318);
                    curentNode.ChildNodes.Add(descriptionNode);
                    descriptionNode.ParentNode = curentNode;
                    // This extra child is added only when the element is new; an existing element
                    // keeps the children it already has.
                    XmlNode pdfNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(2383)));
                    pdfNode.Content = SelectionResolver.NavigateProcess(2402);
                    descriptionNode.ChildNodes.Add(pdfNode);
                    pdfNode.ParentNode = descriptionNode;
                }
                // The fill runs for new and existing elements alike, so values from
                // documentInformation replace older ones on every update.
                GenerateDescriptionNode(descriptionNode, nameCache, documentInformation);

                XmlNode ggsNode = curentNode.SelectSingleNode(SelectionResolver.NavigateProcess(2251), SelectionResolver.NavigateProcess(2433), null);
                if (ggsNode == null)
                {
                    ggsNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(2251)));
                    ggsNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2299))] = "";
                    ggsNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2433))] = SelectionResolver.NavigateProcess(2452);
                    curentNode.ChildNodes.Add(ggsNode);
                    ggsNode.ParentNode = curentNode;
                }
                GenerateDublinCoreNode(ggsNode, nameCache, documentInformation);

                XmlNode esNode = curentNode.SelectSingleNode(SelectionResolver.NavigateProcess(2251), SelectionResolver.NavigateProcess(2509), null);
                if (esNode == null)
                {
                    esNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(2251)));
                    esNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2299))] = "";
                    esNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2509))] = SelectionResolver.NavigateProcess(2528);
                    curentNode.ChildNodes.Add(esNode);
                    esNode.ParentNode = curentNode;
                }
                GenerateXmpBasicNode(esNode, nameCache, documentInformation);

                // Optional block, created and filled only when
                // GeneratePdfAIdentificationInformation is true; when false an existing block is
                // left untouched.
                if (m_generatePdfAIdentificationInformation)
                {
                    XmlNode pdfaiNode = curentNode.SelectSingleNode(SelectionResolver.NavigateProcess(2251), SelectionResolver.NavigateProcess(2585), null);
                    if (pdfaiNode == null)
                    {
                        pdfaiNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(2251)));
                        pdfaiNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2299))] = "";
                        pdfaiNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(2585))] = SelectionResolver.NavigateProcess(2612);
                        curentNode.ChildNodes.Add(pdfaiNode);
                        pdfaiNode.ParentNode = curentNode;
                    }
                    GeneratePdfAIdentificationNode(pdfaiNode, nameCache);
                }

                if (m_generateDocumentIdentifiers)
                {
                    XmlNode poNode = curentNode.SelectSingleNode(SelectionResolver.NavigateProcess(2251), SelectionResolver.NavigateProcess(2677), null);
                    if (poNode != null)
                    {
                        XmlNode pdfaNode = curentNode.SelectSingleNode(SelectionResolver.NavigateProcess(2251), SelectionResolver.NavigateProcess(2716), null);
                        // A second element matched by another key is removed when it is a
                        // different node; the inequality check keeps the element about to be
                        // updated from being removed when both lookups find the same node.
                        if (pdfaNode != null && pdfaNode != poNode)
                        {
                            bool removedChildNode = curentNode.ChildNodes.Remove(pdfaNode);
                        }
                        UpdateDocumentIdentifiersNode(poNode, nameCache);
                    }
                    else
                    {
                        // With no existing identifier element, a raw XML fragment is produced by
                        // string.Format with m_xmpId and m_xmpInstanceId, in that order, and
                        // appended verbatim.
                        poNode = new XmlRawNode(string.Format(SelectionResolver.NavigateProcess(2741), m_xmpId, m_xmpInstanceId));
                        curentNode.ChildNodes.Add(poNode);
                        poNode.ParentNode = curentNode;
                    }
                }

                // From here the stream is rewritten: filter removed because plain UTF-8 follows,
                // old bytes truncated, then a leading string written ahead of the XML.
                m_cosObject[PdfNames.Filter] = null;
                m_cosObject.InternalStream.SetLength(0);
                NodeEditor.NavigateProcess(m_cosObject.InternalStream, SelectionResolver.NavigateProcess(10177));
                System.Xml.XmlWriterSettings wset = new System.Xml.XmlWriterSettings();
                wset.Encoding = System.Text.Encoding.UTF8;
                wset.Indent = true;
                wset.CheckCharacters = false;
                // The XML declaration is omitted; only the strings written before and after the
                // tree frame it. CheckCharacters off lets content with characters invalid in XML
                // be written without an exception.
                wset.OmitXmlDeclaration = true;

                System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(m_cosObject.InternalStream, wset);
                binding.Root.Save(xw);
                // Flush pushes the writer's buffered output into the stream before the trailing
                // string is written; without it the trailer could land ahead of part of the XML.
                xw.Flush();

                NodeEditor.NavigateProcess(m_cosObject.InternalStream, SelectionResolver.NavigateProcess(10282));
            }
            catch { }
        }

        /// <summary>
        /// Rewrites up to four properties of the element. Title and subject each have their
        /// children cleared and rebuilt as one container holding one item with a fixed attribute
        /// and the document value, so repeated calls do not pile up items. Author follows the same
        /// steps with a different container name and no attribute on the item.
        /// </summary>
        private void GenerateDescriptionNode(XmlNode descriptionNode, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode titleNode = descriptionNode.SelectSingleNode(SelectionResolver.NavigateProcess(10325));
            if (titleNode == null)
            {
                titleNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10325)));
                descriptionNode.ChildNodes.Add(titleNode);
                titleNode.ParentNode = descriptionNode;
            }
            titleNode.ChildNodes.Clear();
            XmlNode bagNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10342)));
            titleNode.ChildNodes.Add(bagNode);
            bagNode.ParentNode = titleNode;
            XmlNode liNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10357)));
            bagNode.ChildNodes.Add(liNode);
            liNode.ParentNode = bagNode;
            liNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(10370))] = SelectionResolver.NavigateProcess(10387);
            liNode.Content = documentInformation.Title;

            XmlNode subjectNode = descriptionNode.SelectSingleNode(SelectionResolver.NavigateProcess(10406));
            if (subjectNode == null)
            {
                subjectNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10406)));
                descriptionNode.ChildNodes.Add(subjectNode);
                subjectNode.ParentNode = descriptionNode;
            }
            subjectNode.ChildNodes.Clear();
            bagNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10342)));
            subjectNode.ChildNodes.Add(bagNode);
            bagNode.ParentNode = subjectNode;
            liNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10357)));
            bagNode.ChildNodes.Add(liNode);
            liNode.ParentNode = bagNode;
            liNode.Attributes[nameCache.GetName(SelectionResolver.NavigateProcess(10370))] = SelectionResolver.NavigateProcess(10387);
            liNode.Content = documentInformation.Subject;

            // The keyword list is rebuilt only for non-empty Keywords; an empty value leaves any
            // earlier keyword list in place.
            if (documentInformation.Keywords.Length > 0)
            {
                XmlNode descriptionSubjects = descriptionNode.SelectSingleNode(SelectionResolver.NavigateProcess(10435));
                if (descriptionSubjects == null)
                {
                    descriptionSubjects = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10435)));
                    descriptionNode.ChildNodes.Add(descriptionSubjects);
                    descriptionSubjects.ParentNode = descriptionNode;
                }
                descriptionSubjects.ChildNodes.Clear();
                XmlNode bags = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10456)));
                descriptionSubjects.ChildNodes.Add(bags);
                bags.ParentNode = descriptionSubjects;
                // Splits on both comma and semicolon and trims each piece: "pdf; xmp, tags" gives
                // items pdf, xmp and tags, while "a,,b" gives a, an empty item and b, because
                // empty entries are kept.
                string[] keywords = documentInformation.Keywords.Split(new char[] { ',', ';' });
                for (int i = 0; i < keywords.Length; i++)
                {
                    liNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10357)));
                    bags.ChildNodes.Add(liNode);
                    liNode.ParentNode = bags;
                    liNode.Content = keywords[i].Trim();
                }
            }

            XmlNode authorNode = descriptionNode.SelectSingleNode(SelectionResolver.NavigateProcess(10471));
            if (authorNode == null)
            {
                authorNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10471)));
                descriptionNode.ChildNodes.Add(authorNode);
                authorNode.ParentNode = descriptionNode;
            }
            authorNode.ChildNodes.Clear();
            bagNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10492)));
            authorNode.ChildNodes.Add(bagNode);
            bagNode.ParentNode = authorNode;
            liNode = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10357)));
            bagNode.ChildNodes.Add(liNode);
            liNode.ParentNode = bagNode;
            liNode.Content = documentInformation.Author;
        }

        /// <summary>
        /// Finds or creates two children and overwrites their content with
        /// documentInformation.Keywords and documentInformation.Producer respectively; other
        /// children of the element stay as they were.
        /// </summary>
        private void GenerateDublinCoreNode(XmlNode dublinCoreNode, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode contributor = dublinCoreNode.SelectSingleNode(SelectionResolver.NavigateProcess(10507));
            if (contributor == null)
            {
                contributor = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10507)));
                dublinCoreNode.ChildNodes.Add(contributor);
                contributor.ParentNode = dublinCoreNode;
            }
            contributor.Content = documentInformation.Keywords;

            XmlNode publisher = dublinCoreNode.SelectSingleNode(SelectionResolver.NavigateProcess(10532));
            if (publisher == null)
            {
                publisher = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10532)));
                dublinCoreNode.ChildNodes.Add(publisher);
                publisher.ParentNode = dublinCoreNode;
            }
            publisher.Content = documentInformation.Producer;
        }

        /// <summary>
        /// Sets three children: creator text and two dates, each date passed through
        /// ConditionTable.BatchBuildTreeNode to produce its text. Existing children are reused, so
        /// only their content changes.
        /// </summary>
        private void GenerateXmpBasicNode(XmlNode xmpNode, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode creator = xmpNode.SelectSingleNode(SelectionResolver.NavigateProcess(10557));
            if (creator == null)
            {
                creator = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10557)));
                xmpNode.ChildNodes.Add(creator);
                creator.ParentNode = xmpNode;
            }
            creator.Content = documentInformation.Creator;

            XmlNode createDate = xmpNode.SelectSingleNode(SelectionResolver.NavigateProcess(10588));
            if (createDate == null)
            {
                createDate = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10588)));
                xmpNode.ChildNodes.Add(createDate);
                createDate.ParentNode = xmpNode;
            }
            createDate.Content = ConditionTable.BatchBuildTreeNode(documentInformation.CreationDate);

            XmlNode metadataDate = xmpNode.SelectSingleNode(SelectionResolver.NavigateProcess(10617));
            if (metadataDate == null)
            {
                metadataDate = new XmlNode(nameCache.GetName(SelectionResolver.NavigateProcess(10617)));
                xmpNode.ChildNodes.Add(metadataDate);
                metadataDate.ParentNode = xmpNode;
            }
            metadataDate.Content = ConditionTable.BatchBuildTreeNode(documentInformation.ModifyDate);
        }

        /// <summary>
        /// Sets one prefixed attribute to the same value written when the block was created, then
        /// sets one child's content to m_userDataHeader; on an existing block this restores that
        /// attribute if its value had changed.
        /// </summary>
        private void GeneratePdfAIdentificationNode(XmlNode pdfaiNode, XmlNameCache nameCache)
        {
            SetPodAttribute(pdfaiNode, SelectionResolver.NavigateProcess(10646), SelectionResolver.NavigateProcess(2612), nameCache);
            GetPodChildNode(pdfaiNode, SelectionResolver.NavigateProcess(10661), m_userDataHeader, nameCache);
        }

        /// <summary>
        /// Brings an existing identifier element up to date: three prefixed attributes get fixed
        /// values, two children receive m_xmpId and m_xmpInstanceId, and a third child is made to
        /// exist without its content being set.
        /// </summary>
        private void UpdateDocumentIdentifiersNode(XmlNode poNode, XmlNameCache nameCache)
        {
            SetPodAttribute(poNode, SelectionResolver.NavigateProcess(10686), SelectionResolver.NavigateProcess(10699), nameCache);
            SetPodAttribute(poNode, SelectionResolver.NavigateProcess(10762), SelectionResolver.NavigateProcess(10783), nameCache);
            SetPodAttribute(poNode, SelectionResolver.NavigateProcess(10854), SelectionResolver.NavigateProcess(10879), nameCache);
            GetPodChildNode(poNode, SelectionResolver.NavigateProcess(10954), m_xmpId, nameCache);
            GetPodChildNode(poNode, SelectionResolver.NavigateProcess(10977), m_xmpInstanceId, nameCache);
            GetPodChildNode(poNode, SelectionResolver.NavigateProcess(11014), nameCache);
        }

        /// <summary>
        /// The attribute name is a fixed prefix joined to name, so callers pass only the suffix.
        /// Either branch ends with the attribute equal to value; for an existing attribute the
        /// write happens only when the stored value differs.
        /// </summary>
        private void SetPodAttribute(XmlNode poNode, string name, string value, XmlNameCache nameCache)
        {
            XmlName nameAttributeName = nameCache.GetName(SelectionResolver.NavigateProcess(11057) + name);
            if (poNode.Attributes.ContainsKey(nameAttributeName))
            {
                if (poNode.Attributes[nameAttributeName] != value)
                {
                    poNode.Attributes[nameAttributeName] = value;
                }
            }
            else
            {
                poNode.Attributes[nameAttributeName] = value;
            }
        }

        /// <summary>
        /// Find-or-create: returns the first child matching name, or appends a new empty one, so a
        /// repeated call finds the child made by the first.
        /// </summary>
        private XmlNode GetPodChildNode(XmlNode poNode, string name, XmlNameCache nameCache)
        {
            XmlNode bagValuesNode = poNode.SelectSingleNode(name);
            if (bagValuesNode == null)
            {
                bagValuesNode = new XmlNode(nameCache.GetName(name));
                poNode.ChildNodes.Add(bagValuesNode);
                bagValuesNode.ParentNode = poNode;
            }
            return bagValuesNode;
        }

        /// <summary>
        /// Same lookup, then overwrites the child's content with value, replacing any text it held.
        /// </summary>
        private XmlNode GetPodChildNode(XmlNode poNode, string name, string value, XmlNameCache nameCache)
        {
            XmlNode bagValuesNode = GetPodChildNode(poNode, name, nameCache);
            bagValuesNode.Content = value;
            return bagValuesNode;
        }
    }
}
