/*
 * Kinds of portfolio attribute: -2 and -1 mark no type or an unknown type, and 0 onward are real
 * kinds.
 */
using System;

namespace MivaFen.Portfolios
{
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
    Size = 7
  }
}
