/*
 * Builds and rewrites RDF metadata for PDF/A and PDF/UA identification inside an XmlNode tree. It
 * uses an XmlNameCache to intern element and attribute names and an OptionsService to supply the
 * values. Most writers share one find-or-create step: look a path up with SelectSingleNode, and if
 * nothing matches, append a new child named by the whole path string and set its ParentNode;
 * SaveAspect and OrderComponent package this step. ExitToolbar drives EditBuilder, FreeView and
 * RemoveGroup in that order over one rdf:Seq's children, and all three funnel into ShowConnection.
 * The class also holds a WindowType whose stream content is read and replaced as UTF-8 text
 * through DetachStore, plus string and flag settings exposed as internal properties.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core.Xml;

using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Inspector


{
    public partial class StubQueue
    {
        /// <summary>
        /// Backing WindowType: the public constructor builds and seeds it, while the internal one
        /// adopts a caller's instance unchanged.
        /// </summary>
        private WindowType lineAvailable;
        private bool managerInitialized;
        /// <summary>
        /// Exposed as AttachNetwork; CopyMethod writes it as the Content of the xmp:CreateDate
        /// node.
        /// </summary>
        private string activeMessage;
        /// <summary>
        /// Exposed as ReduceDialog; CopyMethod writes it as the Content of the xmp:ModifyDate node.
        /// </summary>
        private string lastPropStore;
        private bool childVariable;
        /// <summary>
        /// Format template for two RDF descriptions. The first is a pdfaExtension schema list
        /// declaring properties for the pdf, xmpMM and pdfaid prefixes. The second is a pdfaid
        /// block whose part takes placeholder {0} and whose conformance takes {1}. These
        /// placeholders are its only braces, so string.Format needs two arguments here, and
        /// supplying only one raises FormatException.
        /// </summary>
        private const string messageCollection = "<rdf:Description rdf:about=\"\"\r\n    xmlns:pdfaExtension=\"http://www.aiim.org/pdfa/ns/extension/\"    xmlns:pdfaSchema=\"http://www.aiim.org/pdfa/ns/schema#\"    xmlns:pdfaProperty=\"http://www.aiim.org/pdfa/ns/property#\">\r\n<pdfaExtension:schemas>\r\n   <rdf:Bag>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/pdf/1.3/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdf</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>Adobe PDF Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>A name object indicating whether the document has been modified to include trapping information</pdfaProperty:description>\r\n                  <pdfaProperty:name>Trapped</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://ns.adobe.com/xap/1.0/mm/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>xmpMM</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>XMP Media Management Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>UUID based identifier for specific incarnation of a document</pdfaProperty:description>\r\n                  <pdfaProperty:name>InstanceID</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>URI</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n      <rdf:li rdf:parseType=\"Resource\">\r\n         <pdfaSchema:namespaceURI>http://www.aiim.org/pdfa/ns/id/</pdfaSchema:namespaceURI>\r\n         <pdfaSchema:prefix>pdfaid</pdfaSchema:prefix>\r\n         <pdfaSchema:schema>PDF/A ID Schema</pdfaSchema:schema>\r\n         <pdfaSchema:property>\r\n            <rdf:Seq>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Part of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>part</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Integer</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Amendment of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>amd</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n               <rdf:li rdf:parseType=\"Resource\">\r\n                  <pdfaProperty:category>internal</pdfaProperty:category>\r\n                  <pdfaProperty:description>Conformance level of PDF/A standard</pdfaProperty:description>\r\n                  <pdfaProperty:name>conformance</pdfaProperty:name>\r\n                  <pdfaProperty:valueType>Text</pdfaProperty:valueType>\r\n               </rdf:li>\r\n            </rdf:Seq>\r\n         </pdfaSchema:property>\r\n      </rdf:li>\r\n   </rdf:Bag>\r\n</pdfaExtension:schemas>\r\n</rdf:Description>\r\n<rdf:Description rdf:about=\"\" xmlns:pdfaid=\"http://www.aiim.org/pdfa/ns/id/\">\r\n    <pdfaid:part>{0}</pdfaid:part>\r\n    <pdfaid:conformance>{1}</pdfaid:conformance>\r\n</rdf:Description>\r\n";
        /// <summary>
        /// Exposed as CopyLine; AddAssembly writes it as the Content of the pdfaid:conformance
        /// node.
        /// </summary>
        private string activeManager;
        private string addressAvailable;
        private string lockMap;
        /// <summary>
        /// Format template for a single pdfuaid description with one placeholder, {0}, for the part
        /// number.
        /// </summary>
        private const string rootUri = "<rdf:Description rdf:about=\"\" xmlns:pdfuaid=\"http://www.aiim.org/pdfua/ns/id/\">\r\n    <pdfuaid:part>{0}</pdfuaid:part>\r\n</rdf:Description>\r\n";
        /// <summary>
        /// Creates the WindowType before touching its indexer and RemoveImage, then seeds
        /// AttachNetwork with "Trapped" and ReduceDialog with "InstanceID"; the flag fields and the
        /// other strings keep their defaults of false and null.
        /// </summary>
        public StubQueue()
        {
            lineAvailable = new WindowType();
            lineAvailable[SelectionLoader.categoryHandle] = SelectionLoader.valuesHandle;
            lineAvailable[SelectionLoader.messageID] = SelectionLoader.nodeAvailable;
            lineAvailable.RemoveImage = new DirectoryContext();
            activeMessage = "Trapped";
            lastPropStore = "InstanceID";
        }
        /// <summary>
        /// Adopts the given WindowType without adding the SelectionLoader entries or a RemoveImage,
        /// and leaves AttachNetwork and ReduceDialog null, so none of the public constructor's
        /// defaults apply.
        /// </summary>
        internal StubQueue(WindowType lineAvailable)
        {
            this.lineAvailable = lineAvailable;
        }
        internal WindowType ExitAssistant { get { return lineAvailable; } }
        internal bool EditSymbol { get { return managerInitialized; } set { managerInitialized = value; } }
        internal string AttachNetwork { get { return activeMessage; } set { activeMessage = value; } }
        internal string ReduceDialog { get { return lastPropStore; } set { lastPropStore = value; } }
        internal bool JoinEmulator { get { return childVariable; } set { childVariable = value; } }
        internal string CopyLine { get { return activeManager; } set { activeManager = value; } }
        internal string ReplaceTextFile { get { return addressAvailable; } set { addressAvailable = value; } }
        internal string HidePartition { get { return lockMap; } set { lockMap = value; } }
        /// <summary>
        /// The getter reads SaveMenu as a DirectoryContext, takes its bytes from DetachVector and
        /// decodes all of them as UTF-8. The setter maps null to an empty string, encodes it as
        /// UTF-8, clears the queryHandle entry, truncates RemoveImage to length zero and then
        /// writes the new bytes. Truncating first means shorter text leaves none of the old bytes
        /// behind; for example, setting "ab" leaves exactly two bytes written after the stream is
        /// emptied.
        /// </summary>
        public string DetachStore { get { byte[] eww = (lineAvailable.SaveMenu as DirectoryContext).DetachVector(); string coco1 = Encoding.UTF8.GetString(eww, 0, eww.Length); return coco1; } set { if (value == null) { value = ""; } byte[] eww = Encoding.UTF8.GetBytes(value); lineAvailable[SelectionLoader.queryHandle] = null; lineAvailable.RemoveImage.SetLength(0); lineAvailable.RemoveImage.Write(eww, 0, eww.Length); } }
        /// <summary>
        /// Rebuilds the pdfaExtension schemas entry under the given node from the OptionsService.
        /// It creates a Bag holding two parseType Resource items (RebuildAddin, then AttachDrive),
        /// an optional Seq of the pieces of ToggleDatabase, and an rdf:Description whose children
        /// are replaced by one item carrying ReplaceComponent. Each section clears its target's
        /// children before rebuilding, so a second call rebuilds rather than duplicates, provided
        /// the path lookups find the nodes created earlier.
        /// </summary>
        private void ProcessMenu(XmlNode lineAvailable, XmlNameCache managerInitialized, OptionsService activeMessage)
        {
            XmlNode nowNode = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@rdf:about='']/pdfaExtension:schemas" });

            // When nothing matches, the new node is named by the whole path string rather than by
            // its last step, and becomes a direct child of the given node.
            if (nowNode == null)
            {
                nowNode = new XmlNode(managerInitialized.GetName("rdf:Description[@rdf:about='']/pdfaExtension:schemas"));
                lineAvailable.ChildNodes.Add(nowNode);
                nowNode.ParentNode = lineAvailable;
            }

            // Clearing first discards any earlier Bag, so only the items added below remain.
            nowNode.ChildNodes.Clear();
            XmlNode ewnow1 = new XmlNode(managerInitialized.GetName("rdf:Bag"));
            nowNode.ChildNodes.Add(ewnow1);
            ewnow1.ParentNode = nowNode;

            XmlNode ewnowXmlNode1 = new XmlNode(managerInitialized.GetName("rdf:li"));
            ewnow1.ChildNodes.Add(ewnowXmlNode1);
            ewnowXmlNode1.ParentNode = ewnow1;

            ewnowXmlNode1.Attributes[managerInitialized.GetName("rdf:parseType")] = "Resource";
            ewnowXmlNode1.Content = activeMessage.RebuildAddin;

            // The same path is looked up a second time; when it resolves to the node from above,
            // the Bag built there is reused so the second item lands beside the first.
            XmlNode ewnow2 = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@rdf:about='']/pdfaExtension:schemas" });

            if (ewnow2 == null)
            {
                ewnow2 = new XmlNode(managerInitialized.GetName("rdf:Description[@rdf:about='']/pdfaExtension:schemas"));
                lineAvailable.ChildNodes.Add(ewnow2);
                ewnow2.ParentNode = lineAvailable;
            }

            // Only a different node gets its children cleared and a fresh Bag; otherwise ewnow1
            // still points at the first Bag.
            if (ewnow2 != nowNode)
            {
                ewnow2.ChildNodes.Clear();
                ewnow1 = new XmlNode(managerInitialized.GetName("rdf:Bag"));
                ewnow2.ChildNodes.Add(ewnow1);
                ewnow1.ParentNode = ewnow2;
            }

            ewnowXmlNode1 = new XmlNode(managerInitialized.GetName("rdf:li"));
            ewnow1.ChildNodes.Add(ewnowXmlNode1);
            ewnowXmlNode1.ParentNode = ewnow1;

            ewnowXmlNode1.Attributes[managerInitialized.GetName("rdf:parseType")] = "Resource";
            ewnowXmlNode1.Content = activeMessage.AttachDrive;

            // An empty ToggleDatabase skips the Seq entirely, leaving any earlier
            // pdfaSchema:schema node as it was.
            if (activeMessage.ToggleDatabase.Length > 0)
            {
                nowNode = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@rdf:about='']/pdfaSchema:schema" });

                if (nowNode == null)
                {
                    nowNode = new XmlNode(managerInitialized.GetName("rdf:Description[@rdf:about='']/pdfaSchema:schema"));
                    lineAvailable.ChildNodes.Add(nowNode);
                    nowNode.ParentNode = lineAvailable;
                }

                nowNode.ChildNodes.Clear();
                ewnow1 = new XmlNode(managerInitialized.GetName("rdf:Seq"));
                nowNode.ChildNodes.Add(ewnow1);
                ewnow1.ParentNode = nowNode;

                string[] now1;
                // Splits on both spaces and hyphens without dropping empty entries. For example,
                // "2-B" gives two items, while "2 - B" gives four: "2", "", "" and "B". Each piece
                // becomes its own rdf:li, so that second case adds two empty items.
                now1 = activeMessage.ToggleDatabase.Split(new Char[] {' ', '-'});

                for (int nowXmlNode1 = 0; nowXmlNode1 < now1.Length; nowXmlNode1 = nowXmlNode1 + 1)
                {
                    ewnowXmlNode1 = new XmlNode(managerInitialized.GetName("rdf:li"));
                    ewnow1.ChildNodes.Add(ewnowXmlNode1);
                    ewnowXmlNode1.ParentNode = ewnow1;

                    // Spaces are already separators, so Trim only affects other whitespace, such
                    // as tabs or line breaks, at a piece's ends.
                    ewnowXmlNode1.Content = now1[nowXmlNode1].Trim();
                }
            }

            XmlNode now4 = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@rdf:about='']" });

            if (now4 == null)
            {
                now4 = new XmlNode(managerInitialized.GetName("rdf:Description[@rdf:about='']"));
                lineAvailable.ChildNodes.Add(now4);
                now4.ParentNode = lineAvailable;
            }

            // Clearing replaces everything this description held with the single schema node built
            // below.
            now4.ChildNodes.Clear();
            ewnow1 = new XmlNode(managerInitialized.GetName("rdf:Description[@rdf:about='']/pdfaSchema:schema"));
            now4.ChildNodes.Add(ewnow1);
            ewnow1.ParentNode = now4;

            ewnowXmlNode1 = new XmlNode(managerInitialized.GetName("rdf:li"));
            ewnow1.ChildNodes.Add(ewnowXmlNode1);
            ewnowXmlNode1.ParentNode = ewnow1;

            ewnowXmlNode1.Content = activeMessage.ReplaceComponent;
        }
        /// <summary>
        /// Writes the whole ToggleDatabase string as the pdfaid:part Content and RemoveProcess as
        /// the pdfaid:conformance Content, creating each node under the given node when its lookup
        /// fails. Unlike ProcessMenu it clears nothing and only overwrites Content, so existing
        /// attributes and children of those nodes stay.
        /// </summary>
        private void SelectMenuItem(XmlNode lineAvailable, XmlNameCache managerInitialized, OptionsService activeMessage)
        {
            XmlNode staceNode1 = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part" });

            if (staceNode1 == null)
            {
                staceNode1 = new XmlNode(managerInitialized.GetName("rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part"));
                lineAvailable.ChildNodes.Add(staceNode1);
                staceNode1.ParentNode = lineAvailable;
            }

            staceNode1.Content = activeMessage.ToggleDatabase;

            XmlNode cfnow1 = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:conformance" });

            if (cfnow1 == null)
            {
                cfnow1 = new XmlNode(managerInitialized.GetName("rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:conformance"));
                lineAvailable.ChildNodes.Add(cfnow1);
                cfnow1.ParentNode = lineAvailable;
            }

            cfnow1.Content = activeMessage.RemoveProcess;
        }
        /// <summary>
        /// Sets pdfuaid:part from EditConfig, then sets the xmp CreateDate and ModifyDate nodes
        /// from the DisposeMethod and ExitAssistant values, each passed through
        /// AssistantEditor.DisposeMethod before being stored as Content. Each node is found or
        /// created on its own, so a missing ModifyDate is added even when the other two already
        /// exist.
        /// </summary>
        private void DisableAssistant(XmlNode lineAvailable, XmlNameCache managerInitialized, OptionsService activeMessage)
        {
            XmlNode moveNode1 = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@xmlns:pdfuaid='http://www.aiim.org/pdfua/ns/id/']/pdfuaid:part" });

            if (moveNode1 == null)
            {
                moveNode1 = new XmlNode(managerInitialized.GetName("rdf:Description[@xmlns:pdfuaid='http://www.aiim.org/pdfua/ns/id/']/pdfuaid:part"));
                lineAvailable.ChildNodes.Add(moveNode1);
                moveNode1.ParentNode = lineAvailable;
            }

            moveNode1.Content = activeMessage.EditConfig;

            XmlNode moveNode2 = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:CreateDate" });

            if (moveNode2 == null)
            {
                moveNode2 = new XmlNode(managerInitialized.GetName("rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:CreateDate"));
                lineAvailable.ChildNodes.Add(moveNode2);
                moveNode2.ParentNode = lineAvailable;
            }

            moveNode2.Content = AssistantEditor.DisposeMethod(activeMessage.DisposeMethod);

            XmlNode xmp_ModifyDateXmlNode1 = lineAvailable.SelectSingleNode(new[] { "rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:ModifyDate" });

            if (xmp_ModifyDateXmlNode1 == null)
            {
                xmp_ModifyDateXmlNode1 = new XmlNode(managerInitialized.GetName("rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:ModifyDate"));
                lineAvailable.ChildNodes.Add(xmp_ModifyDateXmlNode1);
                xmp_ModifyDateXmlNode1.ParentNode = lineAvailable;
            }

            xmp_ModifyDateXmlNode1.Content = AssistantEditor.DisposeMethod(activeMessage.ExitAssistant);
        }

        /// <summary>
        /// Marks pdfaid:part with the attribute value "1" on the given node, then sets the
        /// conformance node's Content from CopyLine. DisposeGroup prepends "rdf:RDF/" itself, so
        /// the attribute key written here begins "rdf:RDF/rdf:RDF/rdf:Description".
        /// </summary>
        private void AddAssembly(XmlNode lineAvailable, XmlNameCache managerInitialized)
        {
            DisposeGroup(lineAvailable, "rdf:RDF/rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part", "1", managerInitialized);
            OrderComponent(lineAvailable,
                "rdf:RDF/rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:conformance",
                activeManager, managerInitialized);
        }

        /// <summary>
        /// Sets three attributes on the given node through DisposeGroup: CreateDate to "1",
        /// ModifyDate to a fixed timestamp literal, and the first schema-list item's schema to the
        /// PDF schema label. It then writes AttachNetwork and ReduceDialog as the Content of the
        /// CreateDate and ModifyDate children, and finally ensures a schemas child exists. With the
        /// public constructor's defaults, CreateDate gets "Trapped" and ModifyDate gets
        /// "InstanceID".
        /// </summary>
        private void CopyMethod(XmlNode lineAvailable, XmlNameCache managerInitialized)
        {
            DisposeGroup(lineAvailable,
                "rdf:RDF/rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:CreateDate",
                "1", managerInitialized);

            DisposeGroup(lineAvailable,
                "rdf:RDF/rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:ModifyDate",
                "2012-04-11T04:36:26Z", managerInitialized);

            DisposeGroup(lineAvailable,
                "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[1]/pdfaSchema:schema",
                "Adobe PDF Schema", managerInitialized);

            XmlNode cid = OrderComponent(lineAvailable,
                "rdf:RDF/rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:CreateDate",
                activeMessage, managerInitialized);

            XmlNode mid = OrderComponent(lineAvailable,
                "rdf:RDF/rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:ModifyDate",
                lastPropStore, managerInitialized);

            XmlNode pid = SaveAspect(lineAvailable, "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas", managerInitialized);
        }

        /// <summary>
        /// Stores the value under an attribute named "rdf:RDF/" plus the given path. Both branches
        /// end with the attribute equal to the value; the comparison only skips rewriting an
        /// identical one. For example, path "x" with value "1" leaves attribute "rdf:RDF/x" set to
        /// "1", whether or not it existed before.
        /// </summary>
        private void DisposeGroup(XmlNode lineAvailable, string managerInitialized, string activeMessage, XmlNameCache lastPropStore)
        {
            XmlName fontNameLoader = lastPropStore.GetName("rdf:RDF/" + managerInitialized);
            if (lineAvailable.Attributes.ContainsKey(fontNameLoader))
            {
                string lineName = lineAvailable.Attributes[fontNameLoader];

                if (lineName != activeMessage)
                {
                    lineAvailable.Attributes[fontNameLoader] = activeMessage;
                }
            }
            else
            {
                lineAvailable.Attributes[fontNameLoader] = activeMessage;
            }
        }

        /// <summary>
        /// Find-or-create step shared by the writers. It returns the first match for the path under
        /// the given node, or appends a new child named by the full path string, links its
        /// ParentNode and returns that. An existing match is never cleared or altered.
        /// </summary>
        private XmlNode SaveAspect(XmlNode lineAvailable, string managerInitialized, XmlNameCache activeMessage)
        {
            XmlNode expNode = lineAvailable.SelectSingleNode(new[] { managerInitialized });

            if (expNode == null)
            {
                expNode = new XmlNode(activeMessage.GetName(managerInitialized));
                lineAvailable.ChildNodes.Add(expNode);
                expNode.ParentNode = lineAvailable;
            }

            return expNode;
        }

        /// <summary>
        /// Calls SaveAspect and then overwrites the node's Content, so the path ends up holding
        /// exactly this value whether the node was found or newly made.
        /// </summary>
        private XmlNode OrderComponent(XmlNode lineAvailable, string managerInitialized, string activeMessage, XmlNameCache lastPropStore)
        {
            XmlNode vasNode = SaveAspect(lineAvailable, managerInitialized, lastPropStore);
            vasNode.Content = activeMessage;
            return vasNode;
        }

        /// <summary>
        /// Finds or creates an rdf:Seq under the given node and passes its child list to
        /// EditBuilder, FreeView and RemoveGroup in turn; each works on whatever the earlier ones
        /// left in that list.
        /// </summary>
        private void ExitToolbar(XmlNode lineAvailable, XmlNameCache managerInitialized)
        {
            XmlNode now2 = SaveAspect(lineAvailable, "rdf:Seq", managerInitialized);
            EditBuilder(now2.ChildNodes, managerInitialized);
            FreeView(now2.ChildNodes, managerInitialized);
            RemoveGroup(now2.ChildNodes, managerInitialized);
        }

        /// <summary>
        /// Takes a node from the list through SelectProcess, keyed on the pdfaid:part path and "1",
        /// and under it sets part "1", conformance "A" and pdfuaid part "1". It then resolves the
        /// schema path under that node and again under the result, and hands the inner node's
        /// children to ShowConnection. ShowConnection receives the schema-item path, the PDF schema
        /// label, the pdfaid:part path and "1".
        /// </summary>
        private void EditBuilder(List<XmlNode> lineAvailable, XmlNameCache managerInitialized)
        {
            XmlNode now1 = SelectProcess(
                lineAvailable, "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part",
                "1", managerInitialized);

            XmlNode now2 = OrderComponent(now1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part",
                "1", managerInitialized);

            XmlNode now3 = OrderComponent(now1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:conformance",
                "A", managerInitialized);
            XmlNode now4 = OrderComponent(now1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfuaid='http://www.aiim.org/pdfua/ns/id/']/pdfuaid:part",
                "1", managerInitialized);
            XmlNode now5 = SaveAspect(now1, "rdf:Description[@rdf:about='']/pdfaSchema:schema",
                managerInitialized);
            // The same path is resolved relative to the first result, so the node whose children
            // go to ShowConnection sits one level below the outer one.
            XmlNode now6 = SaveAspect(now5, "rdf:Description[@rdf:about='']/pdfaSchema:schema", managerInitialized);
            ShowConnection(now6.ChildNodes,
                "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[1]/pdfaSchema:schema",
                "Adobe PDF Schema", "rdf:RDF/rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part", "1", managerInitialized);
        }

        /// <summary>
        /// Follows the same sequence as EditBuilder, except that conformance is set to "B" and
        /// ShowConnection receives the first item's namespaceURI path instead of its schema path.
        /// </summary>
        private void FreeView(List<XmlNode> lineAvailable, XmlNameCache managerInitialized)
        {
            XmlNode moveNode1 = SelectProcess(
                lineAvailable, "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part",
                "1", managerInitialized);

            XmlNode staceNode2 = OrderComponent(moveNode1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part",
                "1", managerInitialized);

            XmlNode staceNode3 = OrderComponent(moveNode1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:conformance",
                "B", managerInitialized);
            XmlNode staceNode4 = OrderComponent(moveNode1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfuaid='http://www.aiim.org/pdfua/ns/id/']/pdfuaid:part",
                "1", managerInitialized);
            XmlNode staceNode5 = SaveAspect(moveNode1, "rdf:Description[@rdf:about='']/pdfaSchema:schema",
                managerInitialized);
            XmlNode staceNode6 = SaveAspect(staceNode5, "rdf:Description[@rdf:about='']/pdfaSchema:schema",
                managerInitialized);
            ShowConnection(staceNode6.ChildNodes,
                "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[1]/pdfaSchema:namespaceURI",
                "Adobe PDF Schema", "rdf:RDF/rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part", "1", managerInitialized);
        }

        /// <summary>
        /// Repeats the EditBuilder sequence under a node from SelectProcess, then calls
        /// ShowConnection three times on the same inner child list. The calls use the first item's
        /// prefix path, then the second item's namespaceURI and prefix paths; each call writes into
        /// whatever the previous one left there.
        /// </summary>
        private void RemoveGroup(List<XmlNode> lineAvailable, XmlNameCache managerInitialized)
        {
            XmlNode xmpmm_DocumentIDXmlNode1 = SelectProcess(
                lineAvailable, "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part",
                "1", managerInitialized);

            XmlNode xmpmm_DocumentIDXmlNode2 = OrderComponent(xmpmm_DocumentIDXmlNode1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part",
                "1", managerInitialized);

            OrderComponent(xmpmm_DocumentIDXmlNode1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:conformance",
                "rdf:RDF/rdf:Description[@xmlns:xmp='http://ns.adobe.com/xap/1.0/']/xmp:CreateDate", managerInitialized);
            XmlNode dc_formatXmlNode1 = OrderComponent(xmpmm_DocumentIDXmlNode1,
                "rdf:RDF/rdf:Description[@xmlns:xmlns:pdfuaid='http://www.aiim.org/pdfua/ns/id/']/pdfuaid:part",
                "1", managerInitialized);
            XmlNode pdfuaid_partXmlNode1 = SaveAspect(xmpmm_DocumentIDXmlNode1,
                "rdf:Description[@rdf:about='']/pdfaSchema:schema", managerInitialized);
            XmlNode pdfuaid_partXmlNode2 = SaveAspect(pdfuaid_partXmlNode1,
                "rdf:Description[@rdf:about='']/pdfaSchema:schema", managerInitialized);
            ShowConnection(pdfuaid_partXmlNode2.ChildNodes,
                "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[1]/pdfaSchema:prefix",
                "Adobe PDF Schema", "rdf:RDF/rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part", "1", managerInitialized);
            ShowConnection(pdfuaid_partXmlNode2.ChildNodes,
                "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[2]/pdfaSchema:namespaceURI",
                "Adobe PDF Schema", "rdf:RDF/rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part", "1", managerInitialized);
            ShowConnection(pdfuaid_partXmlNode2.ChildNodes,
                "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[2]/pdfaSchema:prefix",
                "Adobe PDF Schema", "rdf:RDF/rdf:Description[@xmlns:pdfaid='http://www.aiim.org/pdfa/ns/id/']/pdfaid:part", "1", managerInitialized);
        }

        /// <summary>
        /// Takes a node from the list through SelectProcess, keyed on the first item's namespaceURI
        /// path and the first string argument, then writes four children under it. namespaceURI
        /// gets the second argument, prefix gets the third, namespaceURI is written again with the
        /// first argument, and the second item's prefix gets the fourth.
        /// </summary>
        private void ShowConnection(List<XmlNode> lineAvailable, string managerInitialized, string activeMessage, string lastPropStore, string childVariable, XmlNameCache messageCollection)
        {
            XmlNode dc_formatXmlNode1 = SelectProcess(lineAvailable, "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[1]/pdfaSchema:namespaceURI", managerInitialized, messageCollection);
            XmlNode dc_formatXmlNode2 = OrderComponent(dc_formatXmlNode1, "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[1]/pdfaSchema:namespaceURI", activeMessage, messageCollection);
            OrderComponent(dc_formatXmlNode1, "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[1]/pdfaSchema:prefix", lastPropStore, messageCollection);
            // Same path as two lines above, so call order decides what namespaceURI holds: if the
            // lookup finds the earlier node, the first argument replaces the second; otherwise a
            // second namespaceURI child is added.
            XmlNode dc_formatXmlNode3 = OrderComponent(dc_formatXmlNode1, "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[1]/pdfaSchema:namespaceURI", managerInitialized, messageCollection);
            OrderComponent(dc_formatXmlNode1, "rdf:RDF/rdf:Description[@xmlns:pdfaExtension='http://www.aiim.org/pdfa/ns/extension/']/pdfaExtension:schemas/rdf:Bag/rdf:li[2]/pdfaSchema:prefix", childVariable, messageCollection);
        }

        /// <summary>
        /// Always creates a new rdf:li, sets its xmlns:rdf attribute to the RDF syntax namespace,
        /// appends it to the list and returns it. Unlike SaveAspect it does no lookup, so each call
        /// adds one more item.
        /// </summary>
        private XmlNode DetachVector(List<XmlNode> lineAvailable, XmlNameCache managerInitialized)
        {
            XmlNode now1 = new XmlNode(managerInitialized.GetName("rdf:li"));
            now1.Attributes[managerInitialized.GetName("xmlns:rdf")] = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
            lineAvailable.Add(now1);
            return now1;
        }
    }
}
