/*
 * Three-value enumeration numbered 0 to 2, passed as the operation of RegistryType records.
 */
namespace MivaFen.View.Wpf
{
    internal enum ConditionDesigner
    {
        valuesEnabled = 0,
        optionsCollection,
        currentMessage,
    }
}
