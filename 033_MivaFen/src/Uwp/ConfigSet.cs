/*
 * Holds six related values per instance, each set once by the constructor and only read back
 * through a matching read-only property, so an instance never changes after it is built. A static
 * array of ten prebuilt instances sits in captionMap.
 */
namespace MivaFen.Uwp
{
	internal class ConfigSet
	{
		private BuilderContext activeCategory;

		private bool nextLine;

		private int manager;

		private ContextSettings idToken;

		private SolutionEditor userDataToken;

		private FileTable lastReason;

		/// <summary>
		/// Ten preset entries. Only the first has a false flag and a zero number. From the second
		/// entry on, the number rises by 128 each step: 2381, 2509, and so on up to 3405. By
		/// zero-based index, all entries except 7 and 9 use SolutionEditor.activeCategory, and only
		/// entries 7 and 8 use FileTable.nextLine.
		/// </summary>
		internal static ConfigSet[] captionMap = new ConfigSet[]
		{
			new ConfigSet(BuilderContext.activeCategory, false, 0, ContextSettings.idToken, SolutionEditor.activeCategory, FileTable.activeCategory),
			new ConfigSet(BuilderContext.userDataToken, true, 2381, ContextSettings.idToken, SolutionEditor.activeCategory, FileTable.activeCategory),
			new ConfigSet(BuilderContext.lastReason, true, 2509, ContextSettings.manager, SolutionEditor.activeCategory, FileTable.activeCategory),
			new ConfigSet(BuilderContext.captionMap, true, 2637, ContextSettings.nextLine, SolutionEditor.activeCategory, FileTable.activeCategory),
			new ConfigSet(BuilderContext.idAvailable, true, 2765, ContextSettings.idToken, SolutionEditor.activeCategory, FileTable.activeCategory),
			new ConfigSet(BuilderContext.managerHandle, true, 2893, ContextSettings.activeCategory, SolutionEditor.activeCategory, FileTable.activeCategory),
			new ConfigSet(BuilderContext.idToken, true, 3021, ContextSettings.userDataToken, SolutionEditor.activeCategory, FileTable.activeCategory),
			new ConfigSet(BuilderContext.generatorHeader, true, 3149, ContextSettings.userDataToken, SolutionEditor.nextLine, FileTable.nextLine),
			new ConfigSet(BuilderContext.lockToken, true, 3277, ContextSettings.userDataToken, SolutionEditor.activeCategory, FileTable.nextLine),
			new ConfigSet(BuilderContext.userDataLength, true, 3405, ContextSettings.activeCategory, SolutionEditor.manager, FileTable.activeCategory)
		};

		/// <summary>
		/// Each property returns one field unchanged, pairing off in declaration order: FreeQueue
		/// returns activeCategory, JoinToolbox returns nextLine, and so on down to DeployAddin
		/// returning lastReason.
		/// </summary>
		internal BuilderContext FreeQueue => this.activeCategory;

		internal bool JoinToolbox => this.nextLine;

		internal int CopyImage => this.manager;

		internal ContextSettings CheckEmulator => this.idToken;

		internal SolutionEditor ExtractSelection => this.userDataToken;

		internal FileTable DeployAddin => this.lastReason;

		internal ConfigSet(BuilderContext activeCategory, bool nextLine, int manager, ContextSettings idToken, SolutionEditor userDataToken, FileTable lastReason)
		{
			this.activeCategory = activeCategory;
			this.nextLine = nextLine;
			this.manager = manager;
			this.idToken = idToken;
			this.userDataToken = userDataToken;
			this.lastReason = lastReason;
		}
	}
}
