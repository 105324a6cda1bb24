/*
 * Exposes static properties, each of which builds and returns a new RegistryEditor preset. Every
 * getter follows one path. It creates a FormCollection whose boolean argument comes from a
 * PaneManagerContextEditor.SaveLine lookup. It sizes a double array from another lookup and fills
 * it, either by storing AttachDrive results at looked-up indexes or by handing the array to
 * ToggleDatabase. It then attaches the array as DisposeMethod and wraps the settings and an
 * IconConverterContextEditor.NavigateXmlFile result in a ResourceCollection, which goes to the
 * protected constructor. The getters keep no static fields and cache nothing, so each read runs
 * all of these calls again and yields a distinct object.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Provide a default initialization to <see cref="RegistryEditor"/> derived class
        /// </summary>
        /// <param name="lineAvailable">An instance of <see cref="ResourceCollection"/> containing data that will be passed to this object</param>
        protected RegistryEditor(ResourceCollection lineAvailable) : base(lineAvailable) { }

        /// <summary>
        /// Two-slot preset: exactly two store statements write into the array, and any further
        /// elements keep their default 0.0. If both index lookups return the same value, only one
        /// element ends up set.
        /// </summary>
        public static RegistryEditor DetachRegistry
        {
            get
            {
                // SaveLine's result is compared with zero, so any nonzero value, positive or
                // negative, gives true, and only zero gives false.
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1301853) != 0);
                FormCollection target = settings;
                // The array length comes from a lookup. A negative value makes the array creation
                // throw OverflowException. Zero gives an empty array, and the stores below then
                // cannot succeed.
                double[] values = new double[PaneManagerContextEditor.SaveLine(1301857)];
                // C# evaluates the index lookup, then AttachDrive, and only then checks the index
                // against the array length. So AttachDrive still runs before an
                // IndexOutOfRangeException is thrown for an index at or beyond the length.
                values[PaneManagerContextEditor.SaveLine(1301861)] = PaneManagerContextEditor.AttachDrive(1301865);
                // If this index equals the one above, this store overwrites the earlier value. For
                // example, a length of 3 with indexes 0 and 2 leaves element 1 at 0.0.
                values[PaneManagerContextEditor.SaveLine(1301873)] = PaneManagerContextEditor.AttachDrive(1301877);
                // The array is attached after both stores, so DisposeMethod receives it already
                // filled. Because the array was created in this getter, no other read shares it.
                target.DisposeMethod = values;
                // A fresh ResourceCollection is built with its parameterless constructor and
                // filled through two setters before it reaches the constructor.
                ResourceCollection resources = new ResourceCollection();
                // resources.AddAspect names the ResourceCollection member, not this class's static
                // AddAspect property, because it is reached through the resources instance.
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(57997);
                // The constructor is protected and forwards the collection to ProcessResolver.
                // Outside code not derived from RegistryEditor cannot call it, so such code
                // obtains instances through static getters like this one.
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Same two-slot path as DetachRegistry with its own lookup arguments. Each read allocates
        /// new objects, so code that needs this preset repeatedly in a loop can keep one result in
        /// a local.
        /// </summary>
        public static RegistryEditor ResolveNetwork
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1301885) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1301889)];
                values[PaneManagerContextEditor.SaveLine(1301893)] = PaneManagerContextEditor.AttachDrive(1301897);
                values[PaneManagerContextEditor.SaveLine(1301905)] = PaneManagerContextEditor.AttachDrive(1301909);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58030);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Reading this property twice gives two different objects. Object.ReferenceEquals on the
        /// results is false, and changing one instance's settings leaves the other untouched.
        /// </summary>
        public static RegistryEditor ViewVector
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1301917) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1301921)];
                // AttachDrive's result must be implicitly convertible to double for this store to
                // compile. Any conversion happens here, at the store.
                values[PaneManagerContextEditor.SaveLine(1301925)] = PaneManagerContextEditor.AttachDrive(1301929);
                values[PaneManagerContextEditor.SaveLine(1301937)] = PaneManagerContextEditor.AttachDrive(1301941);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58071);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// The getter runs several lookups. A debugger that evaluates properties, for example in a
        /// watch window, executes all of them each time it shows this value.
        /// </summary>
        public static RegistryEditor LoadReference
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1301949) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1301953)];
                values[PaneManagerContextEditor.SaveLine(1301957)] = PaneManagerContextEditor.AttachDrive(1301961);
                values[PaneManagerContextEditor.SaveLine(1301969)] = PaneManagerContextEditor.AttachDrive(1301973);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58112);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// This static property shares its name with the ResourceCollection member set at the end
        /// of the getter. resources.QuoteComponent there is the instance member, so the getter does
        /// not call itself recursively.
        /// </summary>
        public static RegistryEditor QuoteComponent
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1301981) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1301985)];
                values[PaneManagerContextEditor.SaveLine(1301989)] = PaneManagerContextEditor.AttachDrive(1301993);
                values[PaneManagerContextEditor.SaveLine(1302001)] = PaneManagerContextEditor.AttachDrive(1302005);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58149);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Unlike the two-slot presets, this one hands the whole array to ToggleDatabase instead of
        /// storing individual elements here.
        /// </summary>
        public static RegistryEditor ChangeDomain
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302013) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302017)];
                // The array reference is passed, so any elements ToggleDatabase writes are already
                // in place when the array is stored below. Elements it leaves alone stay 0.0, and
                // with a zero length there is nothing to write.
                PaneManagerContextEditor.ToggleDatabase(values, 1302021);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58184);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. Exceptions from any lookup, such as an out-of-range index, propagate
        /// out of the getter, and no RegistryEditor is returned.
        /// </summary>
        public static RegistryEditor CleanComponent
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302054) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302058)];
                values[PaneManagerContextEditor.SaveLine(1302062)] = PaneManagerContextEditor.AttachDrive(1302066);
                values[PaneManagerContextEditor.SaveLine(1302074)] = PaneManagerContextEditor.AttachDrive(1302078);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58225);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. Calls run strictly top to bottom: flag lookup, length lookup, two index
        /// and value pairs, then NavigateXmlFile. Any side effects of those helpers therefore occur
        /// in that order on every read.
        /// </summary>
        public static RegistryEditor ClearResource
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302086) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302090)];
                values[PaneManagerContextEditor.SaveLine(1302094)] = PaneManagerContextEditor.AttachDrive(1302098);
                values[PaneManagerContextEditor.SaveLine(1302106)] = PaneManagerContextEditor.AttachDrive(1302110);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58272);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. The index lookups, not the order of the store lines, decide positions:
        /// with length 2 and indexes 1 then 0, the second AttachDrive result lands in element 0 and
        /// the first in element 1.
        /// </summary>
        public static RegistryEditor ResolveImage
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302118) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302122)];
                values[PaneManagerContextEditor.SaveLine(1302126)] = PaneManagerContextEditor.AttachDrive(1302130);
                values[PaneManagerContextEditor.SaveLine(1302138)] = PaneManagerContextEditor.AttachDrive(1302142);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58305);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset like ChangeDomain. The length lookup happens before ToggleDatabase
        /// runs, and arrays cannot be resized, so ToggleDatabase can change only the contents.
        /// </summary>
        public static RegistryEditor SelectIcon
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302150) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302154)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302158);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58338);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. The FormCollection is created before ToggleDatabase runs, but the
        /// array is attached only after it returns.
        /// </summary>
        public static RegistryEditor SaveDevice
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302191) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302195)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302199);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58375);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. If ToggleDatabase throws, the exception leaves the getter and the
        /// settings built so far are discarded.
        /// </summary>
        public static RegistryEditor ExtractStub
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302232) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302236)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302240);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58418);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. Each read allocates four new objects: the FormCollection, the double
        /// array, the ResourceCollection and the returned RegistryEditor.
        /// </summary>
        public static RegistryEditor AddAssembly
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302273) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302277)];
                values[PaneManagerContextEditor.SaveLine(1302281)] = PaneManagerContextEditor.AttachDrive(1302285);
                values[PaneManagerContextEditor.SaveLine(1302293)] = PaneManagerContextEditor.AttachDrive(1302297);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58463);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. The array ToggleDatabase receives is the same object stored in
        /// DisposeMethod; this getter makes no copy.
        /// </summary>
        public static RegistryEditor AttachCommand
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302305) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302309)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302313);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58494);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// One-slot preset: only one element is stored here. With a looked-up length of 4 and index
        /// 2, elements 0, 1 and 3 keep 0.0.
        /// </summary>
        public static RegistryEditor FormatTeltanex
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302346) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302350)];
                // This single store still runs AttachDrive before the bounds check, so an
                // out-of-range index fails only after that call.
                values[PaneManagerContextEditor.SaveLine(1302354)] = PaneManagerContextEditor.AttachDrive(1302358);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58525);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// One-slot preset. An index equal to the length, for example index 1 into a length-1
        /// array, throws IndexOutOfRangeException after AttachDrive has run.
        /// </summary>
        public static RegistryEditor LoadCommand
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302366) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302370)];
                values[PaneManagerContextEditor.SaveLine(1302374)] = PaneManagerContextEditor.AttachDrive(1302378);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58574);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// One-slot preset. If the length lookup returns 1 and the index lookup returns 0, the
        /// array holds exactly the single AttachDrive value.
        /// </summary>
        public static RegistryEditor IncreaseDockingPane
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302386) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302390)];
                values[PaneManagerContextEditor.SaveLine(1302394)] = PaneManagerContextEditor.AttachDrive(1302398);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58625);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// One-slot preset. The boolean passed to FormCollection is true for any nonzero lookup
        /// result, so a result of -1 also gives true.
        /// </summary>
        public static RegistryEditor CheckAddin
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302406) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302410)];
                values[PaneManagerContextEditor.SaveLine(1302414)] = PaneManagerContextEditor.AttachDrive(1302418);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58670);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. Four SaveLine calls (flag, length and two indexes) and two AttachDrive
        /// calls run before NavigateXmlFile, in source order.
        /// </summary>
        public static RegistryEditor NavigateAssembly
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302426) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302430)];
                values[PaneManagerContextEditor.SaveLine(1302434)] = PaneManagerContextEditor.AttachDrive(1302438);
                values[PaneManagerContextEditor.SaveLine(1302446)] = PaneManagerContextEditor.AttachDrive(1302450);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58717);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. The resulting RegistryEditor is returned directly and not stored
        /// anywhere in this class, so the caller holds the only reference this getter creates.
        /// </summary>
        public static RegistryEditor FreeActivator
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302458) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302462)];
                values[PaneManagerContextEditor.SaveLine(1302466)] = PaneManagerContextEditor.AttachDrive(1302470);
                values[PaneManagerContextEditor.SaveLine(1302478)] = PaneManagerContextEditor.AttachDrive(1302482);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58772);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// One-slot preset. A zero length from the lookup makes the single store throw
        /// IndexOutOfRangeException, since an empty array has no valid index.
        /// </summary>
        public static RegistryEditor ExtractTemplate
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302490) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302494)];
                values[PaneManagerContextEditor.SaveLine(1302498)] = PaneManagerContextEditor.AttachDrive(1302502);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58827);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// One-slot preset. Each read repeats the NavigateXmlFile call, so the AddAspect value is
        /// fetched anew rather than reused from an earlier read.
        /// </summary>
        public static RegistryEditor OpenQueue
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302510) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302514)];
                values[PaneManagerContextEditor.SaveLine(1302518)] = PaneManagerContextEditor.AttachDrive(1302522);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58884);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. Stored values are whatever AttachDrive returns, converted to double; if
        /// it returns an integer such as 5, the element holds 5.0.
        /// </summary>
        public static RegistryEditor TestOutline
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302530) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302534)];
                values[PaneManagerContextEditor.SaveLine(1302538)] = PaneManagerContextEditor.AttachDrive(1302542);
                values[PaneManagerContextEditor.SaveLine(1302550)] = PaneManagerContextEditor.AttachDrive(1302554);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58935);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. A negative length from the lookup throws OverflowException before
        /// ToggleDatabase is ever called.
        /// </summary>
        public static RegistryEditor ExtractOutline
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302562) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302566)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302570);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(58988);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// One-slot preset. DisposeMethod is assigned once, after the only store, so the element
        /// written here is already in the array it receives.
        /// </summary>
        public static RegistryEditor ExitImage
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302603) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302607)];
                values[PaneManagerContextEditor.SaveLine(1302611)] = PaneManagerContextEditor.AttachDrive(1302615);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59041);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Renaming this static property does not affect resources.AddAspect below, which belongs
        /// to ResourceCollection. Renaming that ResourceCollection member would require changing
        /// the matching line in every getter.
        /// </summary>
        public static RegistryEditor AddAspect
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302623) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302627)];
                values[PaneManagerContextEditor.SaveLine(1302631)] = PaneManagerContextEditor.AttachDrive(1302635);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59068);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// One-slot preset. Like every getter here it takes no parameters, so its result depends
        /// only on what the helper calls return.
        /// </summary>
        public static RegistryEditor DeployNode
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302643) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302647)];
                values[PaneManagerContextEditor.SaveLine(1302651)] = PaneManagerContextEditor.AttachDrive(1302655);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59095);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. Any return value of ToggleDatabase is ignored, so its only effect
        /// this getter sees is through the array it receives.
        /// </summary>
        public static RegistryEditor TestSelection
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302663) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302667)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302671);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59122);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. Its shape matches TestSelection and AttachBitmap and differs only
        /// in the integer arguments passed to the helpers.
        /// </summary>
        public static RegistryEditor QuoteWindow
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302704) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302708)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302712);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59149);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. The array is sized by the lookup independently of what
        /// ToggleDatabase writes, and any write by ToggleDatabase beyond that length would throw
        /// inside ToggleDatabase.
        /// </summary>
        public static RegistryEditor AttachBitmap
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302745) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302749)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302753);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59176);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. Adding a third stored element needs a third store whose index lies
        /// below the looked-up length; otherwise every read fails with IndexOutOfRangeException.
        /// </summary>
        public static RegistryEditor PublishPane
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302786) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302790)];
                values[PaneManagerContextEditor.SaveLine(1302794)] = PaneManagerContextEditor.AttachDrive(1302798);
                values[PaneManagerContextEditor.SaveLine(1302806)] = PaneManagerContextEditor.AttachDrive(1302810);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59203);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. The flag and the array together form its FormCollection, which is the
        /// only value placed in QuoteComponent.
        /// </summary>
        public static RegistryEditor BatchBuildNetwork
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302818) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302822)];
                values[PaneManagerContextEditor.SaveLine(1302826)] = PaneManagerContextEditor.AttachDrive(1302830);
                values[PaneManagerContextEditor.SaveLine(1302838)] = PaneManagerContextEditor.AttachDrive(1302842);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59230);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. The getter writes no static field, so reading it leaves later reads of
        /// other presets unaffected, apart from whatever the helpers themselves do.
        /// </summary>
        public static RegistryEditor AddStub
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302850) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302854)];
                values[PaneManagerContextEditor.SaveLine(1302858)] = PaneManagerContextEditor.AttachDrive(1302862);
                values[PaneManagerContextEditor.SaveLine(1302870)] = PaneManagerContextEditor.AttachDrive(1302874);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59257);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. If the length lookup yields 2 and both index lookups yield 0, element 0
        /// ends up with the second AttachDrive value and element 1 stays 0.0.
        /// </summary>
        public static RegistryEditor DetachClient
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302882) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302886)];
                values[PaneManagerContextEditor.SaveLine(1302890)] = PaneManagerContextEditor.AttachDrive(1302894);
                values[PaneManagerContextEditor.SaveLine(1302902)] = PaneManagerContextEditor.AttachDrive(1302906);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59284);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. The array reference is passed by value, so if ToggleDatabase
        /// assigns a new array to its own parameter, DisposeMethod here still receives the original
        /// array.
        /// </summary>
        public static RegistryEditor ViewPane
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302914) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302918)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302922);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59311);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. It calls SaveLine only twice, for the flag and the length,
        /// compared with four times in the two-slot presets.
        /// </summary>
        public static RegistryEditor ListControl
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302955) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1302959)];
                PaneManagerContextEditor.ToggleDatabase(values, 1302963);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59338);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. The returned RegistryEditor is built around a ResourceCollection
        /// that no other read shares.
        /// </summary>
        public static RegistryEditor ExtractSelection
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1302996) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303000)];
                PaneManagerContextEditor.ToggleDatabase(values, 1303004);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59365);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. AttachDrive is called twice per read, once for each stored element, so
        /// its cost is paid on every access.
        /// </summary>
        public static RegistryEditor SavePage
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303037) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303041)];
                values[PaneManagerContextEditor.SaveLine(1303045)] = PaneManagerContextEditor.AttachDrive(1303049);
                values[PaneManagerContextEditor.SaveLine(1303057)] = PaneManagerContextEditor.AttachDrive(1303061);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59392);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. Each stored index must lie between 0 and the looked-up length minus
        /// one; for a length of 2, only 0 and 1 are valid.
        /// </summary>
        public static RegistryEditor AddMethod
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303069) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303073)];
                values[PaneManagerContextEditor.SaveLine(1303077)] = PaneManagerContextEditor.AttachDrive(1303081);
                values[PaneManagerContextEditor.SaveLine(1303089)] = PaneManagerContextEditor.AttachDrive(1303093);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59419);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. The constructor receives resources after both setters have run, so
        /// ProcessResolver's constructor sees AddAspect and QuoteComponent already assigned.
        /// </summary>
        public static RegistryEditor SaveEmulator
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303101) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303105)];
                values[PaneManagerContextEditor.SaveLine(1303109)] = PaneManagerContextEditor.AttachDrive(1303113);
                values[PaneManagerContextEditor.SaveLine(1303121)] = PaneManagerContextEditor.AttachDrive(1303125);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59446);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. The getter never reads settings or target back, so none of
        /// FormCollection's getters take part in building the preset.
        /// </summary>
        public static RegistryEditor FindIcon
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303133) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303137)];
                values[PaneManagerContextEditor.SaveLine(1303141)] = PaneManagerContextEditor.AttachDrive(1303145);
                values[PaneManagerContextEditor.SaveLine(1303153)] = PaneManagerContextEditor.AttachDrive(1303157);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59473);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. A zero length gives ToggleDatabase an empty array, which holds no
        /// elements for it to fill.
        /// </summary>
        public static RegistryEditor ProcessControl
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303165) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303169)];
                PaneManagerContextEditor.ToggleDatabase(values, 1303173);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59500);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. Within a read, ToggleDatabase always runs before NavigateXmlFile,
        /// and this getter fixes that order.
        /// </summary>
        public static RegistryEditor EditView
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303206) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303210)];
                PaneManagerContextEditor.ToggleDatabase(values, 1303214);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59527);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Array-handoff preset. The flag lookup happens before the array exists, so the flag
        /// cannot depend on anything ToggleDatabase writes.
        /// </summary>
        public static RegistryEditor PublishBookmark
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303247) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303251)];
                PaneManagerContextEditor.ToggleDatabase(values, 1303255);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59554);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. With a length of 5 and indexes 1 and 3, elements 0, 2 and 4 stay 0.0 in
        /// the stored array.
        /// </summary>
        public static RegistryEditor PublishProcess
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303288) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303292)];
                values[PaneManagerContextEditor.SaveLine(1303296)] = PaneManagerContextEditor.AttachDrive(1303300);
                values[PaneManagerContextEditor.SaveLine(1303308)] = PaneManagerContextEditor.AttachDrive(1303312);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59581);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset. The only construction in this getter is of RegistryEditor itself, so
        /// the returned object is never a derived type.
        /// </summary>
        public static RegistryEditor SortRegistry
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303320) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303324)];
                values[PaneManagerContextEditor.SaveLine(1303328)] = PaneManagerContextEditor.AttachDrive(1303332);
                values[PaneManagerContextEditor.SaveLine(1303340)] = PaneManagerContextEditor.AttachDrive(1303344);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59608);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }

        /// <summary>
        /// Two-slot preset, like the first one. A new preset would copy one of the three shapes
        /// (two stores, one store, or ToggleDatabase) and supply its own lookup arguments.
        /// </summary>
        public static RegistryEditor CloseSolution
        {
            get
            {
                FormCollection settings = new FormCollection(PaneManagerContextEditor.SaveLine(1303352) != 0);
                FormCollection target = settings;
                double[] values = new double[PaneManagerContextEditor.SaveLine(1303356)];
                values[PaneManagerContextEditor.SaveLine(1303360)] = PaneManagerContextEditor.AttachDrive(1303364);
                values[PaneManagerContextEditor.SaveLine(1303372)] = PaneManagerContextEditor.AttachDrive(1303376);
                target.DisposeMethod = values;
                ResourceCollection resources = new ResourceCollection();
                resources.AddAspect = IconConverterContextEditor.NavigateXmlFile(59635);
                resources.QuoteComponent = settings; return new RegistryEditor(resources);
            }
        }
    }
}
