namespace MivaFen.Inspector
{
    /// <summary>
    /// Three implicit values from 0 to 2; Empty is the default.
    /// </summary>
    public enum DeploymentHelper
    {
        Empty,

        MaxFindDistance,

        DoubleInflationBaseline
    }
}
