/*
 * Has the same parameter list and bool result as ReduceAspect, so an implementation's ReduceAspect
 * converts to this delegate.
 */
using System;

namespace MivaFen.Inspector {
    internal delegate Boolean TeltanexLoaderAspectDesigner(TemplateEventArgsAspectDesigner p0,
                                            Func<String> p1,
                                            Exception p2 = null,
                                          params Object[] p3);
}
