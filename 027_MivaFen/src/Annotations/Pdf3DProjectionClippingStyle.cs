/*
 * Two clipping choices: explicit near and far planes, or automatic ones.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DProjectionClippingStyle
{
ExplicitNearFar,
AutomaticNearFar,
}
}
