/*
 * Supplies a set of ready-made RegistryEditor values as static read-only properties, and each
 * property builds a new instance every time it is read. Every getter follows one recipe. A
 * FormCollection is created from a flag taken from PaneManagerContextEditor.SaveLine, and a double
 * array is sized by a second SaveLine call and then filled. The array is attached to the
 * collection through DisposeMethod, and the collection is wrapped in a ResourceCollection together
 * with an AddAspect value from IconConverterContextEditor.NavigateXmlFile. Arrays are filled in
 * one of two ways: the whole array is handed to ToggleDatabase, or two slots are written at
 * SaveLine-chosen indexes with AttachDrive values. Nothing is cached or shared between reads.
 */
namespace MivaFen.Inspector {
    public partial class RegistryEditor : ProcessResolver {
        /// <summary>
        /// Builds a new editor, collection and array on each read, so two reads give distinct
        /// objects, and writes to one result's array never reach another's.
        /// </summary>
        public static RegistryEditor CloseImage {
            get {
                // The integer from SaveLine becomes a boolean here: 0 gives false, and any other
                // value, such as 1 or -5, gives true; that flag is the only argument
                // FormCollection receives.
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310004) != 0);
                // The length comes from SaveLine, so a result of 0 gives an empty array and a
                // negative result makes the allocation throw OverflowException before any later
                // step runs; new elements start at 0.0.
                var values = new double[PaneManagerContextEditor.SaveLine(1310008)];
                // The whole array is passed along with an integer literal; any slot that
                // ToggleDatabase leaves unwritten keeps its 0.0.
                PaneManagerContextEditor.ToggleDatabase(values, 1310012);
                // The array is assigned only after it has been filled, so the collection receives
                // it already populated.
                collection.DisposeMethod = values;
                // The object initializer sets AddAspect and then QuoteComponent on the new
                // ResourceCollection before the RegistryEditor constructor runs, so the
                // constructor sees both values.
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(64833), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Uses the two-slot form: instead of delegating to ToggleDatabase, it writes two chosen
        /// elements and leaves every other element at 0.0.
        /// </summary>
        public static RegistryEditor UnregisterConnection {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310045) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310049)];
                // For an element assignment, C# evaluates the SaveLine index call first, then
                // AttachDrive, then stores the value; an index outside 0..length-1, such as 4 in a
                // length-4 array, throws IndexOutOfRangeException and no editor is returned.
                values[PaneManagerContextEditor.SaveLine(1310053)] = PaneManagerContextEditor.AttachDrive(1310057);
                // If this index call returns the same index as the line above, this AttachDrive
                // value overwrites the first one, leaving just one written slot.
                values[PaneManagerContextEditor.SaveLine(1310065)] = PaneManagerContextEditor.AttachDrive(1310069);
                collection.DisposeMethod = values;
                // Apart from the SaveLine and AttachDrive literals, this NavigateXmlFile argument
                // is what sets this property's AddAspect apart from the others.
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(64860), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Same two-slot recipe with its own literals; with no setter and no cache, every read
        /// repeats all seven helper calls, counting NavigateXmlFile.
        /// </summary>
        public static RegistryEditor LoadBuilder {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310077) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310081)];
                // Worked case: with a length of 3 and index results of 0 and 2, values becomes [a,
                // 0.0, b], where a and b are the two AttachDrive results; the middle slot is never
                // written.
                values[PaneManagerContextEditor.SaveLine(1310085)] = PaneManagerContextEditor.AttachDrive(1310089);
                values[PaneManagerContextEditor.SaveLine(1310097)] = PaneManagerContextEditor.AttachDrive(1310101);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(64887), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the property never caches, so reading it once into a local is the only
        /// way to keep working with a single instance.
        /// </summary>
        public static RegistryEditor SelectLine {
            get {
                // The flag call runs before the array is sized, so an exception from this first
                // SaveLine call ends the getter before any array is allocated.
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310109) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310113)];
                values[PaneManagerContextEditor.SaveLine(1310117)] = PaneManagerContextEditor.AttachDrive(1310121);
                // The second slot is written after the first; the order matters only when both
                // indexes are the same, and then this AttachDrive result is the one kept.
                values[PaneManagerContextEditor.SaveLine(1310129)] = PaneManagerContextEditor.AttachDrive(1310133);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(64914), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; its literal arguments live only in this getter, so editing one changes
        /// this property's result alone.
        /// </summary>
        public static RegistryEditor HideControl {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310141) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310145)];
                values[PaneManagerContextEditor.SaveLine(1310149)] = PaneManagerContextEditor.AttachDrive(1310153);
                // The AttachDrive result is stored into a double element, so whatever it returns
                // converts implicitly to double.
                values[PaneManagerContextEditor.SaveLine(1310161)] = PaneManagerContextEditor.AttachDrive(1310165);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(64941), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the collection's flag, the array length and both written slots all come
        /// from calls made during this one read.
        /// </summary>
        public static RegistryEditor RebuildComponent {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310173) != 0);
                // A length of 1 allows both writes only when both index calls return 0; the second
                // value then replaces the first.
                var values = new double[PaneManagerContextEditor.SaveLine(1310177)];
                values[PaneManagerContextEditor.SaveLine(1310181)] = PaneManagerContextEditor.AttachDrive(1310185);
                values[PaneManagerContextEditor.SaveLine(1310193)] = PaneManagerContextEditor.AttachDrive(1310197);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(64968), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe like CloseImage: ToggleDatabase receives the array instead of two
        /// separate AttachDrive writes.
        /// </summary>
        public static RegistryEditor AttachDisk {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310205) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310209)];
                // Only the array and an integer are passed, not the collection, so ToggleDatabase
                // cannot see the flag chosen two lines earlier.
                PaneManagerContextEditor.ToggleDatabase(values, 1310213);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(64995), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the result carries two AttachDrive values at SaveLine-chosen indexes,
        /// or one when the two indexes match.
        /// </summary>
        public static RegistryEditor ExtractReference {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310246) != 0);
                // A length result of 0 makes the next line throw IndexOutOfRangeException, because
                // a zero-length array has no valid index.
                var values = new double[PaneManagerContextEditor.SaveLine(1310250)];
                values[PaneManagerContextEditor.SaveLine(1310254)] = PaneManagerContextEditor.AttachDrive(1310258);
                values[PaneManagerContextEditor.SaveLine(1310266)] = PaneManagerContextEditor.AttachDrive(1310270);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65022), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; nothing here catches exceptions, so a failure in any helper call leaves
        /// the property unchanged and propagates to the caller.
        /// </summary>
        public static RegistryEditor PublishActivator {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310278) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310282)];
                // A negative index result also throws IndexOutOfRangeException, before AttachDrive
                // is called.
                values[PaneManagerContextEditor.SaveLine(1310286)] = PaneManagerContextEditor.AttachDrive(1310290);
                values[PaneManagerContextEditor.SaveLine(1310298)] = PaneManagerContextEditor.AttachDrive(1310302);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65049), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; NavigateXmlFile runs last, after the collection is complete, so it is
        /// reached only when every earlier call succeeded.
        /// </summary>
        public static RegistryEditor GenerateXmlFile {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310310) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310314)];
                values[PaneManagerContextEditor.SaveLine(1310318)] = PaneManagerContextEditor.AttachDrive(1310322);
                values[PaneManagerContextEditor.SaveLine(1310330)] = PaneManagerContextEditor.AttachDrive(1310334);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65076), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; the body has no branches, so the result depends only on what the
        /// helpers return for this getter's literals.
        /// </summary>
        public static RegistryEditor FreeTemplate {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310342) != 0);
                // Example: a length result of 5 gives five slots of 0.0, which ToggleDatabase may
                // then overwrite.
                var values = new double[PaneManagerContextEditor.SaveLine(1310346)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310350);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65103), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; no length check comes before the ToggleDatabase call, so it is made
        /// even when the array is empty.
        /// </summary>
        public static RegistryEditor UnregisterToolbar {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310383) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310387)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310391);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65130), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; the array given to ToggleDatabase is the same object later assigned to
        /// DisposeMethod, so anything ToggleDatabase writes into it stays in that array.
        /// </summary>
        public static RegistryEditor DisableNetwork {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310424) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310428)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310432);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65157), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; the FormCollection is built before the array exists, so its flag is
        /// fixed before ToggleDatabase runs.
        /// </summary>
        public static RegistryEditor SortConnection {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310465) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310469)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310473);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65184), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; neither AttachDrive call depends on the array length, so the size
        /// chosen below limits only which indexes are accepted.
        /// </summary>
        public static RegistryEditor CopyQueue {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310506) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310510)];
                values[PaneManagerContextEditor.SaveLine(1310514)] = PaneManagerContextEditor.AttachDrive(1310518);
                values[PaneManagerContextEditor.SaveLine(1310526)] = PaneManagerContextEditor.AttachDrive(1310530);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65211), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; unlike the bulk-fill getters, the written positions are explicit here
        /// and can be traced by evaluating the two index calls.
        /// </summary>
        public static RegistryEditor InsertVector {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310538) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310542)];
                values[PaneManagerContextEditor.SaveLine(1310546)] = PaneManagerContextEditor.AttachDrive(1310550);
                values[PaneManagerContextEditor.SaveLine(1310558)] = PaneManagerContextEditor.AttachDrive(1310562);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65240), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; each read also makes a new FormCollection, so changes made through one
        /// result's collection stay with that result.
        /// </summary>
        public static RegistryEditor GenerateEditor {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310570) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310574)];
                values[PaneManagerContextEditor.SaveLine(1310578)] = PaneManagerContextEditor.AttachDrive(1310582);
                values[PaneManagerContextEditor.SaveLine(1310590)] = PaneManagerContextEditor.AttachDrive(1310594);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65269), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; QuoteComponent is never null in the ResourceCollection passed on,
        /// because it is assigned a freshly constructed collection.
        /// </summary>
        public static RegistryEditor OpenForm {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310602) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310606)];
                values[PaneManagerContextEditor.SaveLine(1310610)] = PaneManagerContextEditor.AttachDrive(1310614);
                values[PaneManagerContextEditor.SaveLine(1310622)] = PaneManagerContextEditor.AttachDrive(1310626);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65298), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; once ToggleDatabase returns, nothing else in this getter touches the
        /// array.
        /// </summary>
        public static RegistryEditor EditTreeNode {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310634) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310638)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310642);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65327), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; no AttachDrive call is made, so each element either comes from
        /// ToggleDatabase or stays 0.0.
        /// </summary>
        public static RegistryEditor ChangeContext {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310675) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310679)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310683);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65356), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; the flag, size and fill literals rise in the same order in which the
        /// calls execute.
        /// </summary>
        public static RegistryEditor ProcessDisk {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310716) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310720)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310724);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65385), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; an index result equal to the length, such as 2 for a length-2 array, is
        /// already out of range and throws.
        /// </summary>
        public static RegistryEditor UnregisterPath {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310757) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310761)];
                // The index is computed and checked before AttachDrive runs, so an invalid index
                // means that AttachDrive call is never made.
                values[PaneManagerContextEditor.SaveLine(1310765)] = PaneManagerContextEditor.AttachDrive(1310769);
                values[PaneManagerContextEditor.SaveLine(1310777)] = PaneManagerContextEditor.AttachDrive(1310781);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65414), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the two writes can land in any order of positions, for example index 3
        /// first and then index 1, since each index comes from its own call.
        /// </summary>
        public static RegistryEditor IncreaseConfig {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310789) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310793)];
                values[PaneManagerContextEditor.SaveLine(1310797)] = PaneManagerContextEditor.AttachDrive(1310801);
                values[PaneManagerContextEditor.SaveLine(1310809)] = PaneManagerContextEditor.AttachDrive(1310813);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65443), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; when the length is larger than two, the slots that neither index call
        /// names keep 0.0 in the returned array.
        /// </summary>
        public static RegistryEditor ReduceProcess {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310821) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310825)];
                values[PaneManagerContextEditor.SaveLine(1310829)] = PaneManagerContextEditor.AttachDrive(1310833);
                values[PaneManagerContextEditor.SaveLine(1310841)] = PaneManagerContextEditor.AttachDrive(1310845);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65472), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; because the flag and the array come from separate calls, a false flag
        /// does not stop the array from being sized and filled.
        /// </summary>
        public static RegistryEditor FormatNetwork {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310853) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310857)];
                values[PaneManagerContextEditor.SaveLine(1310861)] = PaneManagerContextEditor.AttachDrive(1310865);
                values[PaneManagerContextEditor.SaveLine(1310873)] = PaneManagerContextEditor.AttachDrive(1310877);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65501), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; the array is created at full length before filling, so ToggleDatabase
        /// cannot change its size, only its contents.
        /// </summary>
        public static RegistryEditor CloneSymbol {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310885) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310889)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310893);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65530), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; as with the other bulk-fill getters, the integer passed to
        /// ToggleDatabase follows directly after the size literal in this getter's run.
        /// </summary>
        public static RegistryEditor ViewTeltanex {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310926) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310930)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310934);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65559), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; a zero flag still produces a complete editor, because the flag only
        /// feeds the FormCollection constructor and does not control any later step.
        /// </summary>
        public static RegistryEditor CloseTreeNode {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1310967) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1310971)];
                PaneManagerContextEditor.ToggleDatabase(values, 1310975);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65588), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the collection receives its array through DisposeMethod only after both
        /// AttachDrive values are stored.
        /// </summary>
        public static RegistryEditor EnableView {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311008) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311012)];
                // With index results of 1 and 1 and values a then b, slot 1 ends up holding b.
                values[PaneManagerContextEditor.SaveLine(1311016)] = PaneManagerContextEditor.AttachDrive(1311020);
                values[PaneManagerContextEditor.SaveLine(1311028)] = PaneManagerContextEditor.AttachDrive(1311032);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65617), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the editor returned is a different object on every read, so reference
        /// comparison between two reads finds two separate instances.
        /// </summary>
        public static RegistryEditor UncheckMethod {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311040) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311044)];
                values[PaneManagerContextEditor.SaveLine(1311048)] = PaneManagerContextEditor.AttachDrive(1311052);
                values[PaneManagerContextEditor.SaveLine(1311060)] = PaneManagerContextEditor.AttachDrive(1311064);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65646), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the AttachDrive literals are separate from the index literals, so the
        /// position and the value of a slot can be changed independently.
        /// </summary>
        public static RegistryEditor GenerateConnection {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311072) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311076)];
                values[PaneManagerContextEditor.SaveLine(1311080)] = PaneManagerContextEditor.AttachDrive(1311084);
                values[PaneManagerContextEditor.SaveLine(1311092)] = PaneManagerContextEditor.AttachDrive(1311096);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65675), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; a failure in the second AttachDrive call discards the partly filled
        /// array along with the collection, since neither has been handed out yet.
        /// </summary>
        public static RegistryEditor SplitSolution {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311104) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311108)];
                values[PaneManagerContextEditor.SaveLine(1311112)] = PaneManagerContextEditor.AttachDrive(1311116);
                values[PaneManagerContextEditor.SaveLine(1311124)] = PaneManagerContextEditor.AttachDrive(1311128);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65704), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; whatever ToggleDatabase does with the array happens before it is
        /// attached, and the getter reads no element back.
        /// </summary>
        public static RegistryEditor AllocateComponent {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311136) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311140)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311144);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65733), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; the array element type is double, so any value ToggleDatabase stores
        /// must fit that type.
        /// </summary>
        public static RegistryEditor ReduceAspect {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311177) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311181)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311185);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65762), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; the three PaneManagerContextEditor calls run strictly in sequence:
        /// flag, then size, then fill.
        /// </summary>
        public static RegistryEditor BatchBuildPartition {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311218) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311222)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311226);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65791), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the two index calls run interleaved with the value calls, so the order
        /// is index, value, index, value.
        /// </summary>
        public static RegistryEditor RegisterForm {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311259) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311263)];
                values[PaneManagerContextEditor.SaveLine(1311267)] = PaneManagerContextEditor.AttachDrive(1311271);
                values[PaneManagerContextEditor.SaveLine(1311279)] = PaneManagerContextEditor.AttachDrive(1311283);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65820), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; a length result of 2 with index results of 0 and 1 fills the array
        /// completely with the two AttachDrive values.
        /// </summary>
        public static RegistryEditor SearchStream {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311291) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311295)];
                values[PaneManagerContextEditor.SaveLine(1311299)] = PaneManagerContextEditor.AttachDrive(1311303);
                values[PaneManagerContextEditor.SaveLine(1311311)] = PaneManagerContextEditor.AttachDrive(1311315);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65847), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the ResourceCollection is made with its parameterless constructor and
        /// gets both members through the initializer.
        /// </summary>
        public static RegistryEditor InsertResource {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311323) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311327)];
                values[PaneManagerContextEditor.SaveLine(1311331)] = PaneManagerContextEditor.AttachDrive(1311335);
                values[PaneManagerContextEditor.SaveLine(1311343)] = PaneManagerContextEditor.AttachDrive(1311347);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65874), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; AddAspect is fetched only after the collection is finished, so an
        /// exception from NavigateXmlFile still discards the finished collection.
        /// </summary>
        public static RegistryEditor ExitDevice {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311355) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311359)];
                values[PaneManagerContextEditor.SaveLine(1311363)] = PaneManagerContextEditor.AttachDrive(1311367);
                values[PaneManagerContextEditor.SaveLine(1311375)] = PaneManagerContextEditor.AttachDrive(1311379);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65901), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; larger arrays are allowed, but only two elements can ever be written
        /// here.
        /// </summary>
        public static RegistryEditor OrderNetwork {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311387) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311391)];
                values[PaneManagerContextEditor.SaveLine(1311395)] = PaneManagerContextEditor.AttachDrive(1311399);
                values[PaneManagerContextEditor.SaveLine(1311407)] = PaneManagerContextEditor.AttachDrive(1311411);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65928), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; replacing ToggleDatabase with explicit writes would move this getter
        /// to the two-slot form used by OrderNetwork.
        /// </summary>
        public static RegistryEditor BuildLine {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311419) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311423)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311427);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65955), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Bulk-fill recipe; the editor wraps exactly one FormCollection, whose DisposeMethod holds
        /// the array sized and filled above.
        /// </summary>
        public static RegistryEditor RebuildMenuItem {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311460) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311464)];
                PaneManagerContextEditor.ToggleDatabase(values, 1311468);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(65982), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; both stored values come from AttachDrive, and neither comes from the
        /// SaveLine calls that pick their positions.
        /// </summary>
        public static RegistryEditor OpenFunction {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311501) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311505)];
                values[PaneManagerContextEditor.SaveLine(1311509)] = PaneManagerContextEditor.AttachDrive(1311513);
                values[PaneManagerContextEditor.SaveLine(1311521)] = PaneManagerContextEditor.AttachDrive(1311525);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(66009), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; nothing in the getter checks the SaveLine results before use, so bad
        /// results surface only as exceptions from the array operations.
        /// </summary>
        public static RegistryEditor DetachProject {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311533) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311537)];
                values[PaneManagerContextEditor.SaveLine(1311541)] = PaneManagerContextEditor.AttachDrive(1311545);
                values[PaneManagerContextEditor.SaveLine(1311553)] = PaneManagerContextEditor.AttachDrive(1311557);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(66038), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the array length must exceed both index results, for example at least 4
        /// when an index of 3 comes back.
        /// </summary>
        public static RegistryEditor RebuildTreeNode {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311565) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311569)];
                values[PaneManagerContextEditor.SaveLine(1311573)] = PaneManagerContextEditor.AttachDrive(1311577);
                values[PaneManagerContextEditor.SaveLine(1311585)] = PaneManagerContextEditor.AttachDrive(1311589);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(66067), QuoteComponent = collection });
            }
        }
        /// <summary>
        /// Two-slot recipe; the last property in this part, built the same way as the others with
        /// its own literal arguments.
        /// </summary>
        public static RegistryEditor ReplaceStream {
            get {
                var collection = new FormCollection(PaneManagerContextEditor.SaveLine(1311597) != 0);
                var values = new double[PaneManagerContextEditor.SaveLine(1311601)];
                // A negative or too-large index result throws here before AttachDrive runs, and
                // the rest of the getter is skipped.
                values[PaneManagerContextEditor.SaveLine(1311605)] = PaneManagerContextEditor.AttachDrive(1311609);
                values[PaneManagerContextEditor.SaveLine(1311617)] = PaneManagerContextEditor.AttachDrive(1311621);
                collection.DisposeMethod = values;
                return new RegistryEditor(new ResourceCollection() { AddAspect = IconConverterContextEditor.NavigateXmlFile(66096), QuoteComponent = collection });
            }
        }
    }
}
