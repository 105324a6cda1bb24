/*
 * Lists when a 3D annotation is activated: on page open, when the page becomes visible, or
 * explicitly.
 */
namespace MivaFen.Annotations
{
	public enum Pdf3DActivationMode
	{
		PageOpen,
		PageVisible,
		ExplicitActivation
	}
}
