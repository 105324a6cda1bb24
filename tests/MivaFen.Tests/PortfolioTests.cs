using System.IO;
using System.Linq;
using System.Text;
using MivaFen;
using MivaFen.Portfolios;
using Xunit;

namespace MivaFen.Tests
{
    public class PortfolioTests
    {
        static PdfPortfolioItem Item(string name, string text, PdfPortfolioFolder folder)
        {
            return new PdfPortfolioItem { FileName = name, Payload = Encoding.ASCII.GetBytes(text), Folder = folder };
        }

        [Fact]
        public void PortfolioWithFoldersAndItemsRoundTrips()
        {
            PdfPortfolio portfolio = new PdfPortfolio();
            PdfPortfolioFolder reports = new PdfPortfolioFolder("Reports");
            PdfPortfolioFolder year = new PdfPortfolioFolder("2024");
            portfolio.Folders.Add(reports);
            reports.Folders.Add(year);
            portfolio.Items.Add(Item("readme.txt", "top level", null));
            portfolio.Items.Add(Item("q1.txt", "first quarter", reports));
            portfolio.Items.Add(Item("q1.txt", "old first quarter", year));

            PdfPortfolio loaded = new PdfPortfolio(new MemoryStream(ExtractionTests.Save(portfolio)));

            Assert.Equal("Reports", Assert.Single(loaded.Folders).Name);
            Assert.Equal("2024", Assert.Single(loaded.Folders[0].Folders).Name);
            Assert.Equal(3, loaded.Items.Count);
            PdfPortfolioItem top = loaded.Items.Single(i => i.Folder == null);
            Assert.Equal("readme.txt", top.FileName);
            Assert.Equal("top level", Encoding.ASCII.GetString(top.Payload));
            Assert.Equal("first quarter", Encoding.ASCII.GetString(loaded.Items.Single(i => i.Folder?.Name == "Reports").Payload));
            PdfPortfolioItem old = loaded.Items.Single(i => i.Folder?.Name == "2024");
            Assert.Equal("q1.txt", old.FileName);
            Assert.Equal("old first quarter", Encoding.ASCII.GetString(old.Payload));
        }

        [Fact]
        public void FolderAddedBackAfterClearIsTheOnlyFolder()
        {
            PdfPortfolio portfolio = new PdfPortfolio();
            PdfPortfolioFolder reports = new PdfPortfolioFolder("Reports");
            portfolio.Folders.Add(reports);
            portfolio.Folders.Add(new PdfPortfolioFolder("Drafts"));
            portfolio.Folders.Clear();
            portfolio.Folders.Add(reports);

            PdfPortfolio loaded = new PdfPortfolio(new MemoryStream(ExtractionTests.Save(portfolio)));

            Assert.Equal("Reports", Assert.Single(loaded.Folders).Name);
        }

        [Fact]
        public void FileAttachmentsRoundTrip()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.FileAttachments.Add(new PdfDocumentFileAttachment(Encoding.ASCII.GetBytes("a,b\n1,2\n")) { FileName = "data.csv", Description = "numbers", MimeType = "text/csv" });
            doc.FileAttachments.Add(new PdfDocumentFileAttachment(new byte[] { 0, 1, 2, 255 }) { FileName = "blob.bin" });

            PdfFixedDocument loaded = ExtractionTests.Reload(doc);

            Assert.Equal(2, loaded.FileAttachments.Count);
            PdfDocumentFileAttachment csv = loaded.FileAttachments["data.csv"];
            Assert.Equal("a,b\n1,2\n", Encoding.ASCII.GetString(csv.Payload));
            Assert.Equal("numbers", csv.Description);
            Assert.Equal("text/csv", csv.MimeType);
            Assert.Equal(new byte[] { 0, 1, 2, 255 }, loaded.FileAttachments["blob.bin"].Payload);
        }

        [Fact]
        public void LoadedItemsKeepTheirStoredDates()
        {
            PdfPortfolio portfolio = new PdfPortfolio();
            PdfPortfolioItem item = Item("old.txt", "old", null);
            item.CreationDate = new System.DateTime(2020, 1, 2, 12, 0, 0);
            item.ModifyDate = new System.DateTime(2021, 3, 4, 12, 0, 0);
            portfolio.Items.Add(item);

            PdfPortfolioItem loaded = Assert.Single(new PdfPortfolio(new MemoryStream(ExtractionTests.Save(portfolio))).Items);
            Assert.Equal(new System.DateTime(2020, 1, 2), loaded.CreationDate.Date);
            Assert.Equal(new System.DateTime(2021, 3, 4), loaded.ModifyDate.Date);
        }

        [Fact]
        public void FileAttachmentDatesSurviveLoading()
        {
            PdfFixedDocument doc = new PdfFixedDocument();
            doc.Pages.Add();
            doc.FileAttachments.Add(new PdfDocumentFileAttachment(new byte[] { 1 }) { FileName = "old.bin", CreationDate = new System.DateTime(2001, 2, 3, 4, 5, 6), ModifyDate = new System.DateTime(2002, 3, 4, 5, 6, 7) });

            PdfDocumentFileAttachment loaded = ExtractionTests.Reload(ExtractionTests.Reload(doc)).FileAttachments["old.bin"];
            Assert.Equal(new System.DateTime(2001, 2, 3, 4, 5, 6), loaded.CreationDate);
            Assert.Equal(new System.DateTime(2002, 3, 4, 5, 6, 7), loaded.ModifyDate);
        }
    }
}
