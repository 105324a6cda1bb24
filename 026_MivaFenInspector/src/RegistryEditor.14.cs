/*
 * Builds preset RegistryEditor values on demand through static read-only properties, one new
 * object graph per read. Each getter makes a FormCollection whose flag comes from a
 * PaneManagerContextEditor.SaveLine lookup tested against zero. Its DisposeMethod array is sized
 * by a second lookup and then filled, either by one ToggleDatabase call or by two AttachDrive
 * writes at looked-up indexes. That FormCollection becomes the QuoteComponent of a new
 * ResourceCollection, whose AddAspect comes from IconConverterContextEditor.NavigateXmlFile, and
 * the RegistryEditor constructor receives the ResourceCollection. The getters share no fields and
 * cache nothing, so they are linked only through the static helpers they all call.
 */
namespace MivaFen.Inspector
{
  public partial class RegistryEditor : ProcessResolver
  {
    /// <summary>
    /// Every read runs the whole build below again, so two reads return two distinct RegistryEditor
    /// objects, each with its own FormCollection and its own array. Changing the array reached
    /// through one result therefore leaves the array of a later read untouched.
    /// </summary>
    public static RegistryEditor PublishToolbox
    {
      get
      {
        // Any nonzero lookup result turns the flag on: 1 or -1 gives true, and only 0 gives false.
        // The constructor sees only the bool, never the raw integer.
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326128) != 0);
        // The array length is the lookup result itself. A result of 0 gives an empty but valid
        // array, while a negative result makes the allocation throw OverflowException, so nothing
        // after this line is built.
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326132)];
        // Arrays are reference types, so ToggleDatabase works on this very instance, and whatever
        // it stores is what the FormCollection later holds. The getter never reads the elements
        // itself.
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326136);
        // The array is filled before this assignment, so whatever the DisposeMethod setter does
        // with it already sees the final contents rather than the default zeros.
        formCollection.DisposeMethod = disposeMethod;
        // The ResourceCollection is made with its parameterless constructor and then set up
        // through two property assignments. Both finish before the return line, so RegistryEditor
        // receives a fully set object.
        ResourceCollection connectionOpener = new ResourceCollection();
        // Here the NavigateXmlFile argument is 77378. In the getters shown it differs in every
        // property and rises from one property to the next, ending at 77772 in the last one.
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77378);
        // This link is the only way the flag and the filled array reach the returned
        // RegistryEditor. Leaving it out would still produce an object, but one without this
        // preset's FormCollection.
        connectionOpener.QuoteComponent = formCollection;
        // Nothing is stored in a static field before returning, so no state carries over to the
        // next read of this or any other property.
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Same build as the one above, with its own arguments. The flag uses 1326169, the length
    /// 1326173 and the ToggleDatabase fill 1326177, and AddAspect comes from 77407.
    /// </summary>
    public static RegistryEditor OpenTreeNode
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326169) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326173)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326177);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77407);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Builds another fresh preset. Its SaveLine arguments are 1326210, 1326214 and 1326218, which
    /// are 4 apart, and its AddAspect argument is 77436.
    /// </summary>
    public static RegistryEditor SearchConfig
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326210) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326214)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326218);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77436);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Uses the ToggleDatabase form: the flag comes from 1326251, the length from 1326255 and the
    /// fill from 1326259, with 77465 for AddAspect. A zero length still reaches ToggleDatabase, as
    /// an empty array.
    /// </summary>
    public static RegistryEditor RegisterDockingPane
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326251) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326255)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326259);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77465);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The getter itself only allocates and wires objects. Any further effect depends on the called
    /// helpers, whose arguments here are 1326292, 1326296, 1326300 and 77492.
    /// </summary>
    public static RegistryEditor BuildImage
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326292) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326296)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326300);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77492);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Reads the flag with 1326333, sizes the array with 1326337 and fills it through 1326341. The
    /// AddAspect argument is 77519.
    /// </summary>
    public static RegistryEditor ReduceIcon
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326333) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326337)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326341);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77519);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Unlike the ToggleDatabase getters, this one fills exactly two slots itself, so every other
    /// element of the array stays at the default 0.0.
    /// </summary>
    public static RegistryEditor FindDirectory
    {
      get
      {
        // The flag comes from 1326374 and is reduced to a bool, just as in the other form.
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326374) != 0);
        // The length lookup (1326378) must return more than both index lookups below. For example,
        // a length of 2 with indexes 0 and 1 fills the whole array, while an index equal to or
        // above the length throws IndexOutOfRangeException.
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326378)];
        // C# evaluates the index expression on the left, here SaveLine(1326382), before the value
        // call AttachDrive(1326386) on the right, so the two helper calls always run in that
        // order.
        disposeMethod[PaneManagerContextEditor.SaveLine(1326382)] = PaneManagerContextEditor.AttachDrive(1326386);
        // If this index lookup returns the same number as the one above, this write replaces the
        // first value, and only one slot of the array ends up set.
        disposeMethod[PaneManagerContextEditor.SaveLine(1326394)] = PaneManagerContextEditor.AttachDrive(1326398);
        // Only the two written slots carry values into the FormCollection. A longer array keeps
        // its remaining elements at zero.
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        // The AddAspect argument for this preset is 77546.
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77546);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Also uses the two-slot form. Its flag comes from 1326406 and its length from 1326410, slot
    /// indexes come from 1326414 and 1326426, and their values from 1326418 and 1326430, with 77573
    /// for AddAspect.
    /// </summary>
    public static RegistryEditor ToggleRegistry
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326406) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326410)];
        // A negative index from this lookup throws IndexOutOfRangeException just like one that is
        // too large, so the getter fails before the FormCollection gets an array.
        disposeMethod[PaneManagerContextEditor.SaveLine(1326414)] = PaneManagerContextEditor.AttachDrive(1326418);
        disposeMethod[PaneManagerContextEditor.SaveLine(1326426)] = PaneManagerContextEditor.AttachDrive(1326430);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77573);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form: flag 1326438, length 1326442, first slot index 1326446 with value 1326450,
    /// second slot index 1326458 with value 1326462, and AddAspect 77600.
    /// </summary>
    public static RegistryEditor DetachReference
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326438) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326442)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1326446)] = PaneManagerContextEditor.AttachDrive(1326450);
        disposeMethod[PaneManagerContextEditor.SaveLine(1326458)] = PaneManagerContextEditor.AttachDrive(1326462);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77600);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form again. Flag 1326470, length 1326474, index and value pairs 1326478 and
    /// 1326482, then 1326490 and 1326494, and AddAspect 77627.
    /// </summary>
    public static RegistryEditor ExitAction
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326470) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326474)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1326478)] = PaneManagerContextEditor.AttachDrive(1326482);
        // This second write runs after the first, so if both indexes match, the value from
        // AttachDrive(1326494) is the one kept.
        disposeMethod[PaneManagerContextEditor.SaveLine(1326490)] = PaneManagerContextEditor.AttachDrive(1326494);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77627);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Back to the ToggleDatabase form, which leaves the array contents entirely to that helper.
    /// Its arguments are 1326502, 1326506 and 1326510, with 77654 for AddAspect.
    /// </summary>
    public static RegistryEditor ClearSolution
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326502) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326506)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326510);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77654);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag comes from 1326543, the length from 1326547 and the fill from 1326551, with
    /// AddAspect from 77683.
    /// </summary>
    public static RegistryEditor RemovePartition
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326543) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326547)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326551);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77683);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Builds a new preset on every read, using 1326584, 1326588 and 1326592 for the FormCollection
    /// and 77712 for AddAspect.
    /// </summary>
    public static RegistryEditor OrderMemory
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326584) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326588)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326592);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77712);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form. The SaveLine arguments are 1326625 for the flag and 1326629 for the
    /// length, the fill uses 1326633, and AddAspect uses 77741.
    /// </summary>
    public static RegistryEditor ClearDomain
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326625) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326629)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326633);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77741);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Same three-step FormCollection build, with arguments 1326666, 1326670 and 1326674, and
    /// AddAspect from 77770.
    /// </summary>
    public static RegistryEditor QuoteTextFile
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326666) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326670)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326674);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77770);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag comes from 1326707. The array is sized by 1326711 and handed to ToggleDatabase with
    /// 1326715 before it is assigned, and AddAspect comes from 77799.
    /// </summary>
    public static RegistryEditor AddBuilder
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326707) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326711)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326715);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77799);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Arguments 1326748, 1326752 and 1326756 drive the FormCollection, and 77828 drives AddAspect.
    /// The name describes no extra step; the body matches the other ToggleDatabase getters.
    /// </summary>
    public static RegistryEditor ConnectEmulator
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326748) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326752)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326756);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77828);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form with 1326789 for the flag, 1326793 for the length and 1326797 for the
    /// fill, plus 77857 for AddAspect.
    /// </summary>
    public static RegistryEditor CloneView
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326789) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326793)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326797);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77857);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Uses 1326830, 1326834 and 1326838 for the FormCollection and 77884 for AddAspect. A negative
    /// length from the second lookup stops the build here with OverflowException.
    /// </summary>
    public static RegistryEditor CleanProject
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326830) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326834)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1326838);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77884);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form: flag 1326871, length 1326875, slot pairs 1326879 and 1326883, then 1326891
    /// and 1326895, and AddAspect 77911.
    /// </summary>
    public static RegistryEditor BuildPage
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326871) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326875)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1326879)] = PaneManagerContextEditor.AttachDrive(1326883);
        disposeMethod[PaneManagerContextEditor.SaveLine(1326891)] = PaneManagerContextEditor.AttachDrive(1326895);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77911);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form with flag 1326903 and length 1326907. The first slot uses 1326911 and 1326915
    /// and the second uses 1326923 and 1326927, with 77938 for AddAspect.
    /// </summary>
    public static RegistryEditor IncreaseFile
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326903) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326907)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1326911)] = PaneManagerContextEditor.AttachDrive(1326915);
        disposeMethod[PaneManagerContextEditor.SaveLine(1326923)] = PaneManagerContextEditor.AttachDrive(1326927);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77938);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form: flag 1326935, length 1326939, index and value pairs 1326943 and 1326947, then
    /// 1326955 and 1326959, and AddAspect 77965.
    /// </summary>
    public static RegistryEditor DeleteAssembly
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326935) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326939)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1326943)] = PaneManagerContextEditor.AttachDrive(1326947);
        disposeMethod[PaneManagerContextEditor.SaveLine(1326955)] = PaneManagerContextEditor.AttachDrive(1326959);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77965);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form. Flag 1326967 and length 1326971, then pairs 1326975 and 1326979, and 1326987
    /// and 1326991, with AddAspect 77992.
    /// </summary>
    public static RegistryEditor DetachQueue
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326967) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1326971)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1326975)] = PaneManagerContextEditor.AttachDrive(1326979);
        disposeMethod[PaneManagerContextEditor.SaveLine(1326987)] = PaneManagerContextEditor.AttachDrive(1326991);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(77992);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form spanning the change from 1326999 to 1327003 in its flag and length arguments.
    /// The slot pairs are 1327007 and 1327011, then 1327019 and 1327023, and AddAspect is 78019.
    /// </summary>
    public static RegistryEditor ToggleBookmark
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1326999) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327003)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1327007)] = PaneManagerContextEditor.AttachDrive(1327011);
        // With an array length of 1, both index lookups would have to return 0, and this write
        // would then overwrite the first one.
        disposeMethod[PaneManagerContextEditor.SaveLine(1327019)] = PaneManagerContextEditor.AttachDrive(1327023);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78019);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form with arguments 1327031, 1327035 and 1327039, and AddAspect from 78046.
    /// </summary>
    public static RegistryEditor RebuildEmulator
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327031) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327035)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327039);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78046);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag comes from 1327072, the length from 1327076 and the fill from 1327080, with 78075
    /// for AddAspect.
    /// </summary>
    public static RegistryEditor DetachEmulator
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327072) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327076)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327080);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78075);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Fresh preset per read, using 1327113, 1327117 and 1327121 for the FormCollection and 78104
    /// for AddAspect.
    /// </summary>
    public static RegistryEditor SelectForm
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327113) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327117)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327121);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78104);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form. The arguments are 1327154 for the flag, 1327158 for the length and
    /// 1327162 for the fill, and AddAspect uses 78133.
    /// </summary>
    public static RegistryEditor HideSolution
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327154) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327158)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327162);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78133);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Uses 1327195, 1327199 and 1327203, and 78162 for AddAspect. Callers get a new object each
    /// time, so storing the result is the way to reuse one instance.
    /// </summary>
    public static RegistryEditor SelectFunction
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327195) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327199)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327203);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78162);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form with 1327236, 1327240 and 1327244, plus 78191 for AddAspect.
    /// </summary>
    public static RegistryEditor ClearTeltanex
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327236) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327240)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327244);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78191);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag comes from 1327277, the length from 1327281 and the fill from 1327285. AddAspect
    /// comes from 78220.
    /// </summary>
    public static RegistryEditor BatchBuildToolbox
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327277) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327281)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327285);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78220);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Arguments 1327318, 1327322 and 1327326 build the FormCollection, and 78249 sets AddAspect.
    /// </summary>
    public static RegistryEditor BuildCommand
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327318) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327322)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327326);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78249);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form using 1327359, 1327363 and 1327367, with AddAspect from 78276.
    /// </summary>
    public static RegistryEditor CloneComponent
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327359) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327363)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327367);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78276);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag comes from 1327400, the length from 1327404 and the fill from 1327408, with 78303
    /// for AddAspect. The body does the same wiring as its neighbours, whatever its name.
    /// </summary>
    public static RegistryEditor DetachServer
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327400) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327404)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327408);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78303);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Uses 1327441, 1327445 and 1327449 for the FormCollection and 78330 for AddAspect.
    /// </summary>
    public static RegistryEditor TestDockingPane
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327441) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327445)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327449);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78330);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form with 1327482, 1327486 and 1327490, and AddAspect from 78357.
    /// </summary>
    public static RegistryEditor ViewNetwork
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327482) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327486)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327490);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78357);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag comes from 1327523, the length from 1327527 and the fill from 1327531, and
    /// AddAspect from 78384.
    /// </summary>
    public static RegistryEditor RemoveStub
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327523) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327527)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327531);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78384);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Uses 1327564, 1327568 and 1327572 for the FormCollection and 78411 for AddAspect.
    /// </summary>
    public static RegistryEditor CloneProject
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327564) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327568)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327572);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78411);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form: 1327605 for the flag, 1327609 for the length, 1327613 for the fill, and
    /// 78438 for AddAspect.
    /// </summary>
    public static RegistryEditor CloneGroup
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327605) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327609)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327613);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78438);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Arguments 1327646, 1327650 and 1327654 build the FormCollection, and 78465 sets AddAspect.
    /// </summary>
    public static RegistryEditor LoadProject
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327646) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327650)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327654);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78465);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag comes from 1327687, the length from 1327691 and the fill from 1327695, with 78492
    /// for AddAspect.
    /// </summary>
    public static RegistryEditor RebuildClient
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327687) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327691)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327695);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78492);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form using 1327728, 1327732 and 1327736, plus 78519 for AddAspect.
    /// </summary>
    public static RegistryEditor ConnectAddin
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327728) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327732)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327736);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78519);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form: flag 1327769, length 1327773, slot pairs 1327777 and 1327781, then 1327789
    /// and 1327793, and AddAspect 78546.
    /// </summary>
    public static RegistryEditor ChangeQueue
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327769) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327773)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1327777)] = PaneManagerContextEditor.AttachDrive(1327781);
        disposeMethod[PaneManagerContextEditor.SaveLine(1327789)] = PaneManagerContextEditor.AttachDrive(1327793);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78546);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form with flag 1327801 and length 1327805. The first slot uses 1327809 and 1327813
    /// and the second uses 1327821 and 1327825, with 78573 for AddAspect.
    /// </summary>
    public static RegistryEditor RegisterPlugin
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327801) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327805)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1327809)] = PaneManagerContextEditor.AttachDrive(1327813);
        disposeMethod[PaneManagerContextEditor.SaveLine(1327821)] = PaneManagerContextEditor.AttachDrive(1327825);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78573);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Two-slot form: flag 1327833, length 1327837, pairs 1327841 and 1327845, then 1327853 and
    /// 1327857, and AddAspect 78600.
    /// </summary>
    public static RegistryEditor AddMenu
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327833) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327837)];
        disposeMethod[PaneManagerContextEditor.SaveLine(1327841)] = PaneManagerContextEditor.AttachDrive(1327845);
        // The array reaches the FormCollection only after both writes, so an exception from either
        // write leaves no partly built RegistryEditor behind.
        disposeMethod[PaneManagerContextEditor.SaveLine(1327853)] = PaneManagerContextEditor.AttachDrive(1327857);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78600);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form with 1327865, 1327869 and 1327873, and AddAspect from 78627.
    /// </summary>
    public static RegistryEditor HideAction
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327865) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327869)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327873);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78627);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag comes from 1327906, the length from 1327910 and the fill from 1327914. AddAspect
    /// comes from 78656.
    /// </summary>
    public static RegistryEditor DeploySymbol
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327906) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327910)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327914);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78656);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// Uses 1327947, 1327951 and 1327955 for the FormCollection and 78685 for AddAspect.
    /// </summary>
    public static RegistryEditor HideDockingPane
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327947) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327951)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327955);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78685);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// ToggleDatabase form: 1327988 for the flag, 1327992 for the length, 1327996 for the fill, and
    /// 78714 for AddAspect.
    /// </summary>
    public static RegistryEditor ExitPlugin
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1327988) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1327992)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1327996);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78714);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The flag and length come from 1328029 and 1328033, the fill from 1328037, and AddAspect from
    /// 78743.
    /// </summary>
    public static RegistryEditor HideNode
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1328029) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1328033)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1328037);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78743);
        connectionOpener.QuoteComponent = formCollection;
        return new RegistryEditor(connectionOpener);
      }
    }

    /// <summary>
    /// The last preset, built like the other ToggleDatabase getters from 1328070, 1328074 and
    /// 1328078, with 78772 for AddAspect.
    /// </summary>
    public static RegistryEditor ConnectControl
    {
      get
      {
        FormCollection formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1328070) != 0);
        double[] disposeMethod = new double[PaneManagerContextEditor.SaveLine(1328074)];
        PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1328078);
        formCollection.DisposeMethod = disposeMethod;
        ResourceCollection connectionOpener = new ResourceCollection();
        connectionOpener.AddAspect = IconConverterContextEditor.NavigateXmlFile(78772);
        connectionOpener.QuoteComponent = formCollection;
        // As in every getter, the new RegistryEditor goes straight to the caller and is not kept
        // anywhere.
        return new RegistryEditor(connectionOpener);
      }
    }
  }
}
