/*
 * Supplies a set of ready-made RegistryEditor values as static read-only properties, each built on
 * demand from numeric keys looked up through PaneManagerContextEditor and
 * IconConverterContextEditor. Every getter follows the same sequence. A FormCollection is created
 * with a flag from SaveLine, and a double array is sized by SaveLine and then filled. The array is
 * handed to the collection's DisposeMethod, and the collection plus a value from NavigateXmlFile
 * are wrapped in a ResourceCollection that goes to the RegistryEditor constructor. Most getters
 * fill the array with one ToggleDatabase call; DisconnectActivity, ShowPackage, RemoveBitmap,
 * ClearServer and DisableIcon instead write two slots, each with its own index and value lookup.
 * Nothing is cached or shared between getters, so every read builds new objects.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraTreeList;

using MivaFen.Inspector;

namespace MivaFen.Inspector
{
  public partial class RegistryEditor : ProcessResolver
  {
    /// <summary>
    /// Uses the two-slot form rather than ToggleDatabase, so exactly two array writes happen here
    /// and every other slot keeps the default 0.0.
    /// </summary>
    public static RegistryEditor DisconnectActivity
    {
      get
      {
        // The constructor gets a bool derived from an int lookup. Zero maps to false and every
        // other value, negative ones included, maps to true; for example, a lookup of 3 gives
        // true.
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322106) != 0);
        // The length comes from its own lookup, not from the two writes below. C# zero-fills the
        // new array, so if the length is 4 and only slots 0 and 1 are written, slots 2 and 3 stay
        // 0.0. A negative length throws OverflowException before the array or RegistryEditor
        // exists.
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322110)];
        // The slot index and the stored value are separate lookups. The index must fall between 0
        // and length minus one, or the write throws IndexOutOfRangeException and the property read
        // fails.
        values[PaneManagerContextEditor.SaveLine(1322114)] = PaneManagerContextEditor.AttachDrive(1322118);
        // This write runs second, so if both index lookups give the same slot, this value replaces
        // the one written above. With distinct indices the order of the two lines does not matter.
        values[PaneManagerContextEditor.SaveLine(1322126)] = PaneManagerContextEditor.AttachDrive(1322130);
        // The array is assigned only after both writes, so anything that reads it through
        // DisposeMethod during the assignment already sees the final contents.
        collection.DisposeMethod = values;
        // The object initializer sets AddAspect and QuoteComponent after the ResourceCollection
        // constructor runs and before the RegistryEditor constructor receives it. Because new is
        // used on every read, two reads of the same property never return the same reference.
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74525), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Uses the ToggleDatabase form: one call fills the array in place, instead of the per-slot
    /// index and value lookups used by DisconnectActivity.
    /// </summary>
    public static RegistryEditor AllocateSymbol
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322138) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322142)];
        // The array reference itself is passed, so ToggleDatabase writes into the same object that
        // is assigned on the next line. The length fixed on the line above bounds what the call
        // can store.
        PaneManagerContextEditor.ToggleDatabase(values, 1322146);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74560), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Same sequence as AllocateSymbol; only the numbers passed to SaveLine, ToggleDatabase and
    /// NavigateXmlFile differ. Each getter's keys form a block of its own, and reusing another
    /// getter's block would make two properties read identical flag, length and contents.
    /// </summary>
    public static RegistryEditor PublishOptions
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322179) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322183)];
        // If the length lookup above yields zero, ToggleDatabase receives an empty array, and
        // DisposeMethod still receives that empty, non-null array.
        PaneManagerContextEditor.ToggleDatabase(values, 1322187);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74587), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Nothing is cached: every access repeats all lookups and allocations, so a caller that reads
    /// this in a loop pays the full cost on each pass.
    /// </summary>
    public static RegistryEditor ReplaceNetwork
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322220) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322224)];
        // Any value ToggleDatabase might return is not used; the filled array is the only output
        // this getter keeps.
        PaneManagerContextEditor.ToggleDatabase(values, 1322228);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74614), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Each read allocates its own FormCollection and array, so changing the array held by one
    /// returned RegistryEditor cannot affect the array held by another read's result.
    /// </summary>
    public static RegistryEditor FindTeltanex
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322261) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322265)];
        // For example, if the length lookup yields 3, ToggleDatabase gets {0.0, 0.0, 0.0}, and any
        // slot it does not write still holds 0.0 when the array reaches DisposeMethod.
        PaneManagerContextEditor.ToggleDatabase(values, 1322269);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74641), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// The getter keeps only local variables and writes no static field of this class, so two
    /// threads reading it at once share nothing inside this code.
    /// </summary>
    public static RegistryEditor JoinForm
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322302) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322306)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322310);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74668), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// If any lookup or constructor throws, the exception leaves the getter and no RegistryEditor
    /// is returned. The collection and array built before the failure are simply dropped.
    /// </summary>
    public static RegistryEditor PublishXmlFile
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322343) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322347)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322351);
        // No copy is made here; DisposeMethod receives the exact array instance that
        // ToggleDatabase filled.
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74695), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Only AddAspect and QuoteComponent are set on the ResourceCollection. Any other member it has
    /// keeps whatever value its constructor gives it.
    /// </summary>
    public static RegistryEditor CopyConnection
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322384) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322388)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322392);
        collection.DisposeMethod = values;
        // The NavigateXmlFile key differs from every other getter's key in this class, so each
        // property looks up its own AddAspect value.
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74722), QuoteComponent = collection });
      }
    }
    public static RegistryEditor DeleteEmulator
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322425) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322429)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322433);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74749), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// In this getter the flag, the length and the fill are three independent lookups. The flag
    /// given to FormCollection is never passed to the sizing or filling steps.
    /// </summary>
    public static RegistryEditor FindStream
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322466) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322470)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322474);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74778), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Being static, the property can be read before any RegistryEditor instance exists, and it
    /// uses no instance state.
    /// </summary>
    public static RegistryEditor SelectTemplate
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322507) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322511)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322515);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74807), QuoteComponent = collection });
      }
    }
    public static RegistryEditor AllocateVector
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322548) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322552)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322556);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74836), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// ToggleDatabase receives only the array and a key, never the collection or its flag. The fill
    /// therefore cannot depend on the flag through anything this getter passes.
    /// </summary>
    public static RegistryEditor InsertCondition
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322589) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322593)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322597);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74865), QuoteComponent = collection });
      }
    }
    public static RegistryEditor HideAssistant
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322630) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322634)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322638);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74894), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ExtractResource
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322671) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322675)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322679);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74923), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// The collection is fully configured, with its flag and array, before it is attached as
    /// QuoteComponent, so the RegistryEditor constructor never sees a collection without
    /// DisposeMethod set.
    /// </summary>
    public static RegistryEditor OpenPath
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322712) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322716)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322720);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74952), QuoteComponent = collection });
      }
    }
    public static RegistryEditor CloneCommand
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322753) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322757)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322761);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(74979), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ProcessDrive
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322794) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322798)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322802);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75006), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// The lookups run in the order flag, length, fill, text on every read. Reordering the
    /// statements changes that call order, which matters only if those lookups affect one another.
    /// </summary>
    public static RegistryEditor EditEmulator
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322835) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322839)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322843);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75033), QuoteComponent = collection });
      }
    }
    public static RegistryEditor NavigateSelection
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322876) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322880)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322884);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75060), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Reading this property in two places yields two separate RegistryEditor objects built from
    /// the same keys. Code that needs one shared instance has to store the first result itself.
    /// </summary>
    public static RegistryEditor DeployStub
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322917) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322921)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322925);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75087), QuoteComponent = collection });
      }
    }
    public static RegistryEditor OrderClient
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322958) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1322962)];
        PaneManagerContextEditor.ToggleDatabase(values, 1322966);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75114), QuoteComponent = collection });
      }
    }
    public static RegistryEditor BuildBuilder
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1322999) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323003)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323007);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75141), QuoteComponent = collection });
      }
    }
    public static RegistryEditor AttachActivity
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323040) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323044)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323048);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75168), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// The array element type is double, so whatever ToggleDatabase stores is kept as a double in
    /// the array passed on to DisposeMethod.
    /// </summary>
    public static RegistryEditor SearchStore
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323081) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323085)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323089);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75195), QuoteComponent = collection });
      }
    }
    public static RegistryEditor AttachRegistry
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323122) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323126)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323130);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75222), QuoteComponent = collection });
      }
    }
    public static RegistryEditor UncheckAddin
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323163) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323167)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323171);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75249), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ListEditor
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323204) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323208)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323212);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75276), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// The array size is read from its own key, separate from the ToggleDatabase key; changing one
    /// without the other can leave ToggleDatabase with an array of a different length than before.
    /// </summary>
    public static RegistryEditor ReplaceContext
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323245) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323249)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323253);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75303), QuoteComponent = collection });
      }
    }
    public static RegistryEditor IncreaseBookmark
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323286) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323290)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323294);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75330), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ClearFile
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323327) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323331)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323335);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75359), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ConnectClient
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323368) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323372)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323376);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75388), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// AddAspect is filled from a separate lookup class, IconConverterContextEditor, with a key
    /// series of its own that is independent of the PaneManagerContextEditor keys used above.
    /// </summary>
    public static RegistryEditor DeleteDrive
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323409) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323413)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323417);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75417), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ChangeServer
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323450) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323454)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323458);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75446), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ConnectWindow
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323491) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323495)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323499);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75475), QuoteComponent = collection });
      }
    }
    public static RegistryEditor CleanAspect
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323532) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323536)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323540);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75504), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Every step here runs inside the getter, so a failure in any lookup surfaces at the point
    /// where the property is read, not when the class is loaded.
    /// </summary>
    public static RegistryEditor ExitDomain
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323573) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323577)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323581);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75533), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ExitDrive
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323614) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323618)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323622);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75560), QuoteComponent = collection });
      }
    }
    public static RegistryEditor SaveDeployment
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323655) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323659)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323663);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75587), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Switches back to the two-slot form used by DisconnectActivity. This getter and the three
    /// that follow each write exactly two slots, with a separate index and value lookup for each.
    /// </summary>
    public static RegistryEditor ShowPackage
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323696) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323700)];
        // If the length lookup above yields 1 and both index lookups yield 0, only slot 0 is set,
        // and it ends up holding the value from the next line's AttachDrive call.
        values[PaneManagerContextEditor.SaveLine(1323704)] = PaneManagerContextEditor.AttachDrive(1323708);
        values[PaneManagerContextEditor.SaveLine(1323716)] = PaneManagerContextEditor.AttachDrive(1323720);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75614), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// If an index lookup equals the length, for example 2 on a two-element array, the write throws
    /// IndexOutOfRangeException and reading the property fails.
    /// </summary>
    public static RegistryEditor RemoveBitmap
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323728) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323732)];
        values[PaneManagerContextEditor.SaveLine(1323736)] = PaneManagerContextEditor.AttachDrive(1323740);
        values[PaneManagerContextEditor.SaveLine(1323748)] = PaneManagerContextEditor.AttachDrive(1323752);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75641), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// Unlike the ToggleDatabase getters, this code decides which slots get values, through the
    /// index lookups, while AttachDrive supplies only what goes into them.
    /// </summary>
    public static RegistryEditor ClearServer
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323760) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323764)];
        values[PaneManagerContextEditor.SaveLine(1323768)] = PaneManagerContextEditor.AttachDrive(1323772);
        values[PaneManagerContextEditor.SaveLine(1323780)] = PaneManagerContextEditor.AttachDrive(1323784);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75668), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// This is the last of the two-slot getters in this class; from OrderActivity on, every getter
    /// goes back to the single ToggleDatabase call.
    /// </summary>
    public static RegistryEditor DisableIcon
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323792) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323796)];
        values[PaneManagerContextEditor.SaveLine(1323800)] = PaneManagerContextEditor.AttachDrive(1323804);
        values[PaneManagerContextEditor.SaveLine(1323812)] = PaneManagerContextEditor.AttachDrive(1323816);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75695), QuoteComponent = collection });
      }
    }
    public static RegistryEditor OrderActivity
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323824) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323828)];
        // Like the other ToggleDatabase getters, this one leaves slot positions and counts
        // entirely to ToggleDatabase and the length lookup, so this code alone does not show which
        // slots receive values.
        PaneManagerContextEditor.ToggleDatabase(values, 1323832);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75722), QuoteComponent = collection });
      }
    }
    public static RegistryEditor FormatNode
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323865) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323869)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323873);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75751), QuoteComponent = collection });
      }
    }
    public static RegistryEditor QuoteDisk
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323906) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323910)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323914);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75780), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// The result is returned straight from the constructor call, so callers get the RegistryEditor
    /// with its ResourceCollection already populated and no later setup step is needed here.
    /// </summary>
    public static RegistryEditor UnregisterDisk
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323947) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323951)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323955);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75809), QuoteComponent = collection });
      }
    }
    public static RegistryEditor AddConfig
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1323988) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1323992)];
        PaneManagerContextEditor.ToggleDatabase(values, 1323996);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75838), QuoteComponent = collection });
      }
    }
    public static RegistryEditor ToggleResource
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1324029) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1324033)];
        PaneManagerContextEditor.ToggleDatabase(values, 1324037);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75867), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// The keys in each getter rise in the order they are used, and each block lies above the
    /// previous getter's block. Keeping new blocks clear of existing ones keeps every property
    /// reading its own values.
    /// </summary>
    public static RegistryEditor DisableSymbol
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1324070) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1324074)];
        PaneManagerContextEditor.ToggleDatabase(values, 1324078);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75896), QuoteComponent = collection });
      }
    }
    public static RegistryEditor CopyActivator
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1324111) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1324115)];
        PaneManagerContextEditor.ToggleDatabase(values, 1324119);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75925), QuoteComponent = collection });
      }
    }
    public static RegistryEditor DisposeAspect
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1324152) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1324156)];
        PaneManagerContextEditor.ToggleDatabase(values, 1324160);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75952), QuoteComponent = collection });
      }
    }
    /// <summary>
    /// This is the final property, and its keys are the highest used in this class. A getter added
    /// after it keeps the ascending, non-overlapping key blocks only if it uses larger keys for
    /// every lookup.
    /// </summary>
    public static RegistryEditor FreeLine
    {
      get
      {
        FormCollection collection = new FormCollection(PaneManagerContextEditor.SaveLine(1324193) != 0);
        double[] values = new double[PaneManagerContextEditor.SaveLine(1324197)];
        PaneManagerContextEditor.ToggleDatabase(values, 1324201);
        collection.DisposeMethod = values;
        return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(75979), QuoteComponent = collection });
      }
    }
  }
}
