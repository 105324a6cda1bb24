/*
 * Supplies a set of ready-made PluginSerializer values, each exposed as a static read-only
 * property whose getter builds one from scratch. Every getter follows the same steps: it builds an
 * ImageAttribute from a flag, allocates a double array whose length comes from
 * AssemblyTypePageScope.ToggleSolution, fills that array, stores it in the attribute's ReduceStub,
 * and then constructs the PluginSerializer. That constructor receives a NodeSerializer holding the
 * attribute and a DeployDomain value from VectorTypePageScope.PrintDrive. The array is filled in
 * one of two ways: either two slots are written directly with OrderVector results, or the whole
 * array is passed to AssemblyTypePageScope.DisposeView. No field is read or written here, so the
 * properties share no state and nothing is cached; each read returns a newly built object graph.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
  public partial class PluginSerializer : TextFileLoader
  {
    /// <summary>
    /// Built on every access rather than cached, so two reads of InsertOptions give two distinct
    /// PluginSerializer instances, each with its own NodeSerializer, ImageAttribute and array. This
    /// getter is one of the two-slot variants, where the array contents are set inline instead of
    /// through DisposeView.
    /// </summary>
    public static PluginSerializer InsertOptions
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321074) != 0);
        // The array length comes from a lookup, not a literal. A negative result makes the
        // allocation throw OverflowException, and a length of zero makes the first write below
        // throw IndexOutOfRangeException, so the lookup must yield enough slots for both indices
        // used next.
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321078)];
        // Both the slot position and the stored value come from lookups: ToggleSolution picks the
        // index and OrderVector supplies the double. An index at or beyond the array length raises
        // IndexOutOfRangeException before anything reaches the attribute.
        pattern[AssemblyTypePageScope.ToggleSolution(1321082)] = AssemblyTypePageScope.OrderVector(1321086);
        // A second, separately looked-up slot. If it resolves to the same index as the first
        // write, this value overwrites the earlier one. Elements that neither write touches keep
        // the default 0.0 of a new double array.
        pattern[AssemblyTypePageScope.ToggleSolution(1321094)] = AssemblyTypePageScope.OrderVector(1321098);
        // Assigned only after both writes, so the ReduceStub setter receives the completed array
        // whether it keeps the reference or copies the values.
        attribute.ReduceStub = pattern;
        // The object initializer sets DeployDomain and OpenVector on the NodeSerializer before it
        // is passed to the PluginSerializer constructor, so both are already in place when the
        // constructor runs. The PrintDrive argument differs in every property and gives each one
        // its own DeployDomain lookup.
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80356), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Uses the DisposeView variant. Instead of writing individual slots, the getter passes the
    /// whole newly allocated array to DisposeView and then stores it, so the contents of this one
    /// depend entirely on what that call writes.
    /// </summary>
    public static PluginSerializer UncheckStub
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321106) != 0);
        // The length again comes from ToggleSolution. It must not be negative, or the allocation
        // throws OverflowException before DisposeView is reached.
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321110)];
        // Arrays are reference types, so DisposeView receives the same instance that the next line
        // assigns to ReduceStub. Any element it sets is visible there, and any element it leaves
        // alone stays 0.0.
        AssemblyTypePageScope.DisposeView(pattern, 1321114);
        // ReduceStub is set only after DisposeView returns, matching the order of the two-slot
        // getters, so this code never hands the attribute an array that is still being filled.
        attribute.ReduceStub = pattern;
        // Same construction as InsertOptions; only the PrintDrive argument for DeployDomain
        // differs.
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80385), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; its flag comes from ToggleSolution(1321147) and its DeployDomain from
    /// PrintDrive(80414).
    /// </summary>
    public static PluginSerializer GenerateServer
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321147) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321151)];
        // Only the second argument separates this fill from the other DisposeView calls. When
        // duplicating a getter, change it together with the size and flag lookups.
        AssemblyTypePageScope.DisposeView(pattern, 1321155);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80414), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant like InsertOptions, reading its flag from ToggleSolution(1321188) and its
    /// DeployDomain from PrintDrive(80443).
    /// </summary>
    public static PluginSerializer SortClient
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321188) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321192)];
        // Index and value lookups come in pairs. Swapping the two lines changes the result only if
        // both indices resolve to the same slot, because the later write wins.
        pattern[AssemblyTypePageScope.ToggleSolution(1321196)] = AssemblyTypePageScope.OrderVector(1321200);
        pattern[AssemblyTypePageScope.ToggleSolution(1321208)] = AssemblyTypePageScope.OrderVector(1321212);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80443), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321220), DeployDomain from PrintDrive(80472).
    /// </summary>
    public static PluginSerializer CopyIcon
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321220) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321224)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321228)] = AssemblyTypePageScope.OrderVector(1321232);
        pattern[AssemblyTypePageScope.ToggleSolution(1321240)] = AssemblyTypePageScope.OrderVector(1321244);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80472), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321252), DeployDomain from PrintDrive(80501).
    /// </summary>
    public static PluginSerializer ClearToolbar
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321252) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321256)];
        AssemblyTypePageScope.DisposeView(pattern, 1321260);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80501), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321293), DeployDomain from PrintDrive(80530).
    /// </summary>
    public static PluginSerializer RemoveAction
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321293) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321297)];
        AssemblyTypePageScope.DisposeView(pattern, 1321301);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80530), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321334), DeployDomain from PrintDrive(80559).
    /// </summary>
    public static PluginSerializer RebuildProject
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321334) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321338)];
        // As in every two-slot getter, a bad index lookup throws here, and the exception leaves
        // this getter without returning anything.
        pattern[AssemblyTypePageScope.ToggleSolution(1321342)] = AssemblyTypePageScope.OrderVector(1321346);
        pattern[AssemblyTypePageScope.ToggleSolution(1321354)] = AssemblyTypePageScope.OrderVector(1321358);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80559), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321366), DeployDomain from PrintDrive(80588).
    /// </summary>
    public static PluginSerializer FindCondition
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321366) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321370)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321374)] = AssemblyTypePageScope.OrderVector(1321378);
        pattern[AssemblyTypePageScope.ToggleSolution(1321386)] = AssemblyTypePageScope.OrderVector(1321390);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80588), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321398), DeployDomain from PrintDrive(80617).
    /// </summary>
    public static PluginSerializer PrintBookmark
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321398) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321402)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321406)] = AssemblyTypePageScope.OrderVector(1321410);
        pattern[AssemblyTypePageScope.ToggleSolution(1321418)] = AssemblyTypePageScope.OrderVector(1321422);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80617), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321430), DeployDomain from PrintDrive(80646).
    /// </summary>
    public static PluginSerializer QuoteNetwork
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321430) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321434)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321438)] = AssemblyTypePageScope.OrderVector(1321442);
        pattern[AssemblyTypePageScope.ToggleSolution(1321450)] = AssemblyTypePageScope.OrderVector(1321454);
        // The same array object is now reachable from the attribute, so later writes to it through
        // ReduceStub's storage would affect only this instance, not other reads of the property.
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80646), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321462), DeployDomain from PrintDrive(80675).
    /// </summary>
    public static PluginSerializer EditSymbol
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321462) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321466)];
        AssemblyTypePageScope.DisposeView(pattern, 1321470);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80675), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321503), DeployDomain from PrintDrive(80704).
    /// </summary>
    public static PluginSerializer AddToolbar
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321503) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321507)];
        AssemblyTypePageScope.DisposeView(pattern, 1321511);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80704), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321544), DeployDomain from PrintDrive(80733).
    /// </summary>
    public static PluginSerializer QuoteAssembly
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321544) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321548)];
        AssemblyTypePageScope.DisposeView(pattern, 1321552);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80733), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321585), DeployDomain from PrintDrive(80762).
    /// </summary>
    public static PluginSerializer DeleteTemplate
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321585) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321589)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321593)] = AssemblyTypePageScope.OrderVector(1321597);
        pattern[AssemblyTypePageScope.ToggleSolution(1321605)] = AssemblyTypePageScope.OrderVector(1321609);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80762), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321617), DeployDomain from PrintDrive(80791).
    /// </summary>
    public static PluginSerializer GenerateFunction
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321617) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321621)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321625)] = AssemblyTypePageScope.OrderVector(1321629);
        pattern[AssemblyTypePageScope.ToggleSolution(1321637)] = AssemblyTypePageScope.OrderVector(1321641);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80791), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321649), DeployDomain from PrintDrive(80820).
    /// </summary>
    public static PluginSerializer DisposeEmulator
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321649) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321653)];
        AssemblyTypePageScope.DisposeView(pattern, 1321657);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80820), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321690), DeployDomain from PrintDrive(80849).
    /// </summary>
    public static PluginSerializer DeployConnection
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321690) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321694)];
        AssemblyTypePageScope.DisposeView(pattern, 1321698);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80849), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321731), DeployDomain from PrintDrive(80878).
    /// </summary>
    public static PluginSerializer EnableSymbol
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321731) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321735)];
        AssemblyTypePageScope.DisposeView(pattern, 1321739);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80878), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321772), DeployDomain from PrintDrive(80907).
    /// </summary>
    public static PluginSerializer BatchBuildDatabase
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321772) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321776)];
        AssemblyTypePageScope.DisposeView(pattern, 1321780);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80907), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1321813), DeployDomain from PrintDrive(80936).
    /// </summary>
    public static PluginSerializer ExitProject
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321813) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321817)];
        AssemblyTypePageScope.DisposeView(pattern, 1321821);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80936), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321854), DeployDomain from PrintDrive(80965).
    /// </summary>
    public static PluginSerializer ResolveAssistant
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321854) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321858)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321862)] = AssemblyTypePageScope.OrderVector(1321866);
        pattern[AssemblyTypePageScope.ToggleSolution(1321874)] = AssemblyTypePageScope.OrderVector(1321878);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80965), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321886), DeployDomain from PrintDrive(80994).
    /// </summary>
    public static PluginSerializer DeleteBitmap
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321886) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321890)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321894)] = AssemblyTypePageScope.OrderVector(1321898);
        pattern[AssemblyTypePageScope.ToggleSolution(1321906)] = AssemblyTypePageScope.OrderVector(1321910);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(80994), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321918), DeployDomain from PrintDrive(81023).
    /// </summary>
    public static PluginSerializer PrintFile
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321918) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321922)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321926)] = AssemblyTypePageScope.OrderVector(1321930);
        pattern[AssemblyTypePageScope.ToggleSolution(1321938)] = AssemblyTypePageScope.OrderVector(1321942);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81023), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321950), DeployDomain from PrintDrive(81052).
    /// </summary>
    public static PluginSerializer ChangeFunction
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321950) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321954)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321958)] = AssemblyTypePageScope.OrderVector(1321962);
        pattern[AssemblyTypePageScope.ToggleSolution(1321970)] = AssemblyTypePageScope.OrderVector(1321974);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81052), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1321982), DeployDomain from PrintDrive(81081).
    /// </summary>
    public static PluginSerializer DisableNode
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1321982) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1321986)];
        pattern[AssemblyTypePageScope.ToggleSolution(1321990)] = AssemblyTypePageScope.OrderVector(1321994);
        pattern[AssemblyTypePageScope.ToggleSolution(1322002)] = AssemblyTypePageScope.OrderVector(1322006);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81081), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322014), DeployDomain from PrintDrive(81110).
    /// </summary>
    public static PluginSerializer DisposeDirectory
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322014) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322018)];
        AssemblyTypePageScope.DisposeView(pattern, 1322022);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81110), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322055), DeployDomain from PrintDrive(81139).
    /// </summary>
    public static PluginSerializer OrderEditor
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322055) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322059)];
        AssemblyTypePageScope.DisposeView(pattern, 1322063);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81139), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1322096), DeployDomain from PrintDrive(81168).
    /// </summary>
    public static PluginSerializer UnregisterConfig
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322096) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322100)];
        pattern[AssemblyTypePageScope.ToggleSolution(1322104)] = AssemblyTypePageScope.OrderVector(1322108);
        pattern[AssemblyTypePageScope.ToggleSolution(1322116)] = AssemblyTypePageScope.OrderVector(1322120);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81168), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1322128), DeployDomain from PrintDrive(81197).
    /// </summary>
    public static PluginSerializer OpenTreeNode
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322128) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322132)];
        pattern[AssemblyTypePageScope.ToggleSolution(1322136)] = AssemblyTypePageScope.OrderVector(1322140);
        pattern[AssemblyTypePageScope.ToggleSolution(1322148)] = AssemblyTypePageScope.OrderVector(1322152);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81197), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1322160), DeployDomain from PrintDrive(81226).
    /// </summary>
    public static PluginSerializer AttachQueue
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322160) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322164)];
        pattern[AssemblyTypePageScope.ToggleSolution(1322168)] = AssemblyTypePageScope.OrderVector(1322172);
        pattern[AssemblyTypePageScope.ToggleSolution(1322180)] = AssemblyTypePageScope.OrderVector(1322184);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81226), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant; flag from ToggleSolution(1322192), DeployDomain from PrintDrive(81255).
    /// </summary>
    public static PluginSerializer BuildLine
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322192) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322196)];
        pattern[AssemblyTypePageScope.ToggleSolution(1322200)] = AssemblyTypePageScope.OrderVector(1322204);
        pattern[AssemblyTypePageScope.ToggleSolution(1322212)] = AssemblyTypePageScope.OrderVector(1322216);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81255), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322224), DeployDomain from PrintDrive(81284).
    /// </summary>
    public static PluginSerializer UnregisterDrive
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322224) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322228)];
        AssemblyTypePageScope.DisposeView(pattern, 1322232);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81284), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322265), DeployDomain from PrintDrive(81313).
    /// </summary>
    public static PluginSerializer DisableContext
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322265) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322269)];
        AssemblyTypePageScope.DisposeView(pattern, 1322273);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81313), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322306), DeployDomain from PrintDrive(81342).
    /// </summary>
    public static PluginSerializer CheckContext
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322306) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322310)];
        AssemblyTypePageScope.DisposeView(pattern, 1322314);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81342), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322347), DeployDomain from PrintDrive(81371).
    /// </summary>
    public static PluginSerializer CheckComponent
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322347) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322351)];
        AssemblyTypePageScope.DisposeView(pattern, 1322355);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81371), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322388), DeployDomain from PrintDrive(81400).
    /// </summary>
    public static PluginSerializer CheckAction
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322388) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322392)];
        AssemblyTypePageScope.DisposeView(pattern, 1322396);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81400), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322429), DeployDomain from PrintDrive(81429).
    /// </summary>
    public static PluginSerializer ReplaceNode
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322429) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322433)];
        AssemblyTypePageScope.DisposeView(pattern, 1322437);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81429), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322470), DeployDomain from PrintDrive(81458).
    /// </summary>
    public static PluginSerializer ReplaceTemplate
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322470) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322474)];
        AssemblyTypePageScope.DisposeView(pattern, 1322478);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81458), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322511), DeployDomain from PrintDrive(81487).
    /// </summary>
    public static PluginSerializer IncreasePlugin
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322511) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322515)];
        AssemblyTypePageScope.DisposeView(pattern, 1322519);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81487), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322552), DeployDomain from PrintDrive(81516).
    /// </summary>
    public static PluginSerializer ExitPane
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322552) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322556)];
        AssemblyTypePageScope.DisposeView(pattern, 1322560);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81516), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322593), DeployDomain from PrintDrive(81545).
    /// </summary>
    public static PluginSerializer UnregisterAction
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322593) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322597)];
        AssemblyTypePageScope.DisposeView(pattern, 1322601);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81545), OpenVector = attribute });
      }
    }

    /// <summary>
    /// Two-slot variant, the last of that form in the class; flag from ToggleSolution(1322634),
    /// DeployDomain from PrintDrive(81574).
    /// </summary>
    public static PluginSerializer DisposeClient
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322634) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322638)];
        pattern[AssemblyTypePageScope.ToggleSolution(1322642)] = AssemblyTypePageScope.OrderVector(1322646);
        pattern[AssemblyTypePageScope.ToggleSolution(1322654)] = AssemblyTypePageScope.OrderVector(1322658);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81574), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322666), DeployDomain from PrintDrive(81603).
    /// </summary>
    public static PluginSerializer ToggleOptions
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322666) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322670)];
        AssemblyTypePageScope.DisposeView(pattern, 1322674);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81603), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322707), DeployDomain from PrintDrive(81632).
    /// </summary>
    public static PluginSerializer FindPartition
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322707) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322711)];
        AssemblyTypePageScope.DisposeView(pattern, 1322715);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81632), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322748), DeployDomain from PrintDrive(81661).
    /// </summary>
    public static PluginSerializer SplitMenu
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322748) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322752)];
        AssemblyTypePageScope.DisposeView(pattern, 1322756);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81661), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322789), DeployDomain from PrintDrive(81690).
    /// </summary>
    public static PluginSerializer AddResource
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322789) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322793)];
        AssemblyTypePageScope.DisposeView(pattern, 1322797);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81690), OpenVector = attribute });
      }
    }

    /// <summary>
    /// DisposeView variant; flag from ToggleSolution(1322830), DeployDomain from PrintDrive(81719).
    /// </summary>
    public static PluginSerializer SearchIcon
    { get
      { ImageAttribute attribute = new ImageAttribute(AssemblyTypePageScope.ToggleSolution(1322830) != 0);
        double[] pattern = new double[AssemblyTypePageScope.ToggleSolution(1322834)];
        // As in the other DisposeView getters, the array passed here is the one stored on the next
        // line, so it is filled in place rather than replaced.
        AssemblyTypePageScope.DisposeView(pattern, 1322838);
        attribute.ReduceStub = pattern;
        return new PluginSerializer(new NodeSerializer { DeployDomain = VectorTypePageScope.PrintDrive(81719), OpenVector = attribute });
      }
    }
  }
}
