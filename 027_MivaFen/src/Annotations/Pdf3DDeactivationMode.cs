/*
 * Three deactivation triggers, page close, page invisible or explicit, valued 0 to 2.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DDeactivationMode
{
PageClose,
PageInvisible,
ExplicitDeactivation,
}
}
