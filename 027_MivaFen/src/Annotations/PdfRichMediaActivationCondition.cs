/*
 * ExplicitActivation is 0 and so the default; PageOpen and PageVisible follow.
 */
namespace MivaFen.Annotations
{
public enum PdfRichMediaActivationCondition
{
ExplicitActivation,
PageOpen,
PageVisible,
}
}
