/*
 * A private constructor limits this type to exactly two shared instances, told apart by reference.
 */
namespace MivaFen.Win
{
	internal sealed class TemplateDesigner
	{
		private TemplateDesigner() {}

		internal static readonly TemplateDesigner activeMessage = new TemplateDesigner();
		internal static readonly TemplateDesigner nextReason   = new TemplateDesigner();
	}
}
