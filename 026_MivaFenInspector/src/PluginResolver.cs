/*
 * Holds a required ImageAttribute and turns it into an OptionsOptions: CopyConfig reads
 * DisconnectXmlFile, which sizes a double array from RemoveEmulator and hands it to the
 * overridable PrintNetwork to fill. Equals ignores its argument.
 */
using System;

namespace MivaFen.Inspector
{
public abstract class PluginResolver
{
private ImageAttribute managerInstance;
public PluginResolver(ImageAttribute firstContainer)
{
// Null is rejected here, so managerInstance is never null later.
if (firstContainer is null)
{
throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(55717), ImageOptionsAspectDesigner.BuildDomain(55738));
}
managerInstance = firstContainer;
}
public ImageAttribute ChangeNetwork => managerInstance;
public double[] DisconnectXmlFile
{
get
{
// Each read allocates a fresh array.
double[] values = new double[managerInstance.RemoveEmulator];
int written = PrintNetwork(values, PaneScopeAspectDesigner.HideSolution(1299208));
return values;
}
}
public override bool Equals(object obj)
{
return PaneScopeAspectDesigner.HideSolution(1299212) != 0;
}
public override int GetHashCode()
{
return base.GetHashCode();
}
internal virtual int PrintNetwork(double[] firstContainer, int activeAddress)
{
return PaneScopeAspectDesigner.HideSolution(1299216);
}
internal bool InsertProject(double[] firstContainer)
{
bool result = PaneScopeAspectDesigner.HideSolution(1299220) != 0;
return result;
}
public virtual OptionsOptions CopyConfig()
{
// Each call rebuilds the array through the DisconnectXmlFile getter.
return managerInstance.Allocate(DisconnectXmlFile);
}
public virtual PluginResolver EnablePage()
{
return null;
}
}
}
