using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    internal interface LineScopeContextEditor
    {
        bool ExtractStub(AddinTreeContextEditor lineAvailable, ActivatorServiceContextEditor managerInitialized, VectorTypeContextEditor activeMessage);
        bool AttachCommand(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized);
        bool FormatTeltanex(uint lineAvailable, byte[] managerInitialized, uint activeMessage, AddinTreeContextEditor lastPropStore, VectorTypeContextEditor childVariable);
        bool LoadCommand(AddinTreeContextEditor lineAvailable, VectorTypeContextEditor managerInitialized);
        void IncreaseDockingPane();
        bool CheckAddin(FunctionAttributeContextEditor lineAvailable, ActivatorServiceContextEditor managerInitialized, VectorTypeContextEditor activeMessage);
    }
}
