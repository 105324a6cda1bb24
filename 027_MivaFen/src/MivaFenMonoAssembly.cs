[assembly: System.Reflection.AssemblyVersion("15.4")]
