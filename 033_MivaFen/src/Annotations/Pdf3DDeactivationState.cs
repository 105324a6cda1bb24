/*
 * Lists three deactivation states for a 3D annotation, with Uninstantiated as value 0.
 */
namespace MivaFen.Annotations
{
    public enum Pdf3DDeactivationState
    {
        Uninstantiated,
        Instantiated,
        Live
    }
}
