/*
 * Explicit values 0 to 2; Instantiated here is 1, unlike its value of 0 in Pdf3DActivationState.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DDeactivationState
{
Uninstantiated = 0,
Instantiated = 1,
Live = 2,
}
}
