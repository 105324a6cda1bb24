/*
 * Defines an attribute with three boolean flags, all true by default, and a Feature string whose
 * default comes from TreeNodeStream. It may be applied several times to assemblies, types,
 * members, parameters and delegates. It is not inherited and is hidden from editor completion, and
 * this class itself never acts on its values.
 */
using System;
using System.ComponentModel;
namespace MivaFen.Win
{
[EditorBrowsable(EditorBrowsableState.Never)]
[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple = true, Inherited = false)]
public class FunctionTree : Attribute
{
private bool _applyToMembers = true;
private bool _exclude = true;
private string _feature = TreeNodeStream.RebuildEmulator(520414);
private bool _strip = true;
public bool Exclude
{
get
{
return _exclude;
}
set
{
_exclude = value;
}
}
public string Feature
{
get
{
return _feature;
}
set
{
_feature = value;
}
}
public bool ApplyToMembers
{
get
{
return _applyToMembers;
}
set
{
_applyToMembers = value;
}
}
public bool StripAfterObfuscation
{
get
{
return _strip;
}
set
{
_strip = value;
}
}
public FunctionTree() : base()
{
}
}
}
