/*
 * NotSet is 0 and the default; the roles Radiobutton through Listbox are 1 to 5.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardPrintFieldRole
{
NotSet,
Radiobutton,
Checkbox,
Pushbutton,
Textbox,
Listbox,
}
}
