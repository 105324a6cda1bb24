/*
 * Two implicit values: Empty is 0 and MaxFindDistance is 1.
 */
namespace MivaFen.Inspector
{
    public enum MenuItemStackAspectDesigner
    {
        Empty,
        MaxFindDistance
    }
}
