/*
 * Two activation states, Instantiated and Live, with implicit values 0 and 1.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DActivationState
{
Instantiated,
Live,
}
}
