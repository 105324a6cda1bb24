/*
 * Contract with one void method taking an Int32 and a Stream, and two parameterless methods that
 * return objects.
 */
using System;
using System.IO;

namespace MivaFen.Inspector {
    internal interface PageInfoAspectDesigner {
        void HideTreeNode(Int32 firstContainer,
                          Stream activeAddress);
        NodeFactoryAspectDesigner DeployRegistry();
        MethodAttribute CleanPage();
    }
}
