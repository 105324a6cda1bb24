/*
 * Table scopes Row at 0, Column at 1 and Both at 2.
 */
namespace MivaFen.LogicalStructure
{
public enum PdfStandardTableScope
{
Row,
Column,
Both,
}
}
