/*
 * Loads an options object from a stream, either opened here from a file path or supplied by the
 * caller. The static factory creates the instance, records the path, and hands the stream to the
 * private reader, which runs a ConfigResolver and then walks the root dictionary it produces.
 * Nested field entries are flattened into MenuAttribute records in the FunctionFactory, a second
 * list becomes SymbolStack items, and one string value is kept. The stream is disposed by the
 * reader only when a non-empty path was recorded; otherwise the caller keeps ownership.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	internal class ClientOptions
	{

		private string lineAvailable = "";
		private FunctionFactory managerInitialized = new FunctionFactory();
		private List<SymbolStack> activeMessage = new List<SymbolStack>();
		private string lastPropStore;

		/// <summary>
		/// Protected, so instances come only from the static factories, which also fill them.
		/// </summary>
		protected ClientOptions()
		{
		}

		internal string ReplaceComponent
		{
			get { return this.lineAvailable; }
			set { this.lineAvailable = value; }
		}

		internal FunctionFactory AttachDrive
		{
			get { return this.managerInitialized; }
		}

		internal List<SymbolStack> ToggleDatabase
		{
			get { return this.activeMessage; }
		}

		internal string EditConfig
		{
			get { return this.lastPropStore; }
		}

		/// <summary>
		/// The file modes come from lookups. Ownership passes to the reader, which disposes the
		/// stream after a successful read; if reading throws, the catch disposes it here before
		/// rethrowing.
		/// </summary>
		public static ClientOptions RemoveProcess(string lineAvailable)
		{
			FileStream stream = new FileStream(lineAvailable, (FileMode)PaneManagerContextEditor.SaveLine(1633824), (FileAccess)PaneManagerContextEditor.SaveLine(1633828), (FileShare)PaneManagerContextEditor.SaveLine(1633832));

			try
			{
				return DisposeMethod(lineAvailable, (Stream)stream);
			}
			catch
			{
				stream.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Passes an empty path, so the reader's check leaves the stream open and the caller must
		/// dispose it.
		/// </summary>
		internal static ClientOptions DisposeMethod(Stream lineAvailable)
		{
			return DisposeMethod("", lineAvailable);
		}

		internal static ClientOptions DisposeMethod(string lineAvailable, Stream managerInitialized)
		{
			ClientOptions options = new ClientOptions();
			options.ReplaceComponent = lineAvailable;

			try
			{
				options.EditSymbol(managerInitialized);
			}
			catch
			{
				throw;
			}
			finally
			{
				if (lineAvailable != null)
				{
					options.ExitAssistant();
				}
			}

			return options;
		}

		internal void ExitAssistant()
		{
		}

		/// <summary>
		/// Reading starts at the stream's current position, captured before the resolver is built.
		/// The resolver steps run in this fixed order before its parsed dictionary is indexed.
		/// </summary>
		private void EditSymbol(Stream lineAvailable)
		{
			long startPosition = lineAvailable.Position;

			ConfigResolver resolver = new ConfigResolver(lineAvailable);

			bool found = resolver.FindIcon(startPosition);


			resolver.EditBuilder();

			resolver.ViewPane();

			resolver.EditView();
			// Each root entry is type-checked with `as`, so a missing or mistyped entry is skipped
			// rather than throwing.
			Object rootObject = resolver.FormatTeltanex[SelectionLoader.handlerCollection];
			AddinHelper root = rootObject as AddinHelper;
			if (root != null)
			{
				Object fieldsObject = root[SelectionLoader.pathInitialized];
				SolutionList fields = fieldsObject as SolutionList;
				if (fields != null)
				{
					// The empty prefix makes top-level field names stand alone, and leaf
					// attributes are added to this instance's own FunctionFactory.
					this.AttachNetwork(fields, "", this.managerInitialized);
				}
				Object entriesObject = root[SelectionLoader.timerPosition];
				SolutionList entries = entriesObject as SolutionList;
				if (entries != null)
				{
					for (int index = PaneManagerContextEditor.SaveLine(1633836); index < entries.OpenQueue; index += PaneManagerContextEditor.SaveLine(1633840))
					{
						Object entryObject = entries[index];
						AddinHelper entry = entryObject as AddinHelper;
						if (entry != null)
						{
							SymbolStack symbol = SymbolStack.CloneMemory(entry);
							this.activeMessage.Add(symbol);
						}
					}
				}
				// When the key is absent, the empty string is the fallback passed in.
				this.lastPropStore = root.CleanPackage(IconConverterContextEditor.NavigateXmlFile(2003), "");
			}
			// Compares the recorded path, not the stream. A non-empty path means the stream came
			// from RemoveProcess and is owned here.
			if (this.lineAvailable != "")
			{
				lineAvailable.Dispose();
			}
		}

		/// <summary>
		/// Recursively flattens a tree of field dictionaries. Each item's name is joined to the
		/// parent name with a separator string, so a child "b" under "a" becomes "a", then the
		/// separator, then "b". Items with child lists recurse, passing that joined name down, and
		/// leaves become MenuAttribute entries in the given factory.
		/// </summary>
		internal void AttachNetwork(SolutionList lineAvailable, string managerInitialized, FunctionFactory activeMessage)
		{
			for (int index = PaneManagerContextEditor.SaveLine(1633844); index < lineAvailable.OpenQueue; index += PaneManagerContextEditor.SaveLine(1633912))
			{
				Object itemObject = lineAvailable[index];
				AddinHelper item = itemObject as AddinHelper;

				string name = item.CleanPackage(IconConverterContextEditor.NavigateXmlFile(30349), "");

				if (managerInitialized != "")
				{
					name = managerInitialized + IconConverterContextEditor.NavigateXmlFile(20506) + name;
				}

				Object kidsObject = item[SelectionLoader.currentGenerator];
				SolutionList kids = kidsObject as SolutionList;
				// Whether to recurse depends on the child list being present and on its count; a
				// list's count is compared against a lookup value.
				bool hasKids = (kids == null ? PaneManagerContextEditor.SaveLine(1633852) : kids.OpenQueue > PaneManagerContextEditor.SaveLine(1633848) ? 1 : 0) != 0;
				if (hasKids)
				{
					this.AttachNetwork(kids, name, activeMessage);
				}
				else
				{
					MenuAttribute attribute = new MenuAttribute();
					attribute.ExitAssistant = name;

					Object valuesObject = item[SelectionLoader.parentVariable];
					SolutionList values = valuesObject as SolutionList;
					// A list value is copied element by element into a string array; otherwise the
					// same key is read as a single string.
					if (values != null)
					{
						attribute.AttachNetwork = new string[values.OpenQueue];
						for (int valueIndex = PaneManagerContextEditor.SaveLine(1633856); valueIndex < values.OpenQueue; valueIndex += PaneManagerContextEditor.SaveLine(1633860))
						{
							attribute.AttachNetwork[valueIndex] = values[valueIndex].ToString();
						}
					}
					else
					{
						attribute.EditSymbol = item.CleanPackage(SelectionLoader.parentVariable, "");
					}

					// Each remaining property is read with its own default from RebuildAddin, so
					// absent keys still give a value.
					attribute.ReduceDialog = item.SearchControl(SelectionLoader.categoryCount, PaneManagerContextEditor.RebuildAddin(1633864));
					attribute.JoinEmulator = item.SearchControl(SelectionLoader.userDataCache, PaneManagerContextEditor.RebuildAddin(1633872));
					attribute.CopyLine = item.SearchControl(SelectionLoader.firstContainer, PaneManagerContextEditor.RebuildAddin(1633880));
					attribute.ReplaceTextFile = item.SearchControl(SelectionLoader.uriCache, PaneManagerContextEditor.RebuildAddin(1633888));
					attribute.HidePartition = item.SearchControl(SelectionLoader.currentAddress, PaneManagerContextEditor.RebuildAddin(1633896));

					attribute.DetachStore = item.SearchControl(SelectionLoader.managerAvailable, PaneManagerContextEditor.RebuildAddin(1633904));
					activeMessage.Add(attribute);
				}
			}
		}

	}
}
