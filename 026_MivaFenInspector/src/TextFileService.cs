/*
 * Extends DeviceHelper with settings stored in its inherited lineAvailable entries. These settings
 * are a SolutionOptions kept under urlList and two boolean flags.
 */
namespace MivaFen.Inspector
{
	public class TextFileService : DeviceHelper
	{
		SolutionOptions managerInitialized;

		/// <summary>
		/// Initializes a new instance of TextFileService class.
		/// </summary>
		public TextFileService()
		{
			// Tags a newly built instance with valuesMap under userDataPosition.
			lineAvailable[SelectionLoader.userDataPosition] = SelectionLoader.valuesMap;
		}

		/// <summary>
		/// Initializes a new instance of the TextFileService class with specified source attached to.
		/// </summary>
		internal TextFileService(AddinHelper lineAvailable) : base(lineAvailable)
		{
			// The constructor parameter shadows the inherited lineAvailable, so this reads urlList
			// from the source helper. When it is absent, ReplaceComponent stays null.
			OptionsConverter userData = lineAvailable[SelectionLoader.urlList];

			if (userData != null)
			{
				managerInitialized = SolutionOptions.ViewVector(userData);
			}
		}

		public SolutionOptions ReplaceComponent
		{
			get { return managerInitialized; }
			// Stores the CloneMenuItem result under urlList, or null when the value is null.
			set
			{
				managerInitialized = value;

				if (managerInitialized != null)
				{
					lineAvailable[SelectionLoader.urlList] = managerInitialized.CloneMenuItem;
				}
				else
				{
					lineAvailable[SelectionLoader.urlList] = null;
				}
			}
		}

		public bool AttachDrive
		{
			get
			{
				// Reads parentKeywords through SaveMemory with a default formed by comparing a
				// looked-up integer with zero; the setter wraps the value in a StubResolver.
				return lineAvailable.SaveMemory(SelectionLoader.parentKeywords,
					PaneManagerContextEditor.SaveLine(1393482) != 0);
			}

			set { lineAvailable[SelectionLoader.parentKeywords] = new StubResolver(value); }
		}

		public bool ToggleDatabase
		{
			get
			{
				// Same pattern as AttachDrive, under the variableLength key.
				return lineAvailable.SaveMemory(SelectionLoader.variableLength,
					PaneManagerContextEditor.SaveLine(1393486) != 0);
			}

			set { lineAvailable[SelectionLoader.variableLength] = new StubResolver(value); }
		}
	}
}
