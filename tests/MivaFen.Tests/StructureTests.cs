using System.IO;
using System.Linq;
using MivaFen.Actions;
using MivaFen.Content;
using MivaFen.Destinations;
using MivaFen.Graphics;
using MivaFen.Graphics.OptionalContent;
using MivaFen.LogicalStructure;
using Xunit;

namespace MivaFen.Tests
{
    public class StructureTests
    {
        // The document saved and loaded again.
        internal static PdfFixedDocument Reload(PdfFixedDocument doc)
        {
            var ms = new MemoryStream();
            doc.Save(ms);
            ms.Position = 0;
            return new PdfFixedDocument(ms);
        }

        [Fact]
        public void StructureLayersNavigationAndMetadataRoundTrip()
        {
            var doc = new PdfFixedDocument();
            var first = doc.Pages.Add();
            var second = doc.Pages.Add();
            var font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 12);

            doc.StructureTree = new PdfStructureTree();
            var root = new PdfStructureElement(PdfStandardStructureTypes.Document);
            doc.StructureTree.StructureElements = root;
            var paragraph = new PdfStructureElement(PdfStandardStructureTypes.Paragraph) { ActualText = "tagged text" };
            root.AppendChild(paragraph);
            first.Graphics.BeginStructureElement(paragraph);
            first.Graphics.DrawString("tagged text", font, new PdfBrush(), 50, 50);
            first.Graphics.EndStructureElement();

            doc.OptionalContentProperties = new PdfOptionalContentProperties();
            var layer = new PdfOptionalContentGroup { Name = "Notes", DefaultState = PdfOptionalContentGroupDefaultState.Off };
            first.Graphics.BeginOptionalContentGroup(layer);
            first.Graphics.DrawString("layer text", font, new PdfBrush(), 50, 80);
            first.Graphics.EndOptionalContentGroup();

            var chapter = new PdfOutlineItem { Title = "Chapter", Destination = new PdfPageDirectDestination { Page = second, Top = 100 } };
            chapter.Items.Add(new PdfOutlineItem { Title = "Web", Action = new PdfUriAction("https://example.invalid/") });
            var toggle = new PdfSetOptionalContentGroupStateAction();
            toggle.AddState("Toggle");
            toggle.AddOptionalContentGroup(layer);
            chapter.Items.Add(new PdfOutlineItem { Title = "Notes on/off", Action = toggle });
            doc.Outline.Add(chapter);
            doc.PageLabelingRanges.Add(new PdfPageLabelingRange { DocumentPageNumber = 1, LabelPageNumber = 3, Prefix = "A-", PageLabelNumberStyle = PdfPageLabelNumberStyle.LowercaseRoman });
            doc.ViewerPreferences = new PdfViewerPreferences { HideToolbar = true, DisplayDocumentTitle = true, NumberOfCopies = 2 };
            doc.DocumentInformation = new PdfDocumentInformation { Title = "Round trip", Author = "Tester", Keywords = "k1, k2" };
            doc.XmpMetadata = new PdfXmpMetadata();

            var loaded = Reload(doc);

            var loadedRoot = Assert.IsType<PdfStructureElement>(loaded.StructureTree.StructureElements);
            Assert.Equal(PdfStandardStructureTypes.Document, loadedRoot.Type);
            // One kid is written as the element itself, not an array.
            var loadedParagraph = Assert.IsType<PdfStructureElement>(loadedRoot.Children);
            Assert.Equal(PdfStandardStructureTypes.Paragraph, loadedParagraph.Type);
            Assert.Equal("tagged text", loadedParagraph.ActualText);
            Assert.Same(loaded.Pages[0], loadedParagraph.Page);

            var loadedLayer = Assert.Single(loaded.Pages[0].OptionalContentGroups);
            Assert.Equal("Notes", loadedLayer.Name);
            Assert.Equal(PdfOptionalContentGroupDefaultState.Off, loadedLayer.DefaultState);

            var loadedChapter = Assert.Single(loaded.Outline);
            Assert.Equal("Chapter", loadedChapter.Title);
            var destination = Assert.IsType<PdfPageDirectDestination>(loadedChapter.Destination);
            Assert.Same(loaded.Pages[1], destination.Page);
            Assert.Equal(100, destination.Top);
            Assert.Equal("https://example.invalid/", Assert.IsType<PdfUriAction>(loadedChapter.Items[0].Action).URI);
            var state = (Core.Cos.PdfCosArray)Assert.IsType<PdfSetOptionalContentGroupStateAction>(loadedChapter.Items[1].Action).CosAction[Core.PdfNames.State];
            Assert.Equal("/Toggle Notes", state[0] + " " + ((Core.Cos.PdfCosDictionary)state[1])[Core.PdfNames.Name]);

            var labels = Assert.Single(loaded.PageLabelingRanges);
            Assert.Equal((1, 3, "A-", PdfPageLabelNumberStyle.LowercaseRoman), (labels.DocumentPageNumber, labels.LabelPageNumber, labels.Prefix, labels.PageLabelNumberStyle));

            Assert.True(loaded.ViewerPreferences.HideToolbar);
            Assert.True(loaded.ViewerPreferences.DisplayDocumentTitle);
            Assert.False(loaded.ViewerPreferences.HideMenubar);
            Assert.Equal(2, loaded.ViewerPreferences.NumberOfCopies);

            Assert.Equal(("Round trip", "Tester", "k1, k2"), (loaded.DocumentInformation.Title, loaded.DocumentInformation.Author, loaded.DocumentInformation.Keywords));
            Assert.Contains("Round trip", loaded.XmpMetadata.Metadata);
            Assert.Contains("Tester", loaded.XmpMetadata.Metadata);
        }

        [Fact]
        public void LayerNeedsADocumentAndRemovedPageLabelsStayRemoved()
        {
            // A page outside a document has no optional content properties to register the layer in.
            Assert.Throws<System.InvalidOperationException>(() => new PdfPage().Graphics.BeginOptionalContentGroup(new PdfOptionalContentGroup { Name = "L" }));
            // Page labels taken away from a loaded document are gone from the saved file.
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.PageLabelingRanges.Add(new PdfPageLabelingRange { DocumentPageNumber = 1, LabelPageNumber = 1, PageLabelNumberStyle = PdfPageLabelNumberStyle.Arabic });
            var loaded = Reload(doc);
            Assert.Single(loaded.PageLabelingRanges);
            loaded.PageLabelingRanges.Clear();
            Assert.Empty(Reload(loaded).PageLabelingRanges);
        }

        [Fact]
        public void LabelledLayerGroupsKeepTheirPlaceInTheLayerTree()
        {
            var doc = new PdfFixedDocument();
            var page = doc.Pages.Add();
            doc.OptionalContentProperties = new PdfOptionalContentProperties();
            var groups = new[] { "A", "B", "C" }.Select(name => new PdfOptionalContentGroup { Name = name }).ToArray();
            foreach (var group in groups)
            {
                page.Graphics.BeginOptionalContentGroup(group);
                page.Graphics.EndOptionalContentGroup();
            }
            // A with the child group Inner [B], then the top-level group Outer [C].
            var a = new PdfOptionalContentDisplayTreeNode(groups[0]);
            var inner = new PdfOptionalContentDisplayTreeNode("Inner");
            inner.Nodes.Add(new PdfOptionalContentDisplayTreeNode(groups[1]));
            a.Nodes.Add(inner);
            var outer = new PdfOptionalContentDisplayTreeNode("Outer");
            outer.Nodes.Add(new PdfOptionalContentDisplayTreeNode(groups[2]));
            doc.OptionalContentProperties.DisplayTree.Nodes.Add(a);
            doc.OptionalContentProperties.DisplayTree.Nodes.Add(outer);

            // Loaded, and appended to a document that has layers of its own.
            var merged = new PdfFixedDocument { OptionalContentProperties = new PdfOptionalContentProperties() };
            var saved = new MemoryStream();
            doc.Save(saved);
            merged.AppendFile(new MemoryStream(saved.ToArray()));
            foreach (var nodes in new[] { Reload(doc).OptionalContentProperties.DisplayTree.Nodes, merged.OptionalContentProperties.DisplayTree.Nodes })
            {
                Assert.Equal(new[] { "A", "Outer" }, nodes.Select(n => n.Group != null ? n.Group.Name : n.Label));
                Assert.Equal("Inner", Assert.Single(nodes[0].Nodes).Label);
                Assert.Equal("B", Assert.Single(nodes[0].Nodes[0].Nodes).Group.Name);
                Assert.Equal("C", Assert.Single(nodes[1].Nodes).Group.Name);
            }
        }

        // A label whose first entry after it is a nested array keeps the entries that follow it.
        [Fact]
        public void GroupsAfterALabelsNestedArrayStayUnderTheLabel()
        {
            var doc = DocumentTests.FromObjects(
                "<< /Type /Catalog /Pages 2 0 R /OCProperties << /OCGs [4 0 R 5 0 R] /D << /Order [ [ (A) [4 0 R] 5 0 R ] ] >> >> >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 200] >>",
                "<< /Type /OCG /Name (G1) >>",
                "<< /Type /OCG /Name (G2) >>");

            var label = Assert.Single(doc.OptionalContentProperties.DisplayTree.Nodes);
            Assert.Equal(new[] { "G1", "G2" }, label.Nodes.Select(n => n.Group.Name));
        }

        [Fact]
        public void DocumentDatesAreGregorianUnderAThaiCulture()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
            try
            {
                var created = new System.DateTime(2026, 1, 2, 3, 4, 5);
                var doc = new PdfFixedDocument();
                doc.Pages.Add();
                doc.DocumentInformation = new PdfDocumentInformation { CreationDate = created };
                var saved = new MemoryStream();
                doc.Save(saved);
                // The Thai calendar counts this year as 2569; a PDF date is always Gregorian.
                Assert.Contains("D:20260102030405", System.Text.Encoding.Latin1.GetString(saved.ToArray()));
                saved.Position = 0;
                Assert.Equal(created, new PdfFixedDocument(saved).DocumentInformation.CreationDate);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ActionScriptsAndFieldListsReachTheSavedFile()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            var script = new PdfJavaScriptAction { Script = "app.alert('a script long enough to be compressed');" };
            script.Script = "app.beep();";
            var submit = new PdfSubmitFormAction { Url = "https://example.invalid/submit" };
            submit.Fields = new System.Collections.Generic.List<string> { "name", "total" };
            doc.Outline.Add(new PdfOutlineItem { Title = "Beep", Action = script });
            doc.Outline.Add(new PdfOutlineItem { Title = "Send", Action = submit });

            var loaded = Reload(doc);

            Assert.Equal("app.beep();", Assert.IsType<PdfJavaScriptAction>(loaded.Outline[0].Action).Script);
            Assert.Equal(new[] { "name", "total" }, Assert.IsType<PdfSubmitFormAction>(loaded.Outline[1].Action).Fields);
        }

        [Fact]
        public void LoadedTreeWithAStrayKidAndNoParentTreeTakesAFigure()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.StructureTree = new PdfStructureTree();
            var root = new PdfStructureElement(PdfStandardStructureTypes.Document);
            doc.StructureTree.StructureElements = root;
            root.AppendChild(new PdfStructureElement(PdfStandardStructureTypes.Paragraph));
            root.AppendChild(new PdfStructureElement(PdfStandardStructureTypes.Paragraph));
            var loaded = Reload(doc);
            // A file whose tree has no parent tree and a null among the root's kids.
            var treeRoot = (Core.Cos.PdfCosDictionary)loaded.CosDictionary[Core.PdfNames.StructTreeRoot];
            treeRoot[Core.PdfNames.ParentTree] = null;
            ((Core.Cos.PdfCosArray)((Core.Cos.PdfCosDictionary)treeRoot[Core.PdfNames.K])[Core.PdfNames.K]).Insert(0, new Core.Cos.PdfCosNull());

            var loadedRoot = (PdfStructureElement)loaded.StructureTree.StructureElements;
            var figure = new PdfStructureElement(PdfStandardStructureTypes.Figure);
            loadedRoot.AppendChild(figure);
            var image = new PdfPngImage(new MemoryStream(TestFiles.Png(2, 2, 255, 0, 0)));
            loaded.Pages[0].Graphics.DrawImage(image, 10, 10, 20, 20);
            loaded.StructureTree.MapObjectReference(image, figure);

            var kids = (PdfStructureElementContentCollection)((PdfStructureElement)Reload(loaded).StructureTree.StructureElements).Children;
            Assert.Equal(new[] { PdfStandardStructureTypes.Paragraph, PdfStandardStructureTypes.Paragraph, PdfStandardStructureTypes.Figure },
                kids.Select(k => ((PdfStructureElement)k).Type).ToArray());
        }

        [Fact]
        public void ElementAddedToALoadedRootCollectionKeepsItsParent()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.StructureTree = new PdfStructureTree();
            doc.StructureTree.StructureElements = new PdfStructureElementCollection { new PdfStructureElement(PdfStandardStructureTypes.Paragraph) };
            var loaded = Reload(doc);
            ((PdfStructureElementCollection)loaded.StructureTree.StructureElements).Add(new PdfStructureElement(PdfStandardStructureTypes.Figure));

            var reloaded = Reload(loaded);
            var added = ((PdfStructureElementCollection)reloaded.StructureTree.StructureElements)[1];
            Assert.Same(reloaded.CosDictionary[Core.PdfNames.StructTreeRoot], added.CosDictionary[Core.PdfNames.P]);
        }

        [Fact]
        public void LoadedKidListedTwiceIsOneElement()
        {
            var doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.StructureTree = new PdfStructureTree();
            var root = new PdfStructureElement(PdfStandardStructureTypes.Document);
            doc.StructureTree.StructureElements = root;
            var paragraph = new PdfStructureElement(PdfStandardStructureTypes.Paragraph);
            root.AppendChild(paragraph);
            root.AppendChild(paragraph);

            var kids = (PdfStructureElementContentCollection)((PdfStructureElement)Reload(doc).StructureTree.StructureElements).Children;
            Assert.Equal(2, kids.Count);
            Assert.Same(kids[0], kids[1]);
        }

        [Fact]
        public void RoleMapReadsTypeGivenWithSlash()
        {
            var roleMap = new PdfRoleMap();
            roleMap["/Chapter"] = PdfStandardStructureTypes.Section;
            Assert.Equal(PdfStandardStructureTypes.Section, roleMap["/Chapter"]);
            Assert.Equal(PdfStandardStructureTypes.Section, roleMap["Chapter"]);
        }

        [Fact]
        public void FormSharingItsPageResourcesSavesWithTheTree()
        {
            var doc = new PdfFixedDocument();
            var page = doc.Pages.Add();
            doc.StructureTree = new PdfStructureTree();
            var root = new PdfStructureElement(PdfStandardStructureTypes.Document);
            doc.StructureTree.StructureElements = root;
            var paragraph = new PdfStructureElement(PdfStandardStructureTypes.Paragraph);
            root.AppendChild(paragraph);
            page.Graphics.BeginStructureElement(paragraph);
            page.Graphics.DrawString("tagged text", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(), 50, 50);
            page.Graphics.EndStructureElement();
            var loaded = Reload(doc);
            // A form XObject whose Resources is the page's own resource dictionary, as many files share it.
            var resources = (Core.Cos.PdfCosDictionary)loaded.Pages[0].CosDictionary[Core.PdfNames.Resources];
            var form = new Core.Cos.PdfCosStream { InternalStream = new Core.PdfBlockStream(new MemoryStream(System.Text.Encoding.ASCII.GetBytes("0 0 m 10 10 l S\n"))) };
            form[Core.PdfNames.Subtype] = Core.PdfNames.Form;
            form[Core.PdfNames.BBox] = new Core.Cos.PdfCosArray(new double[] { 0, 0, 10, 10 });
            form[Core.PdfNames.Resources] = resources;
            resources[Core.PdfNames.XObject] = new Core.Cos.PdfCosDictionary { ["/Fm1"] = form };
            Assert.NotNull(loaded.StructureTree);

            var saved = (PdfStructureElement)Reload(loaded).StructureTree.StructureElements;
            Assert.Equal(PdfStandardStructureTypes.Paragraph, ((PdfStructureElement)saved.Children).Type);
        }
    }
}
