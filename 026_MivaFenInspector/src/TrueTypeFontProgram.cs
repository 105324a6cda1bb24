/*
 * Reads a font program from a stream into a parsed dictionary and fills the metric fields
 * inherited from IconToken. ProcessBookmark checks a stream's leading big-endian tag. PublishNode
 * parses the stream through ClientFactory, keeps the result in File, and then either returns a raw
 * byte block or calls AllocateConfig to copy values from the parsed tables into inherited fields.
 * CleanAssistant, ShowProject and DetachForm read File, so PublishNode must run before them. A
 * static table, built once from the installed font families plus fixed aliases, maps lower-cased
 * family names to display names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Drawing.Text;

// ReSharper disable InconsistentNaming

namespace MivaFen.Inspector
{
	internal class TrueTypeFontProgram : IconToken
	{
		/// <summary>
		/// Assigned only by PublishNode, so every member below that reads it needs PublishNode to
		/// have run first.
		/// </summary>
		NetworkDictionary File;
		/// <summary>
		/// Shared by all instances and filled once by the static constructor; keys are lower-cased
		/// family names and values are the names as installed.
		/// </summary>
		static Dictionary<String, String> _fontNames;

		internal TrueTypeFontProgram() : base()
		{
			managerEnabled = (DialogScope)PaneManagerContextEditor.SaveLine(1069095);
		}

		static TrueTypeFontProgram()
		{
			// Both thread cultures are saved so the finally block can restore them even if font
			// enumeration throws.
			CultureInfo syncEditorPopup = Thread.CurrentThread.CurrentUICulture;
			CultureInfo syncConfigType = Thread.CurrentThread.CurrentCulture;

			_fontNames = new Dictionary<String, String>();
			try
			{
				// With the invariant culture active, the ToLower call below lower-cases names the
				// same way whatever the user's locale.
				Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				var installed = new InstalledFontCollection();
				var families = installed.Families;
				for (int i = PaneManagerContextEditor.SaveLine(1069099); i < families.Length; i += PaneManagerContextEditor.SaveLine(1069103))
				{
					// A fixed substring is removed from each family name before lower-casing to
					// form the key; if two families reduce to the same key, the later one's name
					// stays in the map.
					_fontNames[families[i].Name.Replace(IconConverterContextEditor.NavigateXmlFile(1317), "").ToLower()] = families[i].Name;
				}

				// The fixed aliases are written after the installed fonts, so they replace any
				// installed entry with the same key; several aliases share one target name.
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48478)] = IconConverterContextEditor.NavigateXmlFile(30817);
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48489)] = IconConverterContextEditor.NavigateXmlFile(1341);
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48510)] = IconConverterContextEditor.NavigateXmlFile(1341);
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48525)] = IconConverterContextEditor.NavigateXmlFile(30806);
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48544)] = IconConverterContextEditor.NavigateXmlFile(48557);
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48588)] = IconConverterContextEditor.NavigateXmlFile(48557);
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48613)] = IconConverterContextEditor.NavigateXmlFile(48557);
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48454)] = IconConverterContextEditor.NavigateXmlFile(48650);
				_fontNames[IconConverterContextEditor.NavigateXmlFile(48467)] = IconConverterContextEditor.NavigateXmlFile(48650);
				// This last alias is added or skipped depending on whether its key is already
				// present after the installed fonts and the earlier aliases.
				if ((_fontNames.ContainsKey(IconConverterContextEditor.NavigateXmlFile(48669)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1069107))
				{
					_fontNames[IconConverterContextEditor.NavigateXmlFile(48669)] = IconConverterContextEditor.NavigateXmlFile(48688);
				}

			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture =syncEditorPopup;
				Thread.CurrentThread.CurrentCulture = syncConfigType;
			}
		}

		#region " - PROPERTY - "

		internal NetworkDictionary Rebuild
		{
			get
			{
				return File;
			}
		}

		internal override AssistantDesigner[] SaveComponent
		{
			get
			{
				// Null-conditional access yields null when the parsed file has no ExitToolbar
				// entry.
				return File.ExitToolbar?.SelectBookmark;
			}
		}

		#endregion

		#region " - METHOD - "

		/// <summary>
		/// Reads a big-endian 32-bit value from the stream's current position. Five tag values give
		/// a result fixed by one constant, and any other value is accepted only if it equals a
		/// sixth tag.
		/// </summary>
		internal static bool ProcessBookmark(Stream fileName)
		{
			long xref = BigEndianReader.ReadUInt32(fileName, new byte[PaneManagerContextEditor.SaveLine(1068773)]);
			return (xref == PaneManagerContextEditor.SaveLine(1068777) || xref == PaneManagerContextEditor.SaveLine(1068781) || xref == PaneManagerContextEditor.SaveLine(1068785) || xref == PaneManagerContextEditor.SaveLine(1068789) || xref == PaneManagerContextEditor.SaveLine(1068793))
				? PaneManagerContextEditor.SaveLine(1068801) != 0
				: xref == PaneManagerContextEditor.SaveLine(1068797);
		}

		internal byte[] PublishNode(Stream fileStream, int selectVariable)
		{
            // The int array is filled by ToggleDatabase and then handed to ClientFactory together
            // with the stream and selectVariable.
            var allocateServer = new int[PaneManagerContextEditor.SaveLine(1068805)];
            PaneManagerContextEditor.ToggleDatabase(allocateServer, 1068809);
            var quoteId = allocateServer;
            var parseFile = new ClientFactory(fileStream, selectVariable, quoteId);
			File = parseFile.ReduceDialog();

			// If the parsed file holds this entry as a ControlDictionary, its OpenOutline bytes
			// are returned at once and AllocateConfig is skipped, leaving the inherited fields
			// unset; a null return means they were filled.
			var info = File.ClearResource(PaneManagerContextEditor.SaveLine(1068854)) as ControlDictionary;
			if (info != null)
			{
				return info.OpenOutline;
			}

			AllocateConfig();

			return (null);
		}

		/// <summary>
		/// Copies values from several parsed tables into inherited fields, and calls ChangeDevice
		/// only after all of them are set.
		/// </summary>
		void AllocateConfig()
		{

            JoinAction = File.SaveAspect.OpenBitmap;

            AspectInfo username = File.EditBuilder;
			windowSet = new PartitionAttribute((int)username.QuoteServer, (int)username.PrintDeployment, (int)username.GenerateWindow,
							  (int)username.DetachTreeNode);
			captionCache = username.CopyPane;
			SolutionAttribute platform = File.FreeView;
			lastUrl = platform.HideOutline;
			childContainer = platform.ConnectTeltanex;
			// Example: lastUrl 800, childContainer -200 and EnableStub 90 give 800 + 200 + 90 =
			// 1090; in the default unchecked context the Int16 cast wraps any sum above 32767.
			EnableReference = (Int16)(lastUrl - childContainer + platform.EnableStub);
			Addin sourceName = File.RemoveGroup;
			// When this test passes, values from RemoveGroup replace those from FreeView.
			// keywordsLength is assigned only inside this block, so otherwise it keeps its earlier
			// value when copied to nextVariable.
			if (lastUrl != 0 ? PaneManagerContextEditor.SaveLine(1068862) != 0 : childContainer == PaneManagerContextEditor.SaveLine(1068858))
			{
				if (sourceName != null)
				{
					// The unsigned cast makes a negative AllocateDatabase compare as a very large
					// value.
					if (sourceName.UncheckComponent != 0 ? PaneManagerContextEditor.SaveLine(1068870) != 0 : (uint)sourceName.AllocateDatabase > (uint)PaneManagerContextEditor.SaveLine(1068866))
					{
						lastUrl = sourceName.UncheckComponent;
						childContainer = sourceName.AllocateDatabase;
						keywordsLength = (Int16)(lastUrl - childContainer + sourceName.EnableAction);
					}
					else
					{
						lastUrl = (Int16)sourceName.UnregisterRegistry;
						// Negating DeployMenu makes keywordsLength the sum of UnregisterRegistry
						// and DeployMenu; for example 900 and 300 give 1200.
						childContainer = (Int16)(-sourceName.DeployMenu);
						keywordsLength = (Int16)(lastUrl - childContainer);
					}
				}
			}

			generatorSet = (Int16)platform.EditMemory;
			nextVariable = keywordsLength;
			BitmapAttribute version = File.ShowConnection;
			if (version != null)
			{
				// TestDatabase is integer-divided by a constant and subtracted from GenerateFile,
				// and the result is truncated to Int16; without ShowConnection both fields keep
				// their values.
				managerHandle = (Int16)(version.GenerateFile - version.TestDatabase / PaneManagerContextEditor.SaveLine(1068874));
				lastSyncObject = version.TestDatabase;
			}

			ChangeDevice();
		}

		protected override QueueSite CleanAssistant(int size, double selectVariable, BuilderSerializer tag)
		{
			var t = new TrueTypeGlyphReader(this);
			// When size is zero and the ProcessMenu flag test passes, ExitToolbar decides whether
			// size is replaced by a fixed value; in other cases a constant decides it.
			if ((ResolveDialog.ProcessMenu & PaneManagerContextEditor.SaveLine(1068878)) != PaneManagerContextEditor.SaveLine(1068882) && size == 0
				? (ResolveDialog.ExitToolbar ? 1 : 0) == PaneManagerContextEditor.SaveLine(1068886)
				: PaneManagerContextEditor.SaveLine(1068890) != 0)
			{
				size = PaneManagerContextEditor.SaveLine(1068894);
			}

			// The glyph reader is built over this instance and receives the possibly replaced size
			// along with the ExitToolbar flag.
			QueueSite mf = t.ReadGlyph(size, ResolveDialog.ExitToolbar, selectVariable, tag);

			return (mf);
		}

		internal override int ShowProject(int filePath)
		{
			int displayName = PaneManagerContextEditor.SaveLine(1068898);
			ProcessFactory defaultTheme = File.OrderComponent;
			// With EnableContext present and filePath at or above the lower bound, the index must
			// also be below the array length; otherwise a constant decides instead of the length
			// check.
			if (defaultTheme != null && filePath >= PaneManagerContextEditor.SaveLine(1068902)
				? filePath < defaultTheme.EnableContext.Length
				: PaneManagerContextEditor.SaveLine(1068906) != 0)
			{
				displayName = defaultTheme.EnableContext[filePath];
			}

			return (displayName);
		}

		internal override int DetachForm(String connectionString)
		{
			Int32 fullPath = PaneManagerContextEditor.SaveLine(1068910);
			if (File.ShowConnection != null)
			{
				// Array.IndexOf returns the position of the first equal string, or -1 when the
				// name is absent.
				fullPath = Array.IndexOf<String>(File.ShowConnection.ExitDockingPane, connectionString);
				// In this case the index is replaced by a value computed from the name by
				// BitmapStack.SaveLine. That value goes through ProcessMethod only when it passes
				// an unsigned comparison, so negative values count as large.
				if (fullPath == PaneManagerContextEditor.SaveLine(1068914))
				{
					fullPath = PaneManagerContextEditor.SaveLine(1068918);
					Int32 gridColumn = BitmapStack.SaveLine(connectionString);
					if ((uint)gridColumn > (uint)PaneManagerContextEditor.SaveLine(1068922))
					{
						// The ushort cast keeps only the low 16 bits of ProcessMethod's result.
						fullPath = (ushort)ProcessMethod(gridColumn);
					}
				}
			}

			return fullPath;
		}

		#endregion
	}
}
