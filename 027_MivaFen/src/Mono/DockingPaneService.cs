/*
 * An attribute that may be repeated on assemblies, types, members, parameters and delegates. It is
 * not inherited and is hidden from editor browsing. It holds three flags that default to true and
 * a feature string taken from a configured value.
 */
namespace MivaFen.Mono
{
    using MivaFen;
    using System;

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate, AllowMultiple=true, Inherited=false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class DockingPaneService : Attribute
    {
	    /// <summary>
	    /// These defaults apply whenever a usage leaves the named property unset, and each property
	    /// only reads or writes its field.
	    /// </summary>
	    private bool _applyToMembers=true;
	    private bool _exclude=true;
	    private string _feature=ClientSettings.CloneDirectory(486971);
	    private bool _strip=true;
	    public DockingPaneService()
	    {
	    }
	    public bool Exclude
	    {
            get { return _exclude; }
            set { _exclude = value; }
	    }
	    public string Feature
	    {
            get { return _feature; }
            set { _feature = value; }
	    }
	    public bool ApplyToMembers
	    {
            get { return _applyToMembers; }
            set { _applyToMembers = value; }
	    }
	    public bool StripAfterObfuscation
	    {
            get { return _strip; }
            set { _strip = value; }
	    }
    }
}
