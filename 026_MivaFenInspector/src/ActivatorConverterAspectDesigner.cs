/*
 * Two named values fixed at zero and one.
 */
namespace MivaFen.Inspector
{
    public enum ActivatorConverterAspectDesigner
    {
        firstContainer = 0,
        activeAddress = 1
    }
}
