/*
 * Builds RegistryEditor instances on demand from static properties, each pairing one entry of the
 * Properties.Resources class with a FormCollection that carries a double array. Every getter runs
 * the same order of steps: create the FormCollection, give it its DisposeMethod array, create a
 * ResourceCollection, set AddAspect to the chosen resource, attach the FormCollection through
 * QuoteComponent, and pass that ResourceCollection to the RegistryEditor constructor. The getters
 * differ only in the resource and in how the array is made. It is either a literal {1.0, 2.0}, an
 * array sized by PaneManagerContextEditor.SaveLine and handed to ToggleDatabase, or an array sized
 * by SaveLine with one or two slots set from AttachDrive. Nothing is cached or shared between
 * getters, so each read of a property yields a new, independent object graph.
 */
using System.Windows.Forms;
using MivaFen.Inspector.Properties;

namespace MivaFen.Inspector
{
    public partial class RegistryEditor : ProcessResolver
    {
        /// <summary>
        /// Uses the literal-array form with the display resource. Nothing is cached, so two reads
        /// of DeleteMenu return two distinct RegistryEditor objects, and comparing them by
        /// reference gives false.
        /// </summary>
        public static RegistryEditor DeleteMenu
        {
            get
            {
                // The argument 4.0 > 3.0 is a constant expression that evaluates to true, so every
                // getter in this class passes true to the FormCollection constructor.
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                // A new two-element array is allocated on each call. Changing DisposeMethod on one
                // returned graph therefore does not affect the array built by the next read of
                // this property.
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                // The ResourceCollection is built separately and only later joined to the
                // FormCollection, so the two objects are independent until QuoteComponent is set.
                ResourceCollection resourceCollection = new ResourceCollection();
                // The resource is read from Properties.Resources each time the getter runs, not
                // captured once for the class.
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.display;
                // The FormCollection is fully populated before it is attached, so this
                // ResourceCollection is never linked to one whose DisposeMethod is still unset.
                resourceCollection.QuoteComponent = formCollection;
                // The finished ResourceCollection is the constructor's only argument. Resource and
                // array reach the RegistryEditor solely through it.
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Built the same way as DeleteMenu, with navigateForward as the AddAspect resource;
        /// DisposeMethod holds 1.0 then 2.0.
        /// </summary>
        public static RegistryEditor CleanView
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.navigateForward;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Follows the literal-array form with quitAll as its resource. The array always has
        /// exactly two elements, 1.0 at index 0 and 2.0 at index 1.
        /// </summary>
        public static RegistryEditor DisableMenuItem
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.quitAll;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Literal-array form with reservedrefusedexception_5114 as its resource. It is the last
        /// getter before the ones whose array is sized at run time.
        /// </summary>
        public static RegistryEditor SplitTreeNode
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.reservedrefusedexception_5114;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// First getter whose array contents are not written in the source. Both the length and the
        /// values come from PaneManagerContextEditor calls with fixed integer arguments, and the
        /// resource is fish_alt.
        /// </summary>
        public static RegistryEditor CopyPage
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                // The length is whatever SaveLine returns for this key. A return of zero gives an
                // empty array, and a negative return makes the allocation throw OverflowException
                // before anything else is built.
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330371)];
                // ToggleDatabase receives the same array reference, so any values it writes into
                // the array are what ends up in DisposeMethod. Its second argument is a separate
                // fixed key from the one used for the length.
                PaneManagerContextEditor.ToggleDatabase(values, 1330375);
                // The array is assigned only after ToggleDatabase returns, so the FormCollection
                // receives it in its filled state.
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.fish_alt;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Uses the SaveLine and ToggleDatabase form with the IIm resource. Its keys differ from
        /// those in CopyPage, so its array can differ in both length and contents.
        /// </summary>
        public static RegistryEditor CleanServer
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330412)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330416);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.IIm;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Same sized-and-filled construction, with Form2 as the resource. If SaveLine or
        /// ToggleDatabase throws, no RegistryEditor is returned from this read.
        /// </summary>
        public static RegistryEditor UpdateEditor
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330453)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330457);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.Form2;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with GetTree as the resource. The length key and the fill key
        /// passed here are specific to this property.
        /// </summary>
        public static RegistryEditor OpenReference
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330494)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330498);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.GetTree;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form using Row_389. As with every getter in the class, each read builds
        /// a new array and calls ToggleDatabase again.
        /// </summary>
        public static RegistryEditor ReduceWindow
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330535)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330539);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.Row_389;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with AbstractLOB as the resource. A fresh FormCollection is
        /// constructed with true, just as in every other getter.
        /// </summary>
        public static RegistryEditor CleanPartition
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330576)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330580);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.AbstractLOB;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with lock_unlock as the resource. Array slots that ToggleDatabase
        /// does not write keep the default 0.0.
        /// </summary>
        public static RegistryEditor UnregisterCondition
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330617)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330621);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.lock_unlock;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with brick__pencil. The steps are the same as in CopyPage; only
        /// the two keys and the resource differ.
        /// </summary>
        public static RegistryEditor ConnectResource
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330658)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330662);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.brick__pencil;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with screen_message as its resource. The array is reached only
        /// through the FormCollection attached by QuoteComponent.
        /// </summary>
        public static RegistryEditor TestAction
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330699)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330703);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.screen_message;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with page_paste. Because SaveLine runs on every read, the array
        /// length is settled at that moment rather than at class load.
        /// </summary>
        public static RegistryEditor DeployMenuItem
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330740)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330744);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.page_paste;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with calendar_add_reminder as the resource. Any exception from the
        /// two PaneManagerContextEditor calls propagates to whoever reads the property.
        /// </summary>
        public static RegistryEditor UnregisterStream
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330781)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330785);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.calendar_add_reminder;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with telephone_add. The FormCollection and ResourceCollection
        /// created here are not shared with other properties.
        /// </summary>
        public static RegistryEditor CloseQueue
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330822)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330826);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.telephone_add;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with comment_edit as the resource. DisposeMethod receives the same
        /// array instance that ToggleDatabase was given.
        /// </summary>
        public static RegistryEditor ConnectNetwork
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330863)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330867);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.comment_edit;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with cross_script. The resource is set before the FormCollection
        /// is attached, the same order used in every getter.
        /// </summary>
        public static RegistryEditor ChangeActivity
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330904)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330908);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.cross_script;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with GetColumns as its resource. The keys used here appear in no
        /// other getter in this class.
        /// </summary>
        public static RegistryEditor CleanDomain
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330945)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330949);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.GetColumns;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with app_offline. Zero-length arrays are possible here if SaveLine
        /// returns 0 for this key.
        /// </summary>
        public static RegistryEditor ExitReference
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1330986)];
                PaneManagerContextEditor.ToggleDatabase(values, 1330990);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.app_offline;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with BaseValue as the resource. The return value is a new
        /// RegistryEditor, so state on earlier results is not carried over.
        /// </summary>
        public static RegistryEditor DetachPane
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331027)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331031);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.BaseValue;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with GetEntry. Its construction matches CleanServer apart from the
        /// keys and the resource.
        /// </summary>
        public static RegistryEditor AllocateForm
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331068)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331072);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.GetEntry;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with WARNING as the resource. ToggleDatabase always runs before
        /// DisposeMethod is assigned.
        /// </summary>
        public static RegistryEditor FreeSelection
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331109)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331113);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.WARNING;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with page_white_get. Each read repeats both
        /// PaneManagerContextEditor calls rather than reusing an earlier array.
        /// </summary>
        public static RegistryEditor ConnectStream
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331150)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331154);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.page_white_get;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with Row_326 as its resource. The FormCollection is created with
        /// true before the array exists.
        /// </summary>
        public static RegistryEditor ResolveProject
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331191)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331195);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.Row_326;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with tag as the resource. Every object in the returned graph is
        /// created inside this getter.
        /// </summary>
        public static RegistryEditor CheckOutline
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331232)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331236);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.tag;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with transform_move. The length key and the fill key are passed as
        /// separate integer arguments.
        /// </summary>
        public static RegistryEditor DeployFile
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331273)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331277);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.transform_move;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with IncGen as the resource. A negative length from SaveLine would
        /// throw OverflowException here, as in the other sized getters.
        /// </summary>
        public static RegistryEditor CheckClient
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331314)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331318);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.IncGen;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with table__plus. The steps match SplitTreeNode's neighbours from
        /// CopyPage onward.
        /// </summary>
        public static RegistryEditor SplitDirectory
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331355)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331359);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.table__plus;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with application__plus, the last of this run before the
        /// literal-array form returns.
        /// </summary>
        public static RegistryEditor FormatProcess
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331396)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331400);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.application__plus;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Returns to the literal {1.0, 2.0} array, with presentation_chart as its resource, so no
        /// PaneManagerContextEditor call is made on this path.
        /// </summary>
        public static RegistryEditor NavigateDeployment
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.presentation_chart;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Literal-array form with table_datadomain_column. The array length here is fixed at two
        /// regardless of any key.
        /// </summary>
        public static RegistryEditor JoinStore
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.table_datadomain_column;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Literal-array form with chart_bar_alt_2 as its resource. No external call can fail
        /// before the RegistryEditor constructor runs.
        /// </summary>
        public static RegistryEditor CopyBitmap
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.chart_bar_alt_2;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Back to the SaveLine and ToggleDatabase form, with building_red as the resource.
        /// </summary>
        public static RegistryEditor IncreaseMemory
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331533)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331537);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.building_red;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with ftp as the resource. It is built exactly like IncreaseMemory
        /// apart from the keys.
        /// </summary>
        public static RegistryEditor SelectFile
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331574)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331578);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.ftp;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with lock_go. The array is filled in place before the
        /// FormCollection stores it.
        /// </summary>
        public static RegistryEditor ExitMenu
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331615)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331619);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.lock_go;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Literal-array form with user___minus as the resource.
        /// </summary>
        public static RegistryEditor RemoveNetwork
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.user___minus;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Literal-array form with document__minus. DisposeMethod always holds 1.0 and 2.0 here.
        /// </summary>
        public static RegistryEditor RemoveFile
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.document__minus;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Literal-array form with money_dollar as its resource.
        /// </summary>
        public static RegistryEditor DetachPage
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.money_dollar;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Introduces the third array form. Instead of a ToggleDatabase fill, exactly one slot is
        /// set from AttachDrive, and the resource is connection_small_add.
        /// </summary>
        public static RegistryEditor InsertProcess
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331752)];
                // Both the length and the index written come from SaveLine. If the index is
                // negative or not below the length, the assignment throws
                // IndexOutOfRangeException. Every other slot keeps the default 0.0; for example, a
                // length of 3 with index 1 gives {0.0, x, 0.0}, where x is AttachDrive's result.
                values[PaneManagerContextEditor.SaveLine(1331756)] = PaneManagerContextEditor.AttachDrive(1331760);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.connection_small_add;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Single-slot form with LINEGOALS as the resource. It uses three keys: one for the length,
        /// one for the index and one for the stored value.
        /// </summary>
        public static RegistryEditor EditDialog
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331772)];
                // The index is computed before AttachDrive's value is stored. A zero-length array
                // from the line above makes any index throw.
                values[PaneManagerContextEditor.SaveLine(1331776)] = PaneManagerContextEditor.AttachDrive(1331780);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.LINEGOALS;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Single-slot form with Form1 as its resource. The unwritten slots stay at 0.0.
        /// </summary>
        public static RegistryEditor UnregisterTextFile
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331792)];
                values[PaneManagerContextEditor.SaveLine(1331796)] = PaneManagerContextEditor.AttachDrive(1331800);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.Form1;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Literal-array form with computer_chip as the resource.
        /// </summary>
        public static RegistryEditor DeleteWindow
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.computer_chip;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Literal-array form with redcross. No run-time sizing takes place on this path.
        /// </summary>
        public static RegistryEditor BatchBuildDirectory
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                formCollection.DisposeMethod = new double[]{1.0, 2.0};
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.redcross;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with Enable as its resource; ToggleDatabase fills the array before
        /// it is attached.
        /// </summary>
        public static RegistryEditor JoinDomain
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331876)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331880);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.Enable;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Sized-and-filled form with Label1 as the resource.
        /// </summary>
        public static RegistryEditor GenerateDirectory
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331917)];
                PaneManagerContextEditor.ToggleDatabase(values, 1331921);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.Label1;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Writes two slots from AttachDrive into one SaveLine-sized array, with processes as the
        /// resource.
        /// </summary>
        public static RegistryEditor ListPage
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331958)];
                // First of two writes. If both index calls return the same value, the later write
                // on the next line replaces this one.
                values[PaneManagerContextEditor.SaveLine(1331962)] = PaneManagerContextEditor.AttachDrive(1331966);
                // The second write runs after the first, so with a length of 4 and indices 0 and 2
                // the array becomes {a, 0.0, b, 0.0}.
                values[PaneManagerContextEditor.SaveLine(1331974)] = PaneManagerContextEditor.AttachDrive(1331978);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.processes;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Two-slot form with cog__exclamation as the resource. Either write throws
        /// IndexOutOfRangeException if its index falls outside the array.
        /// </summary>
        public static RegistryEditor CleanSymbol
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1331990)];
                // Runs before the write below; slots touched by neither write keep 0.0.
                values[PaneManagerContextEditor.SaveLine(1331994)] = PaneManagerContextEditor.AttachDrive(1331998);
                values[PaneManagerContextEditor.SaveLine(1332006)] = PaneManagerContextEditor.AttachDrive(1332010);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.cog__exclamation;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Two-slot form with MAXRECK1 as its resource. Five separate keys feed the length, the two
        /// indices and the two values.
        /// </summary>
        public static RegistryEditor ExitSolution
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1332022)];
                values[PaneManagerContextEditor.SaveLine(1332026)] = PaneManagerContextEditor.AttachDrive(1332030);
                values[PaneManagerContextEditor.SaveLine(1332038)] = PaneManagerContextEditor.AttachDrive(1332042);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.MAXRECK1;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }

        /// <summary>
        /// Two-slot form with marker__minus, the last property in this part of the class. It is
        /// built exactly like ExitSolution apart from the keys and the resource.
        /// </summary>
        public static RegistryEditor UncheckSolution
        {
            get
            {
                FormCollection formCollection = new FormCollection(4.0 > 3.0);
                double[] values = new double[PaneManagerContextEditor.SaveLine(1332054)];
                values[PaneManagerContextEditor.SaveLine(1332058)] = PaneManagerContextEditor.AttachDrive(1332062);
                // The second assignment replaces the first if the two indices match; otherwise
                // each value lands in its own slot.
                values[PaneManagerContextEditor.SaveLine(1332070)] = PaneManagerContextEditor.AttachDrive(1332074);
                formCollection.DisposeMethod = values;
                ResourceCollection resourceCollection = new ResourceCollection();
                resourceCollection.AddAspect = MivaFen.Inspector.Properties.Resources.marker__minus;
                resourceCollection.QuoteComponent = formCollection;
                return new RegistryEditor(resourceCollection);
            }
        }
    }
}
