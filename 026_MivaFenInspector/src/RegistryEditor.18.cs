/*
 * Defines static RegistryEditor factories that each build a fresh instance from values fetched by
 * number. Every getter follows one path: it builds a FormCollection from a flag taken from one
 * SaveLine lookup, sizes a double array from a second lookup, fills the array, and hands it to
 * DisposeMethod. A ResourceCollection carrying that FormCollection and a NavigateXmlFile result is
 * then passed to the RegistryEditor constructor. The getters differ only in their numeric
 * arguments and in how the array is filled: one ToggleDatabase call, or one or two AttachDrive
 * results written at looked-up indices. No field or cache is kept, so every read allocates new
 * objects.
 */
namespace MivaFen.Inspector;

public partial class RegistryEditor : ProcessResolver
{
    /// <summary>
    /// Each read runs the whole getter again and ends in a target-typed new, so two reads of this
    /// property return two distinct RegistryEditor references. This getter is the first of the
    /// ToggleDatabase variant, in which the array is filled by one call rather than by indexed
    /// stores.
    /// </summary>
    public static RegistryEditor RegisterView
    {
        // No lock or shared state is touched in this body; everything it builds is created locally
        // and reachable only through the returned RegistryEditor.
        get
        {
            // The int from SaveLine is turned into the constructor's bool by comparing it with
            // zero. A result of 0 gives false, and any other value, for example 1 or -3, gives
            // true.
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334047) != 0);
            // The array length comes from a lookup rather than a literal. A result of 0 yields an
            // empty array, and a negative result makes the allocation throw OverflowException
            // before any other object in this getter exists.
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334051)];
            // The array is filled in one call that receives the array and a number, instead of by
            // element stores here. Arrays are passed by reference, so anything ToggleDatabase
            // writes into it is visible through disposeMethod on the next line.
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334055);
            // The array is attached only after it has been filled, so the setter sees the final
            // contents whatever it does with the value on assignment.
            formCollection.DisposeMethod = disposeMethod;
            // The object initializer sets AddAspect and QuoteComponent after ResourceCollection's
            // parameterless constructor runs, and only then is the finished collection passed to
            // RegistryEditor. The NavigateXmlFile argument rises by 27 from each getter to the
            // next, 83059 here and 83086 in ReplacePage, ending at 84328 in FormatPage.
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83059),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// This getter has the same shape as RegisterView but fills the array with two explicit stores
    /// instead of ToggleDatabase. Its lookup numbers, 1334088 through 1334112, follow on from
    /// RegisterView's without overlapping them.
    /// </summary>
    public static RegistryEditor ReplacePage
    {
        get
        {
            // The flag is derived exactly as in RegisterView: zero gives false and anything else
            // gives true.
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334088) != 0);
            // The length must exceed both indices used below; otherwise the first store that is
            // out of range throws IndexOutOfRangeException and the getter returns nothing.
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334092)];
            // Within this assignment C# evaluates the index lookup first, then the AttachDrive
            // call, then performs the store. The index call therefore always precedes the value
            // call.
            disposeMethod[PaneManagerContextEditor.SaveLine(1334096)] = PaneManagerContextEditor.AttachDrive(1334100);
            // This store runs after the one above. If both index lookups return the same value,
            // this value overwrites the first. Elements never written keep the default 0.0: with
            // length 3 and indices 0 and 2, element 1 stays 0.0.
            disposeMethod[PaneManagerContextEditor.SaveLine(1334108)] = PaneManagerContextEditor.AttachDrive(1334112);
            // DisposeMethod receives the array only after both stores, so it never sees a
            // half-filled array from this getter.
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83086),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// This getter uses the two-store variant with the same steps as ReplacePage. Only the lookup
    /// numbers differ, starting at 1334120.
    /// </summary>
    public static RegistryEditor UpdateMemory
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334120) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334124)];
            // The index and value calls use different numbers: the index comes from SaveLine and
            // the stored double from AttachDrive.
            disposeMethod[PaneManagerContextEditor.SaveLine(1334128)] = PaneManagerContextEditor.AttachDrive(1334132);
            // The second store's numbers each sit above the first store's. The order of the two
            // statements decides which value wins if the indices coincide.
            disposeMethod[PaneManagerContextEditor.SaveLine(1334140)] = PaneManagerContextEditor.AttachDrive(1334144);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83113),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// This getter uses the ToggleDatabase variant and has the same structure as RegisterView. Its
    /// distinct lookup numbers are its only difference.
    /// </summary>
    public static RegistryEditor CheckXmlFile
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334152) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334156)];
            // The single fill call means the number of elements written here depends entirely on
            // ToggleDatabase, not on the indices chosen in this file.
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334160);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83140),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. It builds a new FormCollection, array and ResourceCollection on
    /// every read, like every other getter here.
    /// </summary>
    public static RegistryEditor UncheckServer
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334193) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334197)];
            // Any element ToggleDatabase does not write keeps 0.0, the default value of a freshly
            // allocated double array.
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334201);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83167),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. Its numbers begin at 1334234, continuing the rising sequence used
    /// through this file.
    /// </summary>
    public static RegistryEditor UncheckStream
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334234) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334238)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334242);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83194),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. The FormCollection flag, the array length and the fill each use
    /// their own lookup number.
    /// </summary>
    public static RegistryEditor CloneTemplate
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334275) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334279)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334283);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83221),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, paired with NavigateXmlFile(83248) for its AddAspect value.
    /// </summary>
    public static RegistryEditor BatchBuildImage
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334316) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334320)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334324);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83248),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// This is the only getter in this file that writes a single AttachDrive value. Every other
    /// element keeps 0.0.
    /// </summary>
    public static RegistryEditor CleanPage
    {
        get
        {
            // The flag is computed the same way as elsewhere, from lookup 1334357.
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334357) != 0);
            // A length lookup of 0 here would make the single store below throw
            // IndexOutOfRangeException.
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334361)];
            // This store needs the index lookup to fall within the array. For example, with length
            // 1 the index must be 0 for the store to succeed.
            disposeMethod[PaneManagerContextEditor.SaveLine(1334365)] = PaneManagerContextEditor.AttachDrive(1334369);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83275),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// This getter uses the two-store variant and follows CleanPage. The value stored through
    /// AttachDrive is a double, matching the array's element type.
    /// </summary>
    public static RegistryEditor DetachDrive
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334377) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334381)];
            // The index is evaluated before the value call, so the SaveLine call always precedes
            // its AttachDrive call.
            disposeMethod[PaneManagerContextEditor.SaveLine(1334385)] = PaneManagerContextEditor.AttachDrive(1334389);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334397)] = PaneManagerContextEditor.AttachDrive(1334401);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83302),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. Its two positions are written in statement order, first the one from
    /// lookup 1334417 and then the one from 1334429.
    /// </summary>
    public static RegistryEditor FormatProject
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334409) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334413)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334417)] = PaneManagerContextEditor.AttachDrive(1334421);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334429)] = PaneManagerContextEditor.AttachDrive(1334433);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83329),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant with its own numbers starting at 1334441. The structure is identical to
    /// DetachDrive.
    /// </summary>
    public static RegistryEditor DisconnectDockingPane
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334441) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334445)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334449)] = PaneManagerContextEditor.AttachDrive(1334453);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334461)] = PaneManagerContextEditor.AttachDrive(1334465);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83356),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. Positions not named by either index lookup keep 0.0.
    /// </summary>
    public static RegistryEditor DisconnectWindow
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334473) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334477)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334481)] = PaneManagerContextEditor.AttachDrive(1334485);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334493)] = PaneManagerContextEditor.AttachDrive(1334497);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83383),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. After DisconnectWindow, the file switches back to filling the array
    /// with a single call.
    /// </summary>
    public static RegistryEditor ReplaceWindow
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334505) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334509)];
            // The array reference passed here is the same one assigned to DisposeMethod on the
            // next line, so contents written by this call travel with it.
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334513);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83410),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, started from lookup 1334546.
    /// </summary>
    public static RegistryEditor DeployMemory
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334546) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334550)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334554);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83437),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. A length lookup smaller than either index plus one makes construction
    /// fail before the RegistryEditor is created.
    /// </summary>
    public static RegistryEditor OpenBuilder
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334587) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334591)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334595)] = PaneManagerContextEditor.AttachDrive(1334599);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334607)] = PaneManagerContextEditor.AttachDrive(1334611);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83464),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. It has the same order of calls as OpenBuilder: flag, length, then index
    /// and value for each store.
    /// </summary>
    public static RegistryEditor ListWindow
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334619) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334623)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334627)] = PaneManagerContextEditor.AttachDrive(1334631);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334639)] = PaneManagerContextEditor.AttachDrive(1334643);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83491),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant, paired with NavigateXmlFile(83518).
    /// </summary>
    public static RegistryEditor SearchToolbar
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334651) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334655)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334659)] = PaneManagerContextEditor.AttachDrive(1334663);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334671)] = PaneManagerContextEditor.AttachDrive(1334675);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83518),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. Its fill depends only on the array and the number 1334691.
    /// </summary>
    public static RegistryEditor SearchVector
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334683) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334687)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334691);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83545),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. Reading this property twice repeats every lookup and fill call.
    /// </summary>
    public static RegistryEditor SearchCommand
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334724) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334728)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334732);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83572),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. It is built exactly as RegisterView, with its own numbers.
    /// </summary>
    public static RegistryEditor CheckDockingPane
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334765) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334769)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334773);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83599),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, starting from lookup 1334806.
    /// </summary>
    public static RegistryEditor ReplaceGroup
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334806) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334810)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334814);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83626),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. If the two index lookups return equal values, only the 1334871 value
    /// remains at that position.
    /// </summary>
    public static RegistryEditor UpdateQueue
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334847) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334851)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334855)] = PaneManagerContextEditor.AttachDrive(1334859);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334867)] = PaneManagerContextEditor.AttachDrive(1334871);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83653),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. The second store happens after the first, so its value takes that
    /// position if the two indices coincide.
    /// </summary>
    public static RegistryEditor SortIcon
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334879) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334883)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334887)] = PaneManagerContextEditor.AttachDrive(1334891);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334899)] = PaneManagerContextEditor.AttachDrive(1334903);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83680),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. The array's length decides which indices are valid, and each store is
    /// range-checked by the runtime.
    /// </summary>
    public static RegistryEditor CloseNode
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334911) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334915)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1334919)] = PaneManagerContextEditor.AttachDrive(1334923);
            disposeMethod[PaneManagerContextEditor.SaveLine(1334931)] = PaneManagerContextEditor.AttachDrive(1334935);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83707),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, paired with NavigateXmlFile(83734).
    /// </summary>
    public static RegistryEditor LoadDeployment
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334943) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334947)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334951);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83734),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. No state is carried over from earlier getters; every object here is
    /// new.
    /// </summary>
    public static RegistryEditor PublishConnection
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1334984) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1334988)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1334992);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83761),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, started from lookup 1335025.
    /// </summary>
    public static RegistryEditor LoadAspect
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335025) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335029)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335033);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83788),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. Both AttachDrive results are doubles written directly into the looked-up
    /// positions.
    /// </summary>
    public static RegistryEditor EnableControl
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335066) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335070)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335074)] = PaneManagerContextEditor.AttachDrive(1335078);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335086)] = PaneManagerContextEditor.AttachDrive(1335090);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83815),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. The FormCollection gets the array only after the fill call returns.
    /// </summary>
    public static RegistryEditor GenerateToolbox
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335098) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335102)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335106);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83842),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, paired with NavigateXmlFile(83869).
    /// </summary>
    public static RegistryEditor QuotePage
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335139) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335143)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335147);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83869),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. A zero-length array is still passed to the fill call and assigned as
    /// is.
    /// </summary>
    public static RegistryEditor FindComponent
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335180) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335184)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335188);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83896),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, started from lookup 1335221.
    /// </summary>
    public static RegistryEditor ToggleTemplate
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335221) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335225)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335229);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83923),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. It is structurally identical to the getters around it and differs
    /// only in its numbers.
    /// </summary>
    public static RegistryEditor JoinReference
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335262) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335266)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335270);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83950),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, paired with NavigateXmlFile(83977).
    /// </summary>
    public static RegistryEditor AddTextFile
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335303) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335307)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335311);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(83977),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. It is the last of a run of single-call fills before the two-store
    /// getters resume.
    /// </summary>
    public static RegistryEditor UpdateToolbar
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335344) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335348)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335352);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84004),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. Each of its stores evaluates index then value, in that order.
    /// </summary>
    public static RegistryEditor ExitStub
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335385) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335389)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335393)] = PaneManagerContextEditor.AttachDrive(1335397);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335405)] = PaneManagerContextEditor.AttachDrive(1335409);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84031),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant, started from lookup 1335417.
    /// </summary>
    public static RegistryEditor JoinQueue
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335417) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335421)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335425)] = PaneManagerContextEditor.AttachDrive(1335429);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335437)] = PaneManagerContextEditor.AttachDrive(1335441);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84058),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. Unwritten positions keep 0.0, and an out-of-range index throws before
    /// DisposeMethod is set.
    /// </summary>
    public static RegistryEditor ExtractSymbol
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335449) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335453)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335457)] = PaneManagerContextEditor.AttachDrive(1335461);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335469)] = PaneManagerContextEditor.AttachDrive(1335473);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84085),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant, paired with NavigateXmlFile(84112).
    /// </summary>
    public static RegistryEditor OrderContext
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335481) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335485)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335489)] = PaneManagerContextEditor.AttachDrive(1335493);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335501)] = PaneManagerContextEditor.AttachDrive(1335505);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84112),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, started from lookup 1335513.
    /// </summary>
    public static RegistryEditor RebuildForm
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335513) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335517)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335521);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84139),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant. Every read produces a distinct RegistryEditor, like every property
    /// here.
    /// </summary>
    public static RegistryEditor HideEditor
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335554) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335558)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335562);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84166),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// ToggleDatabase variant, paired with NavigateXmlFile(84193).
    /// </summary>
    public static RegistryEditor ShowPlugin
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335595) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335599)];
            PaneManagerContextEditor.ToggleDatabase(disposeMethod, 1335603);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84193),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. The later store overwrites the earlier one if both index lookups agree.
    /// </summary>
    public static RegistryEditor BatchBuildConnection
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335636) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335640)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335644)] = PaneManagerContextEditor.AttachDrive(1335648);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335656)] = PaneManagerContextEditor.AttachDrive(1335660);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84220),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant, started from lookup 1335668.
    /// </summary>
    public static RegistryEditor DisableBitmap
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335668) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335672)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335676)] = PaneManagerContextEditor.AttachDrive(1335680);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335688)] = PaneManagerContextEditor.AttachDrive(1335692);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84247),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant. It follows the same order as the others: flag, length, two stores,
    /// assignment and wrapping.
    /// </summary>
    public static RegistryEditor ExitPane
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335700) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335704)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335708)] = PaneManagerContextEditor.AttachDrive(1335712);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335720)] = PaneManagerContextEditor.AttachDrive(1335724);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84274),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// Two-store variant, paired with NavigateXmlFile(84301).
    /// </summary>
    public static RegistryEditor CleanBuilder
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335732) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335736)];
            disposeMethod[PaneManagerContextEditor.SaveLine(1335740)] = PaneManagerContextEditor.AttachDrive(1335744);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335752)] = PaneManagerContextEditor.AttachDrive(1335756);
            formCollection.DisposeMethod = disposeMethod;
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84301),
                QuoteComponent = formCollection
            });
        }
    }

    /// <summary>
    /// This is the last factory in this file and uses the two-store variant. Its
    /// NavigateXmlFile(84328) closes the sequence that rises by 27 from RegisterView's 83059.
    /// </summary>
    public static RegistryEditor FormatPage
    {
        get
        {
            var formCollection = new FormCollection(PaneManagerContextEditor.SaveLine(1335764) != 0);
            var disposeMethod = new double[PaneManagerContextEditor.SaveLine(1335768)];
            // The first store runs before the second. The 1335788 value is written last.
            disposeMethod[PaneManagerContextEditor.SaveLine(1335772)] = PaneManagerContextEditor.AttachDrive(1335776);
            disposeMethod[PaneManagerContextEditor.SaveLine(1335784)] = PaneManagerContextEditor.AttachDrive(1335788);
            formCollection.DisposeMethod = disposeMethod;
            // The finished ResourceCollection passes to the RegistryEditor constructor exactly as
            // in every other getter.
            return new(new ResourceCollection
            {
                AddAspect = IconConverterContextEditor.NavigateXmlFile(84328),
                QuoteComponent = formCollection
            });
        }
    }
}
