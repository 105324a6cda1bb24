/*
 * Defines a bit-flag enum whose values combine by bitwise OR, and a plain enum that copies its
 * first values.
 */
using System;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    [System.Flags]
    public enum FormToken { lineAvailable = 0, managerInitialized = 1, activeMessage = 2, lastPropStore = 4, childVariable = 8, messageCollection = 16, activeManager = 32 };

    public enum DomainScope
    {
        /// <summary>
        /// These members take their values from FormToken, so a cast between the two enums keeps
        /// these three names.
        /// </summary>
        lineAvailable = FormToken.lineAvailable,
        managerInitialized = FormToken.managerInitialized,
        activeMessage = FormToken.activeMessage,
        lastPropStore = 3
    }
}
