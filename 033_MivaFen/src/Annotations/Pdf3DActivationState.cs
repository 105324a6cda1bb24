/*
 * Lists two states a 3D annotation can reach on activation: Instantiated or Live.
 */
namespace MivaFen.Annotations
{
    public enum Pdf3DActivationState
    {
        Instantiated,
        Live
    }
}
