/*
 * Defines a set of static read-only properties on RegistryEditor, each of which builds and returns
 * a new RegistryEditor whenever it is read. Every getter follows one recipe. It builds a
 * FormCollection from a looked-up flag, allocates a double array of looked-up length, fills it and
 * attaches it as DisposeMethod. It then wraps that FormCollection, together with a value from
 * IconConverterContextEditor.NavigateXmlFile, in a ResourceCollection that goes to the
 * RegistryEditor constructor. All flags, lengths, indexes and doubles come from
 * PaneManagerContextEditor lookups keyed by integer literals. The getters differ only in those
 * keys and in how the array is filled: some write two slots through SaveLine indexes and
 * AttachDrive values, the rest hand the whole array to ToggleDatabase.
 */
namespace MivaFen.Inspector {
    public partial class RegistryEditor : ProcessResolver {

        /// <summary>
        /// Builds a fresh instance on every read and stores nothing, so a caller that needs one
        /// shared object must keep the returned reference itself.
        /// </summary>
        public static RegistryEditor UnregisterTreeNode {
            get {
                // The value looked up under the key is reduced to a flag: zero gives false, any
                // other value gives true, and that flag is all the FormCollection constructor
                // receives.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303384) != 0)));
                // The looked-up number becomes the array length; a length of zero yields an empty
                // array, and a negative value makes the allocation throw before the controller or
                // editor exist.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303388)];
                // Both the slot and its content are looked up: SaveLine picks which index is
                // written and AttachDrive supplies the double stored there. An index at or past
                // the length looked up above throws IndexOutOfRangeException.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303392)] = PaneManagerContextEditor.AttachDrive(1303396);
                // A second index/value pair. If both index lookups give the same slot, this write
                // replaces the first. In an array longer than two, unnamed slots keep their
                // default 0.0; with a length of 3 and indexes 0 and 2, slot 1 stays 0.0.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303404)] = PaneManagerContextEditor.AttachDrive(1303408);
                // Attached only after both writes, so the FormCollection receives the array in its
                // final state whether its setter keeps the reference or copies it.
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59662);
                controller.QuoteComponent = formCollection;
                // The constructor gets a controller whose AddAspect and QuoteComponent are already
                // assigned, so it is never handed a partly filled controller.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        /// <summary>
        /// Same construction as the getters that fill two slots by hand, except that the whole
        /// array is filled by a single call keyed by one integer.
        /// </summary>
        public static RegistryEditor FindPartition {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303416) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303420)];
                // ToggleDatabase receives the array reference and a key; any writes it makes land
                // in this same array, and slots it leaves alone stay 0.0. It is handed whatever
                // length the lookup above gave, including zero.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1303424);
                // Assigned after the fill, so DisposeMethod is given an array that has already
                // been populated.
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // The key here differs from every other getter's in this class, so each property
                // asks NavigateXmlFile for its own AddAspect value.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59689);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        /// <summary>
        /// Reading this property twice yields two separate RegistryEditor objects, each built
        /// around its own newly allocated array and FormCollection.
        /// </summary>
        public static RegistryEditor UncheckDirectory {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303457) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303461)];
                // The fill key sits four above the length key, and the keys rise in steps of four
                // within this getter.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1303465);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59716);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor QuoteToolbox {
            get {
                // When the looked-up flag is zero the FormCollection is built with false; the rest
                // of the recipe runs the same either way, since nothing in this getter branches on
                // it.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303498) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303502)];
                // Fills the array in place before it is attached; without this call every slot
                // would remain 0.0.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1303506);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59743);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor UnregisterWindow {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303539) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303543)];
                // The index lookup runs before the value lookup, because C# evaluates the array
                // element target before the right-hand side of the assignment.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303547)] = PaneManagerContextEditor.AttachDrive(1303551);
                // Within this getter each AttachDrive key is four above its index key, and the
                // second index key is eight above the first AttachDrive key.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303559)] = PaneManagerContextEditor.AttachDrive(1303563);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59770);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        /// <summary>
        /// Two-slot getter whose first key is eight above UnregisterWindow's last.
        /// </summary>
        public static RegistryEditor SaveStub {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303571) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303575)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303579)] = PaneManagerContextEditor.AttachDrive(1303583);
                // If the looked-up length were 1, both index lookups would have to name slot 0 for
                // the writes to succeed, and this second value would then replace the first.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303591)] = PaneManagerContextEditor.AttachDrive(1303595);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59799);
                controller.QuoteComponent = formCollection;
                // Only the controller is passed on; the FormCollection reaches the new
                // RegistryEditor solely through QuoteComponent.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor AttachConnection {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303603) != 0)));
                // No minimum length is enforced here; the two writes that follow decide whether
                // the length was large enough.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303607)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303611)] = PaneManagerContextEditor.AttachDrive(1303615);
                // Written last, so if its index equals the earlier one, this value is what the
                // slot holds.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303623)] = PaneManagerContextEditor.AttachDrive(1303627);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // NavigateXmlFile's result is stored as-is in AddAspect, with no null or empty
                // check in this getter.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59828);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor SearchControl {
            get {
                // The flag is computed first, so a failing lookup here stops the getter before any
                // array is allocated.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303635) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303639)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303643)] = PaneManagerContextEditor.AttachDrive(1303647);
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303655)] = PaneManagerContextEditor.AttachDrive(1303659);
                // After this assignment the getter does not touch the array again, so its contents
                // are the two writes plus default zeros.
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59857);
                controller.QuoteComponent = formCollection;
                // The local is returned unchanged; nothing runs between construction and return.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        /// <summary>
        /// ToggleDatabase variant, as opposed to the two-slot getters whose arrays are written
        /// element by element.
        /// </summary>
        public static RegistryEditor CleanPackage {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303667) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303671)];
                // No index lookup happens here, so which slots are set is decided entirely inside
                // ToggleDatabase.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1303675);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59886);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor SaveMemory {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303708) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303712)];
                // The key passed here is four above the length key, 1303716 against 1303712.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1303716);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // Its NavigateXmlFile key is 29 above the previous getter's, while earlier gaps
                // were 27, so these keys do not rise by a fixed step across the class.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59915);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor AttachSymbol {
            get {
                // Any non-zero lookup result gives the same true flag, so only the zero case is
                // distinguished.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303749) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303753)];
                // If the looked-up length is zero, the array handed over here is empty and there
                // is nothing for the fill to write.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1303757);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59944);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor CleanOptions {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303790) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303794)];
                // A negative index from the lookup throws just as one too large does, since C#
                // arrays start at index 0.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303798)] = PaneManagerContextEditor.AttachDrive(1303802);
                // Given a length of 2 and distinct indexes 0 and 1, this write completes the array
                // and no default 0.0 remains.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303810)] = PaneManagerContextEditor.AttachDrive(1303814);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // The controller is a new object per read, so assigning AddAspect here never
                // alters the controller behind another RegistryEditor.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(59973);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor SaveComponent {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303822) != 0)));
                // The allocated array holds doubles, so every slot starts at 0.0 until written.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303826)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303830)] = PaneManagerContextEditor.AttachDrive(1303834);
                // The value key is the index key plus four, here 1303842 and 1303846.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303842)] = PaneManagerContextEditor.AttachDrive(1303846);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60000);
                // QuoteComponent holds the FormCollection built above, which already carries the
                // finished array.
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor CleanAssistant {
            get {
                // The first key of this getter, 1303854, is eight above SaveComponent's last
                // AttachDrive key.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303854) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303858)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303862)] = PaneManagerContextEditor.AttachDrive(1303866);
                // If this lookup throws, the getter fails with the array partly filled and nothing
                // is returned.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303874)] = PaneManagerContextEditor.AttachDrive(1303878);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60027);
                controller.QuoteComponent = formCollection;
                // The constructor is the last step; if it throws, the controller and
                // FormCollection built so far are dropped.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor SelectMenu {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303886) != 0)));
                // The length comes from its own key and is not checked here against the index keys
                // that follow.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303890)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303894)] = PaneManagerContextEditor.AttachDrive(1303898);
                // Two writes are the most this getter performs; any slot beyond the two named
                // indexes remains 0.0.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1303906)] = PaneManagerContextEditor.AttachDrive(1303910);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // AddAspect is taken from NavigateXmlFile keyed by 60054, the next in this class's
                // rising run of such keys.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60054);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor DetachForm {
            get {
                // The FormCollection is created before the array it will hold, so the flag lookup
                // runs even when the length lookup later fails.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303918) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303922)];
                // Only one key reaches ToggleDatabase, so the helper alone decides what values go
                // into the array and where.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1303926);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // Every getter in this class ends with these same steps; only this key and the
                // FormCollection differ.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60081);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ResolveXmlFile {
            get {
                // Its keys start 33 above DetachForm's fill key, a larger gap than the eight that
                // follows the two-slot getters.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1303959) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1303963)];
                // The array is filled in place; the local still refers to that same array, so the
                // next statement attaches the filled contents.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1303967);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60108);
                controller.QuoteComponent = formCollection;
                // Wraps the controller; the getter keeps no state of its own, so nothing links
                // this RegistryEditor to later reads.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        /// <summary>
        /// Another ToggleDatabase getter; its body matches ResolveXmlFile's apart from the keys.
        /// </summary>
        public static RegistryEditor CleanSolution {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304000) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304004)];
                // No try/catch surrounds this call, so any exception from ToggleDatabase ends the
                // read of this property.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304008);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60135);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ShowProject {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304041) != 0)));
                // With a looked-up length of 5, say, only the two indexes written below would hold
                // data and three slots would stay 0.0.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304045)];
                // The index comes from a key four below its value key, 1304049 then 1304053.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304049)] = PaneManagerContextEditor.AttachDrive(1304053);
                // If this index equals the one above, that slot ends up holding only the second
                // AttachDrive value.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304061)] = PaneManagerContextEditor.AttachDrive(1304065);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60162);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ClearWindow {
            get {
                // The flag is fixed at construction, and this getter sets nothing on the
                // FormCollection besides DisposeMethod.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304073) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304077)];
                // Index and value come from separate keys, so the value stored does not depend on
                // which slot it goes to.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304081)] = PaneManagerContextEditor.AttachDrive(1304085);
                // Its keys, 1304093 and 1304097, are the last this getter reads from
                // PaneManagerContextEditor.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304093)] = PaneManagerContextEditor.AttachDrive(1304097);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60189);
                controller.QuoteComponent = formCollection;
                // The returned object is the only place this code keeps the new controller.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor UncheckAction {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304105) != 0)));
                // Allocated fresh per read, so the writes below never reach an array owned by an
                // earlier RegistryEditor.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304109)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304113)] = PaneManagerContextEditor.AttachDrive(1304117);
                // The second index key is eight above the first value key, keeping the
                // index-then-value order of the first pair.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304125)] = PaneManagerContextEditor.AttachDrive(1304129);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60216);
                // The FormCollection goes in as QuoteComponent after AddAspect is set; both happen
                // before construction.
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor GenerateBuilder {
            get {
                // Keys here begin at 1304137, eight past UncheckAction's last key 1304129.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304137) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304141)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304145)] = PaneManagerContextEditor.AttachDrive(1304149);
                // After this write the getter stops changing the array, and nothing later
                // reassigns DisposeMethod.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304157)] = PaneManagerContextEditor.AttachDrive(1304161);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // 60243 is this getter's NavigateXmlFile key, 27 above UncheckAction's 60216.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60243);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ReduceOptions {
            get {
                // Begins eight above GenerateBuilder's last AttachDrive key, the same gap that
                // follows the other two-slot getters.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304169) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304173)];
                // Whatever ToggleDatabase writes is visible through the local afterwards, because
                // arrays are reference types.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304177);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60270);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor NavigateActivity {
            get {
                // Its first key, 1304210, is 33 above ReduceOptions's fill key 1304177.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304210) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304214)];
                // This call is the getter's only source of array contents; no element is assigned
                // directly.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304218);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60297);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        /// <summary>
        /// Third ToggleDatabase getter in a row; the three differ only in their four integer keys.
        /// </summary>
        public static RegistryEditor PublishNode {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304251) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304255)];
                // ToggleDatabase learns the looked-up length only through the array itself, since
                // no separate count is passed.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304259);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60324);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor RegisterProcess {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304292) != 0)));
                // The length key 1304296 is read before either index, so the array's bounds are
                // fixed before any write happens.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304296)];
                // If the index lookup gave 0 and the value lookup 1.5, slot 0 would hold 1.5 after
                // this line.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304300)] = PaneManagerContextEditor.AttachDrive(1304304);
                // A write to the same slot would overwrite the 1.5 from the example above;
                // distinct indexes keep both values.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304312)] = PaneManagerContextEditor.AttachDrive(1304316);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60351);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor DisableToolbar {
            get {
                // The flag becomes false only for an exact zero result.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304324) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304328)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304332)] = PaneManagerContextEditor.AttachDrive(1304336);
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304344)] = PaneManagerContextEditor.AttachDrive(1304348);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60380);
                controller.QuoteComponent = formCollection;
                // The RegistryEditor itself is not configured further after construction in this
                // getter.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ShowServer {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304356) != 0)));
                // A looked-up length of 0 would make the first write below throw, since an empty
                // array has no slots.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304360)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304364)] = PaneManagerContextEditor.AttachDrive(1304368);
                // Its value key 1304380 is the last key this getter reads from
                // PaneManagerContextEditor.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304376)] = PaneManagerContextEditor.AttachDrive(1304380);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60409);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor EditStream {
            get {
                // Its keys begin at 1304388, eight after ShowServer's last.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304388) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304392)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304396)] = PaneManagerContextEditor.AttachDrive(1304400);
                // Both writes go through the same local, which DisposeMethod then receives whole.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304408)] = PaneManagerContextEditor.AttachDrive(1304412);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // The NavigateXmlFile key 60438 is 29 above ShowServer's 60409.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60438);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor RebuildConnection {
            get {
                // First of three consecutive ToggleDatabase getters; its keys start eight after
                // EditStream's last.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304420) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304424)];
                // Keyed by 1304428, four above the length key 1304424.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304428);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60467);
                controller.QuoteComponent = formCollection;
                // Each read constructs a RegistryEditor even if the caller needs it only briefly,
                // since no cached copy exists.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor AttachSelection {
            get {
                // Keys start 33 past RebuildConnection's fill key 1304428.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304461) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304465)];
                // The array is non-null when passed, having just been allocated, even if its
                // length is zero.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304469);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60496);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ListXmlFile {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304502) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304506)];
                // Any return value from ToggleDatabase is ignored; its effect reaches the getter
                // only through the array it was given.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304510);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // 60525 follows AttachSelection's 60496 by 29.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60525);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ChangeMemory {
            get {
                // The flag key 1304543 is 33 above ListXmlFile's fill key, the gap seen after each
                // ToggleDatabase getter here.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304543) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304547)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304551)] = PaneManagerContextEditor.AttachDrive(1304555);
                // With indexes 1 and 0 in that order, slot 1 is written before slot 0; the order
                // of the writes matters only when the indexes match.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304563)] = PaneManagerContextEditor.AttachDrive(1304567);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60554);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor RegisterMenuItem {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304575) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304579)];
                // Each write stores the double exactly as AttachDrive returns it, with no rounding
                // or range check in this getter.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304583)] = PaneManagerContextEditor.AttachDrive(1304587);
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304595)] = PaneManagerContextEditor.AttachDrive(1304599);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60581);
                controller.QuoteComponent = formCollection;
                // The new RegistryEditor is the getter's only output; no static field records it.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor AttachStream {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304607) != 0)));
                // Starts zeroed; with a length of 4 and indexes 1 and 3, slots 0 and 2 would stay
                // 0.0.
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304611)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304615)] = PaneManagerContextEditor.AttachDrive(1304619);
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304627)] = PaneManagerContextEditor.AttachDrive(1304631);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // Same controller shape as every getter here: one NavigateXmlFile value and one
                // FormCollection.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60608);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        /// <summary>
        /// Two-slot getter whose keys follow on from AttachStream's by eight.
        /// </summary>
        public static RegistryEditor RemoveImage {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304639) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304643)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304647)] = PaneManagerContextEditor.AttachDrive(1304651);
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304659)] = PaneManagerContextEditor.AttachDrive(1304663);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60635);
                controller.QuoteComponent = formCollection;
                // RegistryEditor derives from ProcessResolver; this getter relies only on the
                // constructor that takes a ResourceCollection.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor SaveMenu {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304671) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304675)];
                // Fill key 1304679 sits four above the length key 1304675.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304679);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60662);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor AllocateBookmark {
            get {
                // Begins 33 after SaveMenu's fill key, at 1304712.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304712) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304716)];
                // No element is indexed in this getter itself, so the getter raises no
                // IndexOutOfRangeException of its own.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304720);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60689);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ProcessImage {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304753) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304757)];
                // This fill is the getter's last PaneManagerContextEditor lookup; the AddAspect
                // value below comes from NavigateXmlFile instead.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304761);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60716);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor FindProcess {
            get {
                // Keys resume the two-slot pattern, starting 33 after ProcessImage's fill key.
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304794) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304798)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304802)] = PaneManagerContextEditor.AttachDrive(1304806);
                // An index one past the last slot, such as 2 for a length of 2, throws and the
                // property read fails.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304814)] = PaneManagerContextEditor.AttachDrive(1304818);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60743);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor HidePath {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304826) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304830)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304834)] = PaneManagerContextEditor.AttachDrive(1304838);
                // The two stored values are not compared or combined; each lands in its own slot
                // unless the indexes coincide.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304846)] = PaneManagerContextEditor.AttachDrive(1304850);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60770);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ResolveDialog {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304858) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304862)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304866)] = PaneManagerContextEditor.AttachDrive(1304870);
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304878)] = PaneManagerContextEditor.AttachDrive(1304882);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60797);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ChangeNetwork {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304890) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304894)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304898)] = PaneManagerContextEditor.AttachDrive(1304902);
                // Last AttachDrive lookup before the run of three ToggleDatabase getters that
                // follows.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1304910)] = PaneManagerContextEditor.AttachDrive(1304914);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60824);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor CloseAssistant {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304922) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304926)];
                // Begins the last run of ToggleDatabase getters; the array arrives here
                // zero-filled.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304930);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60851);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor ReplaceMenu {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1304963) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1304967)];
                // Fill key 1304971, four above the length key 1304967.
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1304971);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60878);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        public static RegistryEditor FreeMenu {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1305004) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1305008)];
                PaneManagerContextEditor.ToggleDatabase(formCollection_DisposeMethod, 1305012);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                // 60905 is 27 above ReplaceMenu's 60878.
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60905);
                controller.QuoteComponent = formCollection;
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }

        /// <summary>
        /// Last property here and a two-slot getter; its first key is 33 past FreeMenu's fill key.
        /// </summary>
        public static RegistryEditor RegisterMemory {
            get {
                FormCollection formCollection = new FormCollection(((PaneManagerContextEditor.SaveLine(1305045) != 0)));
                double[] formCollection_DisposeMethod = new double[PaneManagerContextEditor.SaveLine(1305049)];
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1305053)] = PaneManagerContextEditor.AttachDrive(1305057);
                // Final write; the array is complete once this write and the one above have run.
                formCollection_DisposeMethod[PaneManagerContextEditor.SaveLine(1305065)] = PaneManagerContextEditor.AttachDrive(1305069);
                formCollection.DisposeMethod = formCollection_DisposeMethod;
                ResourceCollection controller = new ResourceCollection();
                controller.AddAspect = IconConverterContextEditor.NavigateXmlFile(60932);
                controller.QuoteComponent = formCollection;
                // Returns the newly built editor; like every property here, it reuses no object
                // from earlier reads.
                RegistryEditor registryMethods = new RegistryEditor(controller);

                return registryMethods;
            }
        }
    }
}
