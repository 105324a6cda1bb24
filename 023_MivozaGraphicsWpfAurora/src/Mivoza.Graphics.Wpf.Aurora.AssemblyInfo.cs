using System.Reflection;
using System.Resources;

[assembly: AssemblyTitle("Mivoza.Graphics.Wpf.Aurora")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyDelaySign(false)]

[assembly: AssemblyCulture("")]

[assembly: System.Runtime.InteropServices.ComVisible(false)]

[assembly: AssemblyVersion("15.1.0.0")]
[assembly: AssemblyFileVersion("15.1.0.0")]
