/*
 * Sets the type of a portfolio attribute and the portfolio view. NoType and Unknown are negative,
 * so an unset attribute type reads as String and an unset view as Details.
 */
namespace MivaFen.Portfolios {
    public enum PdfPortfolioAttributeDefinitionType
    {
        NoType = -2,
        Unknown = -1,
        String = 0,
        Date = 1,
        Number = 2,
        FileName = 3,
        Description = 4,
        ModDate = 5,
        CreationDate = 6,
        Size = 7,
    }
    public enum PdfPortfolioDisplayMode
    {
        Details = 0,
        Tile = 1,
        Hidden = 2,
    }
}
