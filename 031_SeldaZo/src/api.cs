using System.Reflection;
using System.Resources;


[assembly: AssemblyTitle("")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Elvafen Software Inc.")]
[assembly: AssemblyProduct("")]
[assembly: AssemblyCopyright("Copyright © Elvafen Software Inc. 2021-2025")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("14.0.3.0")]
[assembly: AssemblyInformationalVersion("14.0.3.0")]
[assembly: AssemblyFileVersion("14.0.3.0")]
