/*
 * Same names as EmulatorDesigner, with implicit values 0 to 2.
 */
namespace MivaFen.Inspector
{
    public enum EmulatorDictionary
    {
        Empty,
        MaxFindDistance,
        DoubleInflationBaseline
    }
}
