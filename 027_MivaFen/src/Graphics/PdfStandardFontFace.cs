/*
 * Members 0 to 13 are implicit; the member set to 100 restarts numbering, so the later members
 * continue 101, 102 and on to 131.
 */
namespace MivaFen.Graphics
{
public enum PdfStandardFontFace
{
Helvetica,
HelveticaBold,
HelveticaItalic,
HelveticaBoldItalic,
TimesRoman,
TimesRomanBold,
TimesRomanItalic,
TimesRomanBoldItalic,
Courier,
CourierBold,
CourierItalic,
CourierBoldItalic,
Symbol,
ZapfDingbats,
/// <summary>
/// Each family from here takes four values in a row, plain, bold, italic and bold italic; for
/// example, the second family starts at 104.
/// </summary>
HeiseiKakuGothicW5 = 100,
HeiseiKakuGothicW5Bold,
HeiseiKakuGothicW5Italic,
HeiseiKakuGothicW5BoldItalic,
HeiseiMinchoW3,
HeiseiMinchoW3Bold,
HeiseiMinchoW3Italic,
HeiseiMinchoW3BoldItalic,
KozMinProVIRegular,
KozMinProVIRegularBold,
KozMinProVIRegularItalic,
KozMinProVIRegularBoldItalic,
HanyangSystemsGothicMedium,
HanyangSystemsGothicMediumBold,
HanyangSystemsGothicMediumItalic,
HanyangSystemsGothicMediumBoldItalic,
HanyangSystemsShinMyeongJoMedium,
HanyangSystemsShinMyeongJoMediumBold,
HanyangSystemsShinMyeongJoMediumItalic,
HanyangSystemsShinMyeongJoMediumBoldItalic,
MonotypeHeiMedium,
MonotypeHeiMediumBold,
MonotypeHeiMediumItalic,
MonotypeHeiMediumBoldItalic,
MonotypeSungLight,
MonotypeSungLightBold,
MonotypeSungLightItalic,
MonotypeSungLightBoldItalic,
SinoTypeSongLight,
SinoTypeSongLightBold,
SinoTypeSongLightItalic,
SinoTypeSongLightBoldItalic,
}
}
