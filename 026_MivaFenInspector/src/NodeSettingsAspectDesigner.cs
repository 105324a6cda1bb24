/*
 * One-method contract taking a TemplateEventArgsAspectDesigner value, a string factory, an
 * optional exception and extra arguments, and returning a bool.
 */
using System;

namespace MivaFen.Inspector {
    internal interface NodeSettingsAspectDesigner {
        bool ReduceAspect(TemplateEventArgsAspectDesigner firstContainer, Func<string> activeAddress, Exception userDataDisposed = null, params object[] currentNode);
    }
}
