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
    }
}
