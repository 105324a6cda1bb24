/*
 * Names the kinds of COS object; an unset value reads as IndirectReference, the 0 member, not as
 * Null, which is 10.
 */
namespace MivaFen.Core.Cos {

    public enum PdfCosObjectType {
        IndirectReference = 0,
        CosContainer = 1,
        Cos = 2,
        Dictionary = 3,
        Array = 4,
        Number = 5,
        String = 6,
        Name = 7,
        Bool = 8,
        Stream = 9,
        Null = 10,
    }
}
