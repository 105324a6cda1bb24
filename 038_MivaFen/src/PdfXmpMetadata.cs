/*
 * Holds an XMP metadata packet in a PDF stream object and rebuilds that packet from document
 * information. Metadata reads and replaces the stream's text as UTF-8. EnableMemory parses the
 * existing stream and reuses or creates a root, rdfNode and several description elements. It fills
 * those elements from a PdfDocumentInformation through the private Write helpers, then serializes
 * the whole tree back into the same stream. The helpers share one XmlNameCache per call and the
 * GetOrCreateChild, SetChildContent and SetNamespaceAttribute routines. The pdfa and pdfua flags
 * and strings set through the internal properties decide which extra descriptions are written, so
 * they must be set before EnableMemory runs, which catches and discards any exception.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.Mac;

namespace MivaFen
{

    /// <summary>
    /// Represents XMP metadata information for document or page.
    /// </summary>
    public class PdfXmpMetadata
    {
        /// <summary>
        /// The backing PDF stream. Metadata reads its decoded bytes, and both Metadata's setter and
        /// EnableMemory truncate and rewrite its InternalStream.
        /// </summary>
        private PdfCosStream metadataStream;
        /// <summary>
        /// When true, EnableMemory writes or refreshes the pdfa description; pdfuaEnabled does the
        /// same for the pdfua description.
        /// </summary>
        private bool pdfaEnabled;
        /// <summary>
        /// Part and conformance feed both the raw fragment built by string.Format and the children
        /// set by WritePdfAProperties. The public constructor fills them from the string table; the
        /// internal constructor leaves them null, which string.Format renders as empty text.
        /// </summary>
        private string pdfaPart;
        private string pdfaConformance;
        private bool pdfuaEnabled;
        /// <summary>
        /// Written as the content of one child by WritePdfUaProperties.
        /// </summary>
        private string pdfuaPart;
        private string allocatedResource;
        private string allocatedReference;

        /// <summary>
        /// Initializes new instance of MIVOZA.PDF.PdfXmpMetadata class.
        /// </summary>
        public PdfXmpMetadata()
        {
            // A fresh stream gets Type and Subtype entries and an empty PdfBlockStream, so the
            // Length check in EnableMemory sees 0 and the tree is built from scratch.
            metadataStream = new PdfCosStream();
            metadataStream[PdfNames.Type] = PdfNames.Metadata;
            metadataStream[PdfNames.Subtype] = PdfNames.XML;
            metadataStream.InternalStream = new PdfBlockStream();
            pdfaPart = FileCollection.DetachQueue(12249);
            pdfaConformance = FileCollection.DetachQueue(12252);
        }
        /// <summary>
        /// Wraps an existing stream as it is: no dictionary entries are added, and the pdfa strings
        /// stay null until set through ListDatabase and PrintActivity.
        /// </summary>
        internal PdfXmpMetadata(PdfCosStream metadataStream)
        {
            this.metadataStream = metadataStream;
        }
        /// <summary>
        /// Returns the stream object itself, so later rewrites by EnableMemory or the Metadata
        /// setter are visible through it.
        /// </summary>
        internal PdfCosStream DisconnectCommand
        {
            get
            {
                return metadataStream;
            }
        }
        /// <summary>
        /// Must be set before EnableMemory to decide whether its pdfa branch runs.
        /// </summary>
        internal bool DisconnectPlugin
        {
            get
            {
                return pdfaEnabled;
            }
            set
            {
                pdfaEnabled = value;
            }
        }
        /// <summary>
        /// Supplies pdfaPart to both pdfa paths in EnableMemory.
        /// </summary>
        internal string ListDatabase
        {
            get
            {
                return pdfaPart;
            }
            set
            {
                pdfaPart = value;
            }
        }
        internal string PrintActivity
        {
            get
            {
                return pdfaConformance;
            }
            set
            {
                pdfaConformance = value;
            }
        }
        /// <summary>
        /// Gates the pdfua branch of EnableMemory; ToggleForm supplies the value that branch
        /// writes.
        /// </summary>
        internal bool TestStub
        {
            get
            {
                return pdfuaEnabled;
            }
            set
            {
                pdfuaEnabled = value;
            }
        }
        internal string ToggleForm
        {
            get
            {
                return pdfuaPart;
            }
            set
            {
                pdfuaPart = value;
            }
        }
        internal string AllocateResource
        {
            get
            {
                return allocatedResource;
            }
            set
            {
                allocatedResource = value;
            }
        }
        internal string AllocateReference
        {
            get
            {
                return allocatedReference;
            }
            set
            {
                allocatedReference = value;
            }
        }

        /// <summary>
        /// Gets or sets XMP metadata for document or page.
        /// </summary>
        public string Metadata
        {
            get
            {
                // Reads the decoded form, so content stored with a filter comes back unfiltered;
                // all bytes from offset 0 to data.Length are decoded as UTF-8.
                var data = (metadataStream.DecodedStream as PdfBlockStream).ToArray();
                return System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
            }
            set
            {
                // Null is stored as an empty packet, which leaves the stream at length 0.
                if (value == null)
                {
                    value = "";
                }

                var data = System.Text.Encoding.UTF8.GetBytes(value);
                // Removing Filter means the plain UTF-8 bytes written next are not read through an
                // old filter. SetLength(0) drops the previous content so no old bytes trail the
                // new text.
                metadataStream[PdfNames.Filter] = null;
                metadataStream.InternalStream.SetLength(0);
                metadataStream.InternalStream.Write(data, 0, data.Length);
            }
        }

        internal void EnableMemory(PdfDocumentInformation documentInformation)
        {
            // xmpDocument is the tree that gets written. loadedDocument holds the parsed old
            // content until it is either adopted as xmpDocument or nested under a new root.
            XmlDocument xmpDocument = new XmlDocument();
            XmlDocument loadedDocument = new XmlDocument();
            try
            {
                XmlNameCache nameCache = new XmlNameCache();
                // An empty stream skips parsing, leaving both documents without roots.
                if (metadataStream.InternalStream.Length > 0)
                {
                    loadedDocument.Load(metadataStream.DecodedStream);
                    if (loadedDocument.Root != null)
                    {
                        // Only a root with this local name is reused directly; clearing
                        // loadedDocument keeps it from also being nested below.
                        if (loadedDocument.Root.Name.LocalName == FileCollection.DetachQueue(2052))
                        {
                            xmpDocument = loadedDocument;
                            loadedDocument = null;
                        }
                    }
                }

                // Reached when the stream was empty or its root had another name. A new root with
                // a namespace attribute is made, and any other parsed root becomes its child, so
                // existing content is kept rather than dropped.
                if (xmpDocument.Root == null)
                {
                    xmpDocument.Root = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(2067)));
                    xmpDocument.Root.Attributes[nameCache.GetName(FileCollection.DetachQueue(2086))] = FileCollection.DetachQueue(2101);
                    xmpDocument.Root.XmlNamespace = nameCache.GetName(FileCollection.DetachQueue(2086));
                    if (loadedDocument != null && loadedDocument.Root != null)
                    {
                        xmpDocument.Root.ChildNodes.Add(loadedDocument.Root);
                        loadedDocument.Root.ParentNode = xmpDocument.Root;
                        loadedDocument = null;
                    }
                }

                // Each section below follows one pattern: look up a node, create it with its
                // identifying attributes only when missing, then overwrite its values. Repeated
                // calls therefore update the tree in place instead of adding duplicates.
                XmlNode rdfNode = xmpDocument.Root.SelectSingleNode(new[] { FileCollection.DetachQueue(2130) });
                if (rdfNode == null)
                {
                    rdfNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(2130)));
                    rdfNode.Attributes[nameCache.GetName(FileCollection.DetachQueue(2145))] = FileCollection.DetachQueue(2164);
                    rdfNode.XmlNamespace = nameCache.GetName(FileCollection.DetachQueue(2145));
                    xmpDocument.Root.ChildNodes.Add(rdfNode);
                    rdfNode.ParentNode = xmpDocument.Root;
                }

                // All descriptions share one element name and differ by the attribute name passed
                // second. A new one gets an empty-valued attribute plus that identifying
                // attribute.
                XmlNode dublinCoreDescription = rdfNode.SelectSingleNode(FileCollection.DetachQueue(2251), FileCollection.DetachQueue(2282), null);
                if (dublinCoreDescription == null)
                {
                    dublinCoreDescription = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(2251)));
                    dublinCoreDescription.Attributes[nameCache.GetName(FileCollection.DetachQueue(2299))] = "";
                    dublinCoreDescription.Attributes[nameCache.GetName(FileCollection.DetachQueue(2282))] = FileCollection.DetachQueue(2318);
                    rdfNode.ChildNodes.Add(dublinCoreDescription);
                    dublinCoreDescription.ParentNode = rdfNode;

                    // A newly created description of this kind also gets one child with fixed
                    // content, added only at creation.
                    XmlNode childNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(2383)));
                    childNode.Content = FileCollection.DetachQueue(2402);
                    dublinCoreDescription.ChildNodes.Add(childNode);
                    childNode.ParentNode = dublinCoreDescription;
                }

                // Writes title, subject, keywords and author. Keywords are written again, unsplit,
                // under the description handled by WritePdfProperties.
                WriteDublinCoreProperties(dublinCoreDescription, nameCache, documentInformation);
                XmlNode pdfDescription = rdfNode.SelectSingleNode(FileCollection.DetachQueue(2251), FileCollection.DetachQueue(2433), null);
                if (pdfDescription == null)
                {
                    pdfDescription = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(2251)));
                    pdfDescription.Attributes[nameCache.GetName(FileCollection.DetachQueue(2299))] = "";
                    pdfDescription.Attributes[nameCache.GetName(FileCollection.DetachQueue(2433))] = FileCollection.DetachQueue(2452);
                    rdfNode.ChildNodes.Add(pdfDescription);
                    pdfDescription.ParentNode = rdfNode;
                }

                WritePdfProperties(pdfDescription, nameCache, documentInformation);

                XmlNode xmpDescription = rdfNode.SelectSingleNode(FileCollection.DetachQueue(2251), FileCollection.DetachQueue(2509), null);
                if (xmpDescription == null)
                {
                    xmpDescription = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(2251)));
                    xmpDescription.Attributes[nameCache.GetName(FileCollection.DetachQueue(2299))] = "";
                    xmpDescription.Attributes[nameCache.GetName(FileCollection.DetachQueue(2509))] = FileCollection.DetachQueue(2528);
                    rdfNode.ChildNodes.Add(xmpDescription);
                    xmpDescription.ParentNode = rdfNode;
                }

                WriteXmpBasicProperties(xmpDescription, nameCache, documentInformation);

                // When pdfuaEnabled is false, an existing pdfua description is left untouched, not
                // removed.
                if (pdfuaEnabled)
                {
                    XmlNode pdfuaDescription = rdfNode.SelectSingleNode(FileCollection.DetachQueue(2251), FileCollection.DetachQueue(2585), null);
                    if (pdfuaDescription == null)
                    {
                        pdfuaDescription = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(2251)));
                        pdfuaDescription.Attributes[nameCache.GetName(FileCollection.DetachQueue(2299))] = "";
                        pdfuaDescription.Attributes[nameCache.GetName(FileCollection.DetachQueue(2585))] = FileCollection.DetachQueue(2612);
                        rdfNode.ChildNodes.Add(pdfuaDescription);
                        pdfuaDescription.ParentNode = rdfNode;
                    }

                    WritePdfUaProperties(pdfuaDescription, nameCache);
                }

                // When pdfaEnabled is false, nothing pdfa-related in the tree changes.
                if (pdfaEnabled)
                {
                    XmlNode pdfaDescription = rdfNode.SelectSingleNode(FileCollection.DetachQueue(2251), FileCollection.DetachQueue(2677), null);
                    if (pdfaDescription != null)
                    {
                        // A second description found by another attribute name is removed when it
                        // is a distinct node, so only pdfaDescription carries these values. If
                        // both lookups return the same node, that node stays.
                        XmlNode otherDescription = rdfNode.SelectSingleNode(FileCollection.DetachQueue(2251), FileCollection.DetachQueue(2716), null);
                        if (otherDescription != null)
                        {
                            if (otherDescription != pdfaDescription)
                            {
                                rdfNode.ChildNodes.Remove(otherDescription);
                            }
                        }

                        WritePdfAProperties(pdfaDescription, nameCache);
                    }
                    else
                    {
                        // With no existing description, a fragment is formatted with pdfaPart and
                        // pdfaConformance as its two arguments and appended unparsed.
                        // WritePdfAProperties is not called on this path, so the values come only
                        // from that fragment.
                        pdfaDescription = new XmlRawNode(string.Format(FileCollection.DetachQueue(2741), pdfaPart, pdfaConformance));
                        rdfNode.ChildNodes.Add(pdfaDescription);
                        pdfaDescription.ParentNode = rdfNode;
                    }
                }

                // Order matters here: Filter is cleared and the stream truncated, then a leading
                // block, the tree and a trailing block are written in turn.
                metadataStream[PdfNames.Filter] = null;
                metadataStream.InternalStream.SetLength(0);
                // Called with the stream and one string-table value before the tree is written,
                // and again with another value after it.
                Resource.DetachQueue(metadataStream.InternalStream, FileCollection.DetachQueue(10177));
                System.Xml.XmlWriterSettings writerSettings = new System.Xml.XmlWriterSettings();
                writerSettings.Encoding = System.Text.Encoding.UTF8;
                writerSettings.Indent = true;
                writerSettings.CheckCharacters = false;
                writerSettings.OmitXmlDeclaration = true;
                // The writer writes directly into InternalStream after the leading block. Indent
                // adds line breaks, and OmitXmlDeclaration keeps an XML declaration out of the
                // packet.
                var xmlWriter = System.Xml.XmlWriter.Create(metadataStream.InternalStream, writerSettings);
                xmpDocument.Root.Save(xmlWriter);
                // Flush pushes the writer's buffered output into the stream. Without it, the
                // trailing block written next could land before part of the tree.
                xmlWriter.Flush();
                Resource.DetachQueue(metadataStream.InternalStream, FileCollection.DetachQueue(10282));
            }
            catch
            {
                // ignored
            }
        }
        /// <summary>
        /// Title and subject are each rebuilt as a container holding one item with a fixed
        /// attribute. Existing children are cleared first, so old entries never pile up across
        /// calls.
        /// </summary>
        private void WriteDublinCoreProperties(XmlNode description, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode titleNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10325) });
            if (titleNode == null)
            {
                titleNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10325)));
                description.ChildNodes.Add(titleNode);
                titleNode.ParentNode = description;
            }
            else
            {
                titleNode.ChildNodes.Clear();
            }

            XmlNode containerNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10342)));
            titleNode.ChildNodes.Add(containerNode);
            containerNode.ParentNode = titleNode;

            XmlNode itemNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10357)));
            containerNode.ChildNodes.Add(itemNode);
            itemNode.ParentNode = containerNode;

            itemNode.Attributes[nameCache.GetName(FileCollection.DetachQueue(10370))] = FileCollection.DetachQueue(10387);
            // Title is copied as it is; an empty value becomes an empty item.
            itemNode.Content = documentInformation.Title;

            XmlNode subjectNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10406) });
            if (subjectNode == null)
            {
                subjectNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10406)));
                description.ChildNodes.Add(subjectNode);
                subjectNode.ParentNode = description;
            }
            else
            {
                subjectNode.ChildNodes.Clear();
            }

            containerNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10342)));
            subjectNode.ChildNodes.Add(containerNode);
            containerNode.ParentNode = subjectNode;

            itemNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10357)));
            containerNode.ChildNodes.Add(itemNode);
            itemNode.ParentNode = containerNode;

            itemNode.Attributes[nameCache.GetName(FileCollection.DetachQueue(10370))] = FileCollection.DetachQueue(10387);
            itemNode.Content = documentInformation.Subject;
            // Keywords are written only when non-empty. With empty Keywords, an existing keywords
            // node keeps its old children.
            if (documentInformation.Keywords.Length > 0)
            {
                XmlNode keywordsNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10435) });
                if (keywordsNode == null)
                {
                    keywordsNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10435)));
                    description.ChildNodes.Add(keywordsNode);
                    keywordsNode.ParentNode = description;
                }
                else
                {
                    keywordsNode.ChildNodes.Clear();
                }

                XmlNode keywordsBag = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10456)));
                keywordsNode.ChildNodes.Add(keywordsBag);
                keywordsBag.ParentNode = keywordsNode;

                // Splitting on comma and semicolon keeps empty pieces. For example, "a, b;;c"
                // yields "a", " b", "" and "c", which Trim turns into four items: a, b, an empty
                // item and c.
                string[] keywords = documentInformation.Keywords.Split(new char[] { ',', ';' });
                for (int i = 0; i < keywords.Length; i++)
                {
                    itemNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10357)));
                    keywordsBag.ChildNodes.Add(itemNode);
                    itemNode.ParentNode = keywordsBag;
                    itemNode.Content = keywords[i].Trim();
                }
            }

            XmlNode authorNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10471) });
            if (authorNode == null)
            {
                authorNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10471)));
                description.ChildNodes.Add(authorNode);
                authorNode.ParentNode = description;
            }
            else
            {
                authorNode.ChildNodes.Clear();
            }

            // Author uses a different container name than title and subject, and its single item
            // carries no attribute and holds the whole Author string.
            containerNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10492)));
            authorNode.ChildNodes.Add(containerNode);
            containerNode.ParentNode = authorNode;

            itemNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10357)));
            containerNode.ChildNodes.Add(itemNode);
            itemNode.ParentNode = containerNode;

            itemNode.Content = documentInformation.Author;
        }
        /// <summary>
        /// Unlike the title logic, existing nodes keep their children here; only Content is
        /// overwritten.
        /// </summary>
        private void WritePdfProperties(XmlNode description, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode keywordsNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10507) });
            if (keywordsNode == null)
            {
                keywordsNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10507)));
                description.ChildNodes.Add(keywordsNode);
                keywordsNode.ParentNode = description;
            }

            // The whole Keywords string is stored as one value, separators included.
            keywordsNode.Content = documentInformation.Keywords;
            XmlNode producerNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10532) });
            if (producerNode == null)
            {
                producerNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10532)));
                description.ChildNodes.Add(producerNode);
                producerNode.ParentNode = description;
            }

            producerNode.Content = documentInformation.Producer;
        }
        /// <summary>
        /// Creator is copied as it is, while both dates are turned into text by
        /// ResourceTable.BuildActivity before storing.
        /// </summary>
        private void WriteXmpBasicProperties(XmlNode description, XmlNameCache nameCache, PdfDocumentInformation documentInformation)
        {
            XmlNode creatorNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10557) });
            if (creatorNode == null)
            {
                creatorNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10557)));
                description.ChildNodes.Add(creatorNode);
                creatorNode.ParentNode = description;
            }

            creatorNode.Content = documentInformation.Creator;
            XmlNode creationDateNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10588) });
            if (creationDateNode == null)
            {
                creationDateNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10588)));
                description.ChildNodes.Add(creationDateNode);
                creationDateNode.ParentNode = description;
            }

            creationDateNode.Content = ResourceTable.BuildActivity(documentInformation.CreationDate);
            XmlNode modifyDateNode = description.SelectSingleNode(new[] { FileCollection.DetachQueue(10617) });
            if (modifyDateNode == null)
            {
                modifyDateNode = new XmlNode(nameCache.GetName(FileCollection.DetachQueue(10617)));
                description.ChildNodes.Add(modifyDateNode);
                modifyDateNode.ParentNode = description;
            }

            modifyDateNode.Content = ResourceTable.BuildActivity(documentInformation.ModifyDate);
        }
        /// <summary>
        /// The namespace URI here is the same string EnableMemory uses for the pdfua description's
        /// identifying attribute.
        /// </summary>
        private void WritePdfUaProperties(XmlNode description, XmlNameCache nameCache)
        {
            SetNamespaceAttribute(description, FileCollection.DetachQueue(10646), FileCollection.DetachQueue(2612), nameCache);
            SetChildContent(description, FileCollection.DetachQueue(10661), pdfuaPart, nameCache);
        }
        /// <summary>
        /// Sets three namespace attributes, then the part and conformance values. The last child is
        /// only ensured to exist, and its content is left as found.
        /// </summary>
        private void WritePdfAProperties(XmlNode description, XmlNameCache nameCache)
        {
            SetNamespaceAttribute(description, FileCollection.DetachQueue(10686), FileCollection.DetachQueue(10699), nameCache);
            SetNamespaceAttribute(description, FileCollection.DetachQueue(10762), FileCollection.DetachQueue(10783), nameCache);
            SetNamespaceAttribute(description, FileCollection.DetachQueue(10854), FileCollection.DetachQueue(10879), nameCache);
            SetChildContent(description, FileCollection.DetachQueue(10954), pdfaPart, nameCache);
            SetChildContent(description, FileCollection.DetachQueue(10977), pdfaConformance, nameCache);
            GetOrCreateChild(description, FileCollection.DetachQueue(11014), nameCache);
        }
        private void SetNamespaceAttribute(XmlNode node, string prefix, string namespaceUri, XmlNameCache nameCache)
        {
            // The attribute name is a fixed string joined with prefix by plain concatenation, then
            // resolved through the cache.
            XmlName attributeName = nameCache.GetName(FileCollection.DetachQueue(11057) + prefix);
            // Both branches end with the attribute equal to namespaceUri; the inequality check
            // only skips rewriting an equal value.
            if (node.Attributes.ContainsKey(attributeName))
            {
                if (node.Attributes[attributeName] != namespaceUri)
                {
                    node.Attributes[attributeName] = namespaceUri;
                }
            }
            else
            {
                node.Attributes[attributeName] = namespaceUri;
            }
        }
        private XmlNode GetOrCreateChild(XmlNode parent, string name, XmlNameCache nameCache)
        {
            // Returns the first match. When there is none, the new child is appended last and
            // ParentNode is set by hand, as every ChildNodes.Add in this code does, so the node is
            // linked in both directions.
            XmlNode child = parent.SelectSingleNode(new[] { name });
            if (child == null)
            {
                child = new XmlNode(nameCache.GetName(name));
                parent.ChildNodes.Add(child);
                child.ParentNode = parent;
            }

            return child;
        }
        private XmlNode SetChildContent(XmlNode parent, string name, string content, XmlNameCache nameCache)
        {
            // Content is overwritten on every call, whether the child existed or was just created.
            XmlNode child = GetOrCreateChild(parent, name, nameCache);
            child.Content = content;
            return child;
        }
    }
}
