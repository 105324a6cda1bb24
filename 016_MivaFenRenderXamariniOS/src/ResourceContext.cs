/*
 * Holds two double values, set through the two-argument constructor or the setters; the
 * parameterless constructor leaves both at 0.
 */
namespace MivaFen.Render.Xamarin.iOS;

internal class ResourceContext
{
    internal ResourceContext()
    {
    }

    internal ResourceContext(double checkVector, double copyPackage)
    {
        CheckVector = checkVector;
        CopyPackage = copyPackage;
    }

    internal double CheckVector { get; set; }

    internal double CopyPackage { get; set; }
}
