/*
 * Lists when a 3D annotation becomes active: on page open, when visible, or on explicit request.
 */
namespace MivaFen.Annotations
{
	public enum Pdf3DActivationMode
	{
		PageOpen = 0,
		PageVisible = 1,
		ExplicitActivation = 2
	}
}
