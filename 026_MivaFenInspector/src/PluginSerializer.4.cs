/*
 * Defines a set of named, ready-made PluginSerializer configurations. Each one is built on demand
 * by wrapping a freshly created NodeSerializer. That NodeSerializer has its DeployDomain set to a
 * dotted identifier string and its OpenVector set to a new ImageAttribute constructed with false.
 * The entries differ only in two inputs: the DeployDomain string, and whether the two-element
 * ReduceStub array holds {25.0, 25.0} or is left at the C# default of {0.0, 0.0}. Every property
 * rebuilds the whole object graph on each read, so no state is shared between entries or between
 * calls.
 */
namespace MivaFen.Inspector
{
  using System;

  public partial class PluginSerializer : TextFileLoader
  {
    /// <summary>
    /// Because the property is expression-bodied, each read runs the constructor chain again. Two
    /// reads of ViewPage give two distinct PluginSerializer instances, each built from its own
    /// NodeSerializer, ImageAttribute and ReduceStub array, so any caching is up to the caller.
    /// Here both ReduceStub slots are filled explicitly with 25.0.
    /// </summary>
    public static PluginSerializer ViewPage => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.8", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    /// <summary>
    /// ReduceStub is allocated with length 2 but no initializer, so C# fills it with zeros, and
    /// reading index 0 or 1 gives 0.0. The trailing comma inside the NodeSerializer initializer is
    /// legal C# and has no effect.
    /// </summary>
    public static PluginSerializer FormatCondition => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.13", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] },  });

    /// <summary>
    /// Uses the same zero-filled ReduceStub form as FormatCondition, so the two configurations
    /// differ only in the last component of DeployDomain, 16 versus 13.
    /// </summary>
    public static PluginSerializer UnregisterEditor => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.16", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] },  });

    /// <summary>
    /// A new double array is allocated on every read, so no array object is reused between the
    /// instances this property returns.
    /// </summary>
    public static PluginSerializer SaveImage => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.18", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer PublishDrive => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.26", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    /// <summary>
    /// Entries are not kept in DeployDomain order: this one ends in .17 and follows one ending in
    /// .26. Look up an identifier by its string, not by its position in the file.
    /// </summary>
    public static PluginSerializer UnregisterConnection => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.17", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer FreePartition => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.24", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer AttachDockingPane => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.22", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer InsertVector => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.25", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] } });

    /// <summary>
    /// JoinProcess and SortDeployment both use the identifier ending in .31. Their ReduceStub
    /// differs: zeros here and {25.0, 25.0} in SortDeployment. Editing the string in one property
    /// leaves the other unchanged, because each property holds its own literal.
    /// </summary>
    public static PluginSerializer JoinProcess => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.31", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] } });

    public static PluginSerializer QuoteMemory => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.27", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer GenerateTextFile => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.20", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer InsertDeployment => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.19", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer DisconnectResource => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.30", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] } });

    public static PluginSerializer IncreaseCommand => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.44", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] } });

    public static PluginSerializer DisconnectServer => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.21", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] } });

    public static PluginSerializer ProcessDrive => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.40", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    /// <summary>
    /// The identifier ending in .48 appears three times. LoadControl and GenerateDisk pair it with
    /// {25.0, 25.0}, and BatchBuild pairs it with zeros.
    /// </summary>
    public static PluginSerializer LoadControl => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.48", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer SortDeployment => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.31", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    /// <summary>
    /// OrderSelection and SelectActivity have the same DeployDomain (.39) and the same ReduceStub
    /// values, so they produce objects with equal settings that are still separate instances.
    /// </summary>
    public static PluginSerializer OrderSelection => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.39", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    /// <summary>
    /// The .32 identifier is shared by three entries. CopyNetwork and SelectContext use zeros, and
    /// BuildBuilder uses {25.0, 25.0}.
    /// </summary>
    public static PluginSerializer CopyNetwork => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.32", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer BatchBuild => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.48", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    /// <summary>
    /// EditBookmark and DisableDatabase share the .49 identifier. They differ only in ReduceStub:
    /// zeros here, {25.0, 25.0} in DisableDatabase.
    /// </summary>
    public static PluginSerializer EditBookmark => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.49", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer JoinReference => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.45", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer FindFunction => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.38", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer BuildBuilder => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.32", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer ReduceConnection => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.28", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer RemoveDatabase => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.36", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer TestGroup => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.34", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer SelectContext => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.32", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer SelectActivity => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.39", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    /// <summary>
    /// ExtractAspect repeats the settings of ProcessDrive: DeployDomain ending .40 and ReduceStub
    /// {25.0, 25.0}.
    /// </summary>
    public static PluginSerializer ExtractAspect => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.40", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    /// <summary>
    /// HideQueue and Enable share the .50 identifier. HideQueue sets ReduceStub to {25.0, 25.0},
    /// while Enable leaves it at {0.0, 0.0}.
    /// </summary>
    public static PluginSerializer HideQueue => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.50", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer ReduceBitmap => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.41", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer IncreaseOutline => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.43", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer EnableImage => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.47", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer CloseMenu => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.42", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    /// <summary>
    /// FreeFunction carries the same DeployDomain (.45) and ReduceStub values as JoinReference.
    /// </summary>
    public static PluginSerializer FreeFunction => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.45", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer ViewIcon => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.46", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer GenerateDisk => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.48", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer DisableDatabase => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.49", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    /// <summary>
    /// Like every zero-filled entry, Enable's ReduceStub has length 2 and holds 0.0 at both
    /// indices. This is because the array is created without an initializer.
    /// </summary>
    public static PluginSerializer Enable => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.50", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer SearchActivity => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.51", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    public static PluginSerializer ProcessActivity => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.52", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] }  });

    /// <summary>
    /// The final two entries end in .56 and .57 and both use {25.0, 25.0}. A new entry follows the
    /// same one-line pattern: a property name, its DeployDomain string, and one of the two
    /// ReduceStub forms.
    /// </summary>
    public static PluginSerializer ChangeQueue => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.56", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

    public static PluginSerializer DetachDevice => new PluginSerializer(new NodeSerializer { DeployDomain = "1.3.6.1.4.1.6170.24.7.2.57", OpenVector = new ImageAttribute(false) { ReduceStub = new Double [2] { 25.0, 25.0 } } });

  }

}
