/*
 * Exposes one fixed DateTime, built once from the year, month and day that HideSolution returns.
 */
using System;

namespace MivaFen.Inspector
{
    internal static class ConnectionTokenAspectDesigner
    {
        public static readonly DateTime firstContainer = new DateTime(PaneScopeAspectDesigner.HideSolution(2962915), PaneScopeAspectDesigner.HideSolution(2962919), PaneScopeAspectDesigner.HideSolution(2962923));
    }
}
