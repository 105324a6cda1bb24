/*
 * Lists rich media deactivation triggers, with ExplicitDeactivation as value 0.
 */
namespace MivaFen.Annotations
{
	public enum PdfRichMediaDeactivationCondition
	{
		ExplicitDeactivation,
		PageClose,
		PageInvisible
	}
}
