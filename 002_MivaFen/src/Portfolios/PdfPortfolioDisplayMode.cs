/*
 * Portfolio view modes; Details is 0 and so is the default value.
 */
namespace MivaFen.Portfolios
{
  public enum PdfPortfolioDisplayMode
  {
    Details = 0,
    Tile = 1,
    Hidden = 2
  }
}
