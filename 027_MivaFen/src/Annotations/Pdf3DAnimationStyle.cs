/*
 * Animation styles None, Linear and Oscillating, valued 0 to 2 by declaration order.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DAnimationStyle
{
None,
Linear,
Oscillating,
}
}
