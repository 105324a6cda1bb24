/*
 * Lists the triggers for 3D deactivation: page close, page becoming invisible, or explicit.
 */
namespace MivaFen.Annotations
{
    public enum Pdf3DDeactivationMode
    {
        PageClose,
        PageInvisible,
        ExplicitDeactivation
    }
}
