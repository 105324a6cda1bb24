using System;
using System.IO;
using System.Linq;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;
using Xunit;

namespace MivaFen.Tests
{
    public class AnnotationsTests
    {
        static PdfPoint[] Triangle => new[] { new PdfPoint(300, 300), new PdfPoint(400, 300), new PdfPoint(350, 380) };

        // Geometry is given after an annotation is on its page (the library converts it to page space).
        static T Add<T>(PdfPage page, T annotation, Action<T> set) where T : PdfAnnotation
        {
            page.Annotations.Add(annotation);
            set(annotation);
            annotation.Contents = "note " + (page.Annotations.Count - 1);
            return annotation;
        }

        // One annotation of every kind the library offers, each with a distinct comment.
        static void AddAllKinds(PdfPage page)
        {
            PdfTextAnnotation text = Add(page, new PdfTextAnnotation(), a => a.Location = new PdfPoint(20, 20));
            Add(page, new PdfLinkAnnotation(), a => a.VisualRectangle = new PdfVisualRectangle(20, 60, 100, 20));
            Add(page, new PdfLineAnnotation(), a => { a.StartPoint = new PdfPoint(20, 100); a.EndPoint = new PdfPoint(200, 120); a.EndLineSymbol = PdfLineEndSymbol.ClosedArrow; });
            Add(page, new PdfSquareAnnotation(), a => a.VisualRectangle = new PdfVisualRectangle(20, 140, 80, 40));
            Add(page, new PdfCircleAnnotation(), a => a.VisualRectangle = new PdfVisualRectangle(120, 140, 80, 40));
            Add(page, new PdfPolygonAnnotation(), a => a.Points = Triangle);
            Add(page, new PdfPolylineAnnotation(), a => a.Points = Triangle);
            Add(page, new PdfCloudSquareAnnotation(), a => { a.Intensity = 1; a.VisualRectangle = new PdfVisualRectangle(220, 140, 80, 40); });
            Add(page, new PdfCloudPolygonAnnotation(), a => a.Points = new[] { new PdfPoint(420, 300), new PdfPoint(520, 300), new PdfPoint(470, 380) });
            Add(page, new PdfInkAnnotation(), a => a.Points = new[] { Triangle });
            Add(page, new PdfTextMarkupAnnotation(), a => { a.TextMarkupType = PdfTextMarkupAnnotationType.Underline; a.VisualRectangle = new PdfVisualRectangle(20, 200, 100, 12); });
            Add(page, new PdfRubberStampAnnotation(), a => { a.StampName = "Approved"; a.VisualRectangle = new PdfVisualRectangle(20, 220, 120, 40); });
            Add(page, new PdfFreeTextAnnotation(), a => a.VisualRectangle = new PdfVisualRectangle(20, 280, 200, 30));
            Add(page, new PdfPopupAnnotation(), a => { a.Parent = text; a.VisualRectangle = new PdfVisualRectangle(300, 20, 150, 80); });
            Add(page, new PdfRedactionAnnotation(), a => a.VisualRectangle = new PdfVisualRectangle(20, 320, 100, 20));
            Add(page, new PdfFileAttachmentAnnotation(), a => { a.Payload = new byte[] { 1, 2, 3 }; a.FileName = "data.bin"; a.Location = new PdfPoint(20, 360); });
            Add(page, new PdfSoundAnnotation(), a => { a.SoundPayload = new byte[800]; a.SamplingRate = 8000; a.VisualRectangle = new PdfVisualRectangle(60, 360, 20, 20); });
            Add(page, new PdfScreenAnnotation(), a => { a.MoviePayload = new byte[] { 0, 0, 0, 24 }; a.MimeType = "video/mp4"; a.MovieFile = "clip.mp4"; a.VisualRectangle = new PdfVisualRectangle(20, 400, 160, 90); });
            Add(page, new PdfRichMediaAnnotation(), a => { a.FlashPayload = new byte[] { 0x46, 0x57, 0x53 }; a.FlashFile = "movie.swf"; a.VisualRectangle = new PdfVisualRectangle(200, 400, 160, 90); });
            Add(page, new Pdf3DAnnotation(), a => { a.Stream = new Pdf3DStream { Format = Pdf3DStreamFormat.U3D, Content = new byte[] { 0x55, 0x33, 0x44, 0 } }; a.VisualRectangle = new PdfVisualRectangle(20, 500, 160, 90); });
        }

        static PdfFixedDocument SaveAndLoad(PdfFixedDocument doc)
        {
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            return new PdfFixedDocument(new MemoryStream(ms.ToArray()));
        }

        [Fact]
        public void EveryKindSurvivesSaveAndLoad()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            AddAllKinds(page);
            PdfAnnotation[] created = page.Annotations.ToArray();

            PdfAnnotationCollection loaded = SaveAndLoad(doc).Pages[0].Annotations;
            Assert.Equal(created.Select(a => a.GetType()), loaded.Select(a => a.GetType()));
            Assert.Equal(created.Select(a => a.Contents), loaded.Select(a => a.Contents));

            Assert.Equal(PdfTextMarkupAnnotationType.Underline, ((PdfTextMarkupAnnotation)loaded[10]).TextMarkupType);
            Assert.Equal(3, ((PdfPolygonAnnotation)loaded[5]).Points.Length);
            Assert.Equal(1, ((PdfCloudSquareAnnotation)loaded[7]).Intensity);
            Assert.Same(loaded[0], ((PdfPopupAnnotation)loaded[13]).Parent);
            PdfFileAttachmentAnnotation attachment = (PdfFileAttachmentAnnotation)loaded[15];
            Assert.Equal(new byte[] { 1, 2, 3 }, attachment.Payload);
            Assert.Equal("data.bin", attachment.FileName);
            Assert.Equal(new byte[] { 0x55, 0x33, 0x44, 0 }, ((Pdf3DAnnotation)loaded[19]).Stream.Content);
        }

        [Fact]
        public void RichMediaRemoveAfterInsertAtFrontKeepsTheOtherEntry()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfRichMediaAnnotation media = Add(doc.Pages.Add(), new PdfRichMediaAnnotation(), a => a.VisualRectangle = new PdfVisualRectangle(200, 400, 160, 90));
            PdfRichMediaConfiguration flash = new PdfRichMediaConfiguration { MediaType = PdfRichMediaType.Flash };
            media.RichMediaContent.Configurations.Add(flash);
            media.RichMediaContent.Configurations.Insert(0, new PdfRichMediaConfiguration { MediaType = PdfRichMediaType.Video });
            media.RichMediaContent.Configurations.RemoveAt(0);
            flash.Instances.Add(new PdfRichMediaInstance { MediaType = PdfRichMediaType.Flash });
            flash.Instances.Insert(0, new PdfRichMediaInstance { MediaType = PdfRichMediaType.Video });
            flash.Instances.RemoveAt(0);

            PdfRichMediaConfiguration loaded = Assert.Single(((PdfRichMediaAnnotation)SaveAndLoad(doc).Pages[0].Annotations[0]).RichMediaContent.Configurations);
            Assert.Equal(PdfRichMediaType.Flash, loaded.MediaType);
            Assert.Equal(PdfRichMediaType.Flash, Assert.Single(loaded.Instances).MediaType);
        }

        [Fact]
        public void RichMediaPayloadSetTwiceKeepsOneConfigurationAndInstance()
        {
            PdfRichMediaAnnotation media = new PdfRichMediaAnnotation();
            media.FlashPayload = new byte[] { 1 };
            media.FlashPayload = new byte[] { 2 };

            Assert.Single(Assert.Single(media.RichMediaContent.Configurations).Instances);
        }

        [Fact]
        public void RichMediaPayloadIsNullWhenTheAssetHasNoFileStream()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            Add(doc.Pages.Add(), new PdfRichMediaAnnotation(), a => { a.FlashPayload = new byte[] { 1 }; a.FlashFile = "movie.swf"; });
            PdfFixedDocument loaded = SaveAndLoad(doc);
            var annotation = (MivaFen.Core.Cos.PdfCosDictionary)((MivaFen.Core.Cos.PdfCosArray)loaded.Pages[0].CosDictionary["/Annots"])[0];
            var assets = (MivaFen.Core.Cos.PdfCosArray)((MivaFen.Core.Cos.PdfCosDictionary)((MivaFen.Core.Cos.PdfCosDictionary)annotation["/RichMediaContent"])["/Assets"])["/Names"];
            ((MivaFen.Core.Cos.PdfCosDictionary)((MivaFen.Core.Cos.PdfCosDictionary)assets[1])["/EF"])["/F"] = null;

            Assert.Null(((PdfRichMediaAnnotation)SaveAndLoad(loaded).Pages[0].Annotations[0]).FlashPayload);
        }

        [Fact]
        public void ThreeDViewsNodesAndCrossSectionsSurviveSaveAndLoad()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            Pdf3DView view = new Pdf3DView { ExternalName = "Front" };
            view.Nodes.Add(new Pdf3DNode { Name = "Wheel" });
            view.CrossSections.Add(new Pdf3DCrossSection());
            Pdf3DStream stream = new Pdf3DStream { Format = Pdf3DStreamFormat.U3D, Content = new byte[] { 0x55, 0x33, 0x44, 0 } };
            stream.Views.Add(view);
            Add(page, new Pdf3DAnnotation(), a => { a.Stream = stream; a.VisualRectangle = new PdfVisualRectangle(20, 500, 160, 90); });

            Pdf3DView loaded = Assert.Single(((Pdf3DAnnotation)SaveAndLoad(doc).Pages[0].Annotations[0]).Stream.Views);
            Assert.Equal("Front", loaded.ExternalName);
            Assert.Equal("Wheel", Assert.Single(loaded.Nodes).Name);
            Assert.Single(loaded.CrossSections);
        }

        [Fact]
        public void NewThreeDProjectionSavesItsSubtypeAsAName()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            Pdf3DStream stream = new Pdf3DStream { Format = Pdf3DStreamFormat.U3D, Content = new byte[] { 0x55, 0x33, 0x44, 0 } };
            stream.Views.Add(new Pdf3DView { ExternalName = "Front", Projection = new Pdf3DProjection() });
            Add(doc.Pages.Add(), new Pdf3DAnnotation(), a => { a.Stream = stream; a.VisualRectangle = new PdfVisualRectangle(20, 500, 160, 90); });

            var annotation = (MivaFen.Core.Cos.PdfCosDictionary)((MivaFen.Core.Cos.PdfCosArray)SaveAndLoad(doc).Pages[0].CosDictionary["/Annots"])[0];
            var view = (MivaFen.Core.Cos.PdfCosDictionary)((MivaFen.Core.Cos.PdfCosArray)((MivaFen.Core.Cos.PdfCosDictionary)annotation["/3DD"])["/VA"])[0];
            var subtype = Assert.IsType<MivaFen.Core.Cos.PdfCosName>(((MivaFen.Core.Cos.PdfCosDictionary)view["/P"])["/Subtype"], false);
            Assert.Equal("/P", subtype.Value);
        }

        [Fact]
        public void ThreeDCrossSectionOrientationAcceptsIntegerAngles()
        {
            Pdf3DCrossSection section = new Pdf3DCrossSection { Orientation = new object[] { 0, 90, null } };

            Assert.Equal(new object[] { 0d, 90d, null }, section.Orientation);
        }

        [Fact]
        public void LoadedInkWithOddPathAndFreeTextWithLineBrokenAppearanceStringOpen()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            Add(page, new PdfInkAnnotation(), a => a.Points = new[] { Triangle });
            Add(page, new PdfFreeTextAnnotation(), a => a.VisualRectangle = new PdfVisualRectangle(20, 280, 200, 30));
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            // Same-length edits keep the cross-reference offsets: the ink path loses its last
            // number, and the DA string breaks its line after the font operator.
            string text = System.Text.Encoding.Latin1.GetString(ms.ToArray());
            text = text.Replace("350  412  ]", "350       ]").Replace("12 Tf ", "12 Tf\n");
            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(System.Text.Encoding.Latin1.GetBytes(text)));

            PdfInkAnnotation ink = (PdfInkAnnotation)loaded.Pages[0].Annotations[0];
            ink.CreateAppearance(true);
            Assert.Equal(2, ink.Points[0].Length);
            Assert.Equal(12, ((PdfFreeTextAnnotation)loaded.Pages[0].Annotations[1]).Font.Size);
        }

        [Fact]
        public void AnnotationFlattensOnPageWithSingleContentStream()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            PdfPage page = doc.Pages.Add();
            Add(page, new PdfSquareAnnotation(), a => a.VisualRectangle = new PdfVisualRectangle(20, 140, 80, 40));
            MivaFen.Core.Cos.PdfCosArray contents = (MivaFen.Core.Cos.PdfCosArray)page.CosDictionary["/Contents"];
            page.CosDictionary["/Contents"] = contents[contents.Length - 1];
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);

            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(ms.ToArray()), new PdfDocumentFeatures { EnablePageAnnotations = true });
            loaded.Pages[0].Annotations[0].Flatten();

            Assert.Empty(loaded.Pages[0].Annotations);
            // The page body stays first, the annotation's drawing follows it.
            Assert.Equal(2, ((MivaFen.Core.Cos.PdfCosArray)loaded.Pages[0].CosDictionary["/Contents"]).Length);
        }

        [Fact]
        public void LoadedPolylineWithOddVertexCountRebuildsItsAppearance()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            Add(doc.Pages.Add(), new PdfPolylineAnnotation(), a => a.Points = Triangle);
            MemoryStream ms = new MemoryStream();
            doc.Save(ms);
            // Same-length edit keeps the cross-reference offsets: the vertices lose their last number.
            string text = System.Text.Encoding.Latin1.GetString(ms.ToArray());
            Assert.Contains("350  412  ]", text);
            text = text.Replace("350  412  ]", "350       ]");
            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(System.Text.Encoding.Latin1.GetBytes(text)));

            PdfPolylineAnnotation polyline = (PdfPolylineAnnotation)loaded.Pages[0].Annotations[0];
            polyline.CreateAppearance(true);
            Assert.Equal(2, polyline.Points.Length);
        }
    }
}
