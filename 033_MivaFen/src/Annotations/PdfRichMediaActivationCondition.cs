/*
 * Lists rich media activation triggers, with ExplicitActivation as value 0.
 */
namespace MivaFen.Annotations
{
	public enum PdfRichMediaActivationCondition
	{
		ExplicitActivation,
		PageOpen,
		PageVisible
	}
}
