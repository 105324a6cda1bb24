/*
 * Explicit values 0 to 7, with TextBox at 0 and Unknown last at 7.
 */
namespace MivaFen.Forms
{
public enum PdfFieldType
{
TextBox = 0,
PushButton = 1,
CheckBox = 2,
RadioButton = 3,
ComboBox = 4,
ListBox = 5,
Signature = 6,
Unknown = 7,
}
}
