using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Mivoza.Graphics.Uwp.Skia")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Sample Vendor Ltd.")]
[assembly: AssemblyProduct("Mivoza.Graphics.Uwp.Skia")]
[assembly: AssemblyCopyright("Copyright © Sample Vendor Ltd. 2008+")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Setting ComVisible to false makes the types in this assembly not visible 
// to COM components.  If you need to access a type in this assembly from 
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

#if DOTNET

#if DOTNET8
[assembly: AssemblyVersion("15.0.0.0")]
[assembly: AssemblyFileVersion("15.0.0.0")]
#elif DOTNET7
[assembly: AssemblyVersion("14.0.0.0")]
[assembly: AssemblyFileVersion("14.0.0.0")]
#elif DOTNET6
[assembly: AssemblyVersion("14.0.1.0")]
[assembly: AssemblyFileVersion("14.0.1.0")]
#else
[assembly: AssemblyVersion("14.1.0.0")]
[assembly: AssemblyFileVersion("14.1.0.0")]
#endif

#else
[assembly: AssemblyVersion("14.1.0.0")]
[assembly: AssemblyFileVersion("14.1.0.0")]
#endif

[assembly: AssemblyInformationalVersion("For MivaFen")]
