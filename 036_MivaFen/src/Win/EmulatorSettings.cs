/*
 * Gives the partial EmulatorSettings class a public parameterless constructor that runs no code of
 * its own.
 */
namespace MivaFen.Win
{
    partial class EmulatorSettings
    {
        public EmulatorSettings()
        {
        }
    }
}
