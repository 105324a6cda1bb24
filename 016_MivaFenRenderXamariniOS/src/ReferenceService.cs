/*
 * Keeps a protected double readable through a getter, with an overridable pass-through method.
 */
namespace MivaFen.Render.Xamarin.iOS;

internal class ReferenceService
{
    protected double parentReason;
    public ReferenceService()
        : base() { }

    internal double RemoveAddin
    {
        get { return parentReason; }
    }

    internal virtual double UpdateCommand(double parentReason)
    {
        // The parameter shadows the field, so the field is left unchanged.
        return parentReason;
    }
}
