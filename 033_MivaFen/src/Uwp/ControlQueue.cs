/*
 * Declares four named constants whose underlying integer values default to 0, 1, 2 and 3.
 */
using MivaFen;
using System.Resources;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;

namespace MivaFen.Uwp
{
    internal enum ControlQueue
    {
        currentCaption,
        filterCount,
        filterInitialized,
        keywordsInstance
    }
}
