/*
 * Gives the partial ConfigOptions class an empty public parameterless constructor.
 */
using System.Diagnostics.CodeAnalysis;

namespace MivaFen.Wpf
{
    partial class ConfigOptions
    {
        public ConfigOptions()
        {
        }
    }
}
