/*
 * ExplicitDeactivation is 0 and the default, then PageClose and PageInvisible.
 */
namespace MivaFen.Annotations
{
public enum PdfRichMediaDeactivationCondition
{
ExplicitDeactivation,
PageClose,
PageInvisible,
}
}
