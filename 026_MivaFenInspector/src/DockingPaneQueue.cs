using System;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Contains queue content
	/// </summary>
	public class DockingPaneQueue
	{
		/// <summary>
		/// Every public method normalizes a path the same way before using it as a key here, so
		/// replace, remove and listing all see matching keys.
		/// </summary>
		private FormSet innerDictionary;

		public DockingPaneQueue()
		{
			this.innerDictionary = new PackageLoader();
		}

		internal DockingPaneQueue(FormSet dictionary)
		{
			this.innerDictionary = dictionary;
		}

		/// <summary>
		/// Gets inner dictionary.
		/// </summary>
		public FormSet CloneDialog
		{
			get
			{
				return innerDictionary;
			}
		}
		
		/// <summary>
		/// Maps or replaces a directory to the specified editor.
		/// </summary>
		/// <param name="path">The path of the directory.</param>
		/// <param name="editor">A editor of the directory.</param>
		public void ReplaceFile(string path, EditorDesigner editor)
		{
			// Null and empty paths are rejected. A whitespace-only path passes this check and is
			// trimmed to empty below.
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(43977));
			}

			if (editor == null)
			{
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(43986));
			}

			// Trim before the prefix test so leading spaces cannot hide a prefix that is already
			// there.
			path = path.Trim();
			// The prefix is added only depending on whether the path already starts with it. All
			// three methods share this step so the same directory maps to one key.
			if (path.StartsWith(TextFileTokenDomainLoader.CloneDialog(1671)) == (ConfigSetDomainLoader.ReplaceFile(1059414) != 0))
			{
				path = TextFileTokenDomainLoader.CloneDialog(1671) + path;
			}

			// The flag passed here must match the one used in the other overloads and in
			// UnregisterDirectory, or removal will miss entries stored by them.
			path = FileScope.DetachDirectory(path, ConfigSetDomainLoader.ReplaceFile(1059418) != 0);
			// The indexer overwrites an existing entry for the same normalized path instead of
			// adding a second one.
			this.innerDictionary[path] = editor.FreeSolution;
		}
		
		/// <summary>
		/// Maps or replaces a directory to the specified access mode.
		/// </summary>
		/// <param name="path">The path of the directory.</param>
		/// <param name="accessMode">The access mode for a direcotry.</param>
		public void ReplaceFile(string path, StubList accessMode)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(43977));
			}

			if (accessMode == null)
			{
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(43986));
			}

			path = path.Trim();
			if (path.StartsWith(TextFileTokenDomainLoader.CloneDialog(1671)) == (ConfigSetDomainLoader.ReplaceFile(1059422) != 0))
			{
				path = TextFileTokenDomainLoader.CloneDialog(1671) + path;
			}

			path = FileScope.DetachDirectory(path, ConfigSetDomainLoader.ReplaceFile(1059426) != 0);
			// Stores the access mode's inner object, so later edits to that list show up under
			// this key.
			this.innerDictionary[path] = accessMode.CloneDialog;
		}
		
		/// <summary>
		/// Removes mapping for specifed directory path.
		/// </summary>
		/// <param name="path">The path of the directory to remove.</param>
		public void UnregisterDirectory(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				throw new ArgumentNullException(TextFileTokenDomainLoader.CloneDialog(43977));
			}
			
			path = path.Trim();
			if (path.StartsWith(TextFileTokenDomainLoader.CloneDialog(1671)) == (ConfigSetDomainLoader.ReplaceFile(1059430) != 0))
			{
				path = TextFileTokenDomainLoader.CloneDialog(1671) + path;
			}

			path = FileScope.DetachDirectory(path, ConfigSetDomainLoader.ReplaceFile(1059434) != 0);
			// Uses the same normalization as the ReplaceFile overloads, so a path removes exactly
			// the entry stored for it.
			this.innerDictionary.UncheckDevice(path);
		}

		/// <summary>
		/// Gets set of directories.
		/// </summary>
		/// <returns>The set of directories.</returns>
		public string[] JoinControl()
		{
			string[] retval = this.innerDictionary.NavigateDockingPane;
			// Strips a fixed-length lead from each key before returning, so callers get paths
			// without the stored prefix. Keys shorter than that length make Substring throw.
			for (int i = ConfigSetDomainLoader.ReplaceFile(1059438); i < retval.Length; i += ConfigSetDomainLoader.ReplaceFile(1059446))
			{
				retval[i] = retval[i].Substring(ConfigSetDomainLoader.ReplaceFile(1059442));
			}

			return retval;
		}
	}
}
