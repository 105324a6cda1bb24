#if PDF_DESIGN || PORTABLE

namespace MivaFen.NetCore
{
  internal enum PdfTokenType
  {
    Integer = 0,
    Real = 1,
    Reference = 2,
    True = 3,
    False = 4,
    Trailer = 5,
    Obj = 6,
    EndObj = 7,
    Null = 8,
    Stream = 9,
    EndStream = 10,
    StartXRef = 11,
    XRef = 12,
    Keyword = 13,
    EndOfStream = 14,
    Invalid = 15,
    DictionaryStart = 16,
    DictionaryEnd = 17,
    ArrayStart = 18,
    ArrayEnd = 19,
    ProcedureStart = 20,
    ProcedureEnd = 21,
    Name = 22,
    String = 23
  }
}
#endif
