/*
 * ActionSite and BuilderService are views over an AddinHelper dictionary. Their properties read
 * and write entries under fixed keys, wrapping values as DriveLoader, BuilderResolver, Component
 * or an options list. ActionSite's internal constructor decodes a SolutionList into an int array
 * once, passing some entries through a ConfigResolver, and reads options the same way; later
 * changes to the dictionary do not refresh these cached fields. BuilderService keeps one value
 * outside the dictionary, in its own DriveLoader field. Its public constructors set defaults
 * through the property setters, so the setters' rules apply to those defaults too.
 */
using MivaFen;
using System;

namespace MivaFen.Inspector
{
	public class ActionSite
	{
		/// <summary>
		/// Backing store for most properties; the public constructor creates a fresh one, while the
		/// internal one adopts the caller's instance.
		/// </summary>
		private AddinHelper dictionary;

		/// <summary>
		/// Filled once by the internal constructor; after the public constructor it stays null
		/// until ReplaceComponent is set.
		/// </summary>
		private int[] numbers;

		/// <summary>
		/// Cached options; null when the dictionary held no SolutionList under firstMessage.
		/// </summary>
		private SolutionOptions options;

		public ActionSite ()
		{
			dictionary = new AddinHelper ();

			// Seeds the entry that AttachDrive reads and writes, so a new instance already has a
			// value there.
			dictionary [IconConverterContextEditor.NavigateXmlFile(2880)] = new DriveLoader (IconConverterContextEditor.NavigateXmlFile(3042));
		}

		internal ActionSite (AddinHelper dictionary, ConfigResolver resolver)
		{

			this.dictionary = dictionary;

			// Requires a SolutionList under windowHandle; if the entry is missing or of another
			// type, list is null and the next line throws NullReferenceException.
			var list = dictionary [SelectionLoader.windowHandle] as SolutionList;

			// The array length comes from OpenQueue, and any slot the loop does not visit keeps
			// its default of zero.
			numbers = new int[list.OpenQueue];

			for (int i = PaneManagerContextEditor.SaveLine(3600); i < numbers.Length; i += PaneManagerContextEditor.SaveLine(3616)) {

				long number = PaneManagerContextEditor.SaveLine(3604);

				// Each entry is tried as a NodeTable first, then as an AspectStack; any other type
				// keeps the default number set above.
				var node = list [i] as NodeTable;

				if (node != null) {

					number = node.SaveComponent;

				} else {

					var stack = list [i] as AspectStack;

					if (stack != null)
						number = stack.DetachForm;
				}

				// The raw number is replaced by resolver.SavePage only when the comparison outcome
				// equals the second constant; otherwise it is stored unchanged.
				if ((number == PaneManagerContextEditor.SaveLine(3608) ? 1 : 0) == 
					PaneManagerContextEditor.SaveLine(3612))
					number = resolver.SavePage (number);

				// In the default unchecked context, a long outside int range wraps instead of
				// throwing.
				numbers [i] = (int)number;
			}

			var optionsList = dictionary [SelectionLoader.firstMessage] as SolutionList;

			// A missing or non-list entry leaves options null.
			if (optionsList != null)
				options = SolutionOptions.ViewVector (optionsList);
		}

		/// <summary>
		/// Replacing the dictionary here does not rebuild numbers or options, which still describe
		/// the old dictionary.
		/// </summary>
		internal AddinHelper RebuildAddin {
			get {
				return dictionary;
			}
			set {
				dictionary = value;
			}
		}

		public int[] ReplaceComponent {
			get {
				return numbers;
			}

			set {

				if (value == null)
					throw new ArgumentNullException (IconConverterContextEditor.NavigateXmlFile(2826), 
						IconConverterContextEditor.NavigateXmlFile(2837));

				// Stores the caller's array itself, so later edits to that array show through the
				// getter.
				numbers = value;
			}
		}

		public string AttachDrive {
			get {

				// Reads the entry seeded by the constructor and written by the setter, passing an
				// empty string as the fallback argument.
				var text = dictionary.CleanPackage (IconConverterContextEditor.NavigateXmlFile(2880), "");

				if (text.Length > PaneManagerContextEditor.SaveLine(3580) && text [PaneManagerContextEditor.SaveLine(3584)] == 
					PaneManagerContextEditor.SaveLine(3588)) {

					// When both the length check and the character check pass, a prefix is cut off
					// and the rest goes through VectorAttribute.ToggleDatabase; otherwise the
					// stored text is returned unchanged.
					text = text.Substring (PaneManagerContextEditor.SaveLine(3596));

					text = VectorAttribute.ToggleDatabase (text);
				}

				return text;
			}
			set {

				// Empty strings are rejected with ArgumentNullException, as null is.
				if (String.IsNullOrEmpty (value))
					throw new ArgumentNullException (IconConverterContextEditor.NavigateXmlFile(2911), 
						IconConverterContextEditor.NavigateXmlFile(2940));

				// The prefix picks the wrapper type: DriveLoader for values that start with it,
				// BuilderResolver for all others.
				if (value.StartsWith (IconConverterContextEditor.NavigateXmlFile(1671)))
					dictionary [IconConverterContextEditor.NavigateXmlFile(2880)] = new DriveLoader (value);
				else
					dictionary [IconConverterContextEditor.NavigateXmlFile(2880)] = new BuilderResolver (value);
			}
		}

		public SolutionOptions ToggleDatabase {
			get {
				return options;
			}

			set {

				// The field is assigned before the dictionary is touched; a null value calls
				// QuoteWindow with a key instead of storing anything.
				options = value;

				if (options == null)
					dictionary.QuoteWindow (IconConverterContextEditor.NavigateXmlFile(3019));
				else
					dictionary [SelectionLoader.firstMessage] = value.DetachRegistry;
			}
		}

	}

	public class BuilderService
	{

		/// <summary>
		/// Holds every value except RebuildAddin's, which lives in nameValue.
		/// </summary>
		private AddinHelper dictionary;

		private DriveLoader nameValue;

		/// <summary>
		/// Defaults are written through the property setters, so the ReplaceComponent clamp applies
		/// to them too.
		/// </summary>
		public BuilderService () : this (new AddinHelper ())
		{

			ReplaceComponent = PaneManagerContextEditor.SaveLine(3720);

			AttachDrive = (ServerEditor)PaneManagerContextEditor.SaveLine(3724);
		}

		/// <summary>
		/// Runs the parameterless constructor first, then overwrites its three defaults.
		/// </summary>
		public BuilderService (string lineAvailable, int managerInitialized, ServerEditor activeMessage) : this ()
		{

			RebuildAddin = lineAvailable;

			ReplaceComponent = managerInitialized;

			AttachDrive = activeMessage;
		}

		/// <summary>
		/// Adopts the given dictionary without writing defaults, so ReplaceComponent and
		/// AttachDrive return their getters' fallback values until they are set.
		/// </summary>
		internal BuilderService (AddinHelper dictionary)
		{

			this.dictionary = dictionary;

			nameValue = new DriveLoader (IconConverterContextEditor.NavigateXmlFile(3277));
		}

		internal AddinHelper SaveLine {
			get {
				return dictionary;
			}
			set {
				dictionary = value;
			}
		}

		public string RebuildAddin {

			get {
				return nameValue.AddMethod;
			}
			set {
				nameValue.AddMethod	= value;
			}
		}

		public int ReplaceComponent {
			get {
				return dictionary.AttachConnection (IconConverterContextEditor.NavigateXmlFile(3055), PaneManagerContextEditor.SaveLine(3620));
			}

			set {

				// Values below the threshold are replaced with a fixed value rather than rejected.
				if (value < PaneManagerContextEditor.SaveLine(3624))
					value = PaneManagerContextEditor.SaveLine(3628);

				dictionary [SelectionLoader.filterHandle] = new Component (value);
			}
		}

		public ServerEditor AttachDrive {
			get {

				// Kept when the stored name is missing or matches none of the names below.
				var result = PaneManagerContextEditor.SaveLine(3632);

				var name = dictionary.CleanPackage (IconConverterContextEditor.NavigateXmlFile(3086), "");

				// The names tested here are the same strings that the setter's switch writes. For
				// example, setting activeMessage writes the name this chain tests second, which
				// yields the second result value.
				if (name == IconConverterContextEditor.NavigateXmlFile(3111))
					result = PaneManagerContextEditor.SaveLine(3680);
				else if (name == IconConverterContextEditor.NavigateXmlFile(3120))
					result = PaneManagerContextEditor.SaveLine(3684);
				else if (name == IconConverterContextEditor.NavigateXmlFile(3129))
					result = PaneManagerContextEditor.SaveLine(3688);
				else if (name == IconConverterContextEditor.NavigateXmlFile(3138))
					result = PaneManagerContextEditor.SaveLine(3692);
				else if (name == IconConverterContextEditor.NavigateXmlFile(3147))
					result = PaneManagerContextEditor.SaveLine(3696);
				else if (name == IconConverterContextEditor.NavigateXmlFile(3156))
					result = PaneManagerContextEditor.SaveLine(3700);
				else if (name == IconConverterContextEditor.NavigateXmlFile(3165))
					result = PaneManagerContextEditor.SaveLine(3704);
				else if (name == IconConverterContextEditor.NavigateXmlFile(3174))
					result = PaneManagerContextEditor.SaveLine(3708);

				return (ServerEditor)result;
			}

			set {

				// lineAvailable has no stored name and cannot be written.
				if (value == ServerEditor.lineAvailable)
					throw new ArgumentOutOfRangeException (IconConverterContextEditor.NavigateXmlFile(3183), IconConverterContextEditor.NavigateXmlFile(3204));

				// Default name used when the switch matches no case; it is the same name as the
				// messageCollection case.
				var name = IconConverterContextEditor.NavigateXmlFile(3147);

				// Every name written comes from this switch or from the default above;
				// lineAvailable never reaches it because of the earlier check.
				switch (value) {
				case ServerEditor.managerInitialized:
					{
						name = IconConverterContextEditor.NavigateXmlFile(3111);
						break;
					}
				case ServerEditor.activeMessage:
					{
						name = IconConverterContextEditor.NavigateXmlFile(3120);
						break;
					}
				case ServerEditor.lastPropStore:
					{
						name = IconConverterContextEditor.NavigateXmlFile(3129);
						break;
					}
				case ServerEditor.childVariable:
					{
						name = IconConverterContextEditor.NavigateXmlFile(3138);
						break;
					}
				case ServerEditor.messageCollection:
					{
						name = IconConverterContextEditor.NavigateXmlFile(3147);
						break;
					}
				case ServerEditor.activeManager:
					{
						name = IconConverterContextEditor.NavigateXmlFile(3156);
						break;
					}
				case ServerEditor.addressAvailable:
					{
						name = IconConverterContextEditor.NavigateXmlFile(3165);
						break;
					}
				case ServerEditor.lockMap:
					{
						name = IconConverterContextEditor.NavigateXmlFile(3174);
						break;
					}
				}

				dictionary [SelectionLoader.managerInstance] = new DriveLoader (name);
			}
		}

	}

}
