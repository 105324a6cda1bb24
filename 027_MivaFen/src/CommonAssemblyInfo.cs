using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System;

[assembly: AssemblyCompany("Mivoza Inc.")]
[assembly: AssemblyProduct("MivaFen")]
[assembly: AssemblyCopyright("Copyright (C)2016 Mivoza Inc. All rights reserved.")]
[assembly: CLSCompliant(false)]
[assembly: ComVisible(false)]
[assembly: SecurityTransparent]
[assembly: AssemblyVersion("15.4.0.0")]
