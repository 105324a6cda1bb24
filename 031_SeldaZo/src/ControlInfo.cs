/*
 * Enumeration of five members numbered consecutively from 0 to 4, with variableLength at 4.
 */
using System.Windows;
using MivaFen.Rendering.Core;
using MivaFen.Resources;

namespace SeldaZo
{
    internal enum ControlInfo
    {
        lastPropStore = 0,
        userDataSet,
        nextFilter,
        generatorID,
        variableLength,
    }
}
