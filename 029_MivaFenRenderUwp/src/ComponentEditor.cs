/*
 * Chooses and builds a font reader from a stream or a name, maps character codes to glyph indices,
 * and caches glyph definitions. SortMemory sniffs the stream with static probes, falls back on the
 * font subtype name, and returns an instance assignable to this class. RemoveLine picks an
 * encoding record into parentVariable, which AllocateTemplate and ExtractLine then read.
 * BatchBuildCommand stores its converter and memoises ChangePartition results per code. Most other
 * members are plain property pairs over protected or private fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Represents a font file.
	/// </summary>
	partial class ComponentEditor
	{
		/// <summary>
		/// Encoding record that every code lookup reads. While null, AllocateTemplate returns 0 for
		/// any code, so RemoveLine or the ProcessForm setter must run first.
		/// </summary>
		protected MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable parentVariable;

		/// <summary>
		/// Replaced on every BatchBuildCommand call, even when the glyph comes from the cache, and
		/// read back through PrintTemplate.
		/// </summary>
		private EmulatorConverter generatorSet;

		protected StubService lockCache;

		// Cache glyph descriptions for reuse
		private Dictionary<int, GlyphDefinition> windowToken;

		/// <summary>
		/// Base class constructor.
		/// </summary>
		internal ComponentEditor()
		{
			// Created here so BatchBuildCommand can test and fill the cache without a null check.
			this.windowToken = new Dictionary<int, GlyphDefinition>();
		}

		internal EmulatorConverter PrintTemplate { get { return this.generatorSet; } }

		protected string[] containerLength;

		protected MivaFen.Rendering.Core.BoundingBox activeLine;

		protected ushort variableList;

		protected short uriSet;

		protected short lastLog;

		protected short containerList;

		protected short lastVersion;

		protected short addressSet;

		protected short propStoreList;

		protected short caption;

		/// <summary>
		/// Backing fields for the int and string properties below, which store values with no
		/// checks.
		/// </summary>
		private int rootNames, activeValues, logCache, nextOutput, pathHeader, parentVersion;

		private string dataDisposed, handler;

		internal StubService CloneAction { get { return this.lockCache; } }

		internal int ToggleComponent { get { return this.rootNames; } set { this.rootNames = value; } }

		internal int SplitOutline { get { return this.activeValues; } set { this.activeValues = value; } }

		internal int AllocateOptions { get { return this.logCache; } set { this.logCache = value; } }

		internal int UpdatePane { get { return this.nextOutput; } set { this.nextOutput = value; } }

		internal int RegisterView { get { return this.pathHeader; } set { this.pathHeader = value; } }

		internal string RebuildDomain { get { return this.dataDisposed; } set { this.dataDisposed = value; } }

		internal string RegisterDeployment { get { return this.handler; } set { this.handler = value; } }

		internal int RegisterResource { get { return this.parentVersion; } set { this.parentVersion = value; } }

		internal virtual OtfEncodingRecordTable ProcessForm { get { return this.parentVariable; } set { this.parentVariable = value; } }

		internal virtual string[] JoinResource { get { return this.containerLength; } set { this.containerLength = value; } }

		internal BoundingBox ConnectCommand { get { return this.activeLine; } set { this.activeLine = value; } }

		internal ushort DisposeTreeNode { get { return this.variableList; } set { this.variableList = value; } }

		internal short DeployPath { get { return this.uriSet; } set { this.uriSet = value; } }

		internal short ReduceView { get { return this.lastLog; } set { this.lastLog = value; } }

		internal short LoadToolbox { get { return this.containerList; } set { this.containerList = value; } }

		internal short NavigateIcon { get { return this.lastVersion; } set { this.lastVersion = value; } }

		internal short AddFile { get { return this.addressSet; } set { this.addressSet = value; } }

		internal short CopyPath { get { return this.propStoreList; } set { this.propStoreList = value; } }

		internal short ToggleDisk { get { return this.caption; } set { this.caption = value; } }

		/// <summary>
		/// Builds the reader. When a stream is given, each probe and parser starts from the same
		/// saved position. When it is null, the choice rests only on the subtype name in
		/// nextContainer, the flags and valuesMap.
		/// </summary>
		internal static ComponentEditor SortMemory(Stream timer, string nextContainer, string valuesMap, int captionEnabled, bool containerID, bool cancelMap)
		{
			ComponentEditor result = null;

			if (timer != null)
			{
				// Probes may advance the stream, so it is rewound here before each parser reads
				// it.
				long position = timer.Position;

				if (MethodSerializer.SelectBookmark(timer))
				{
					timer.Position = position;

					MethodSerializer fontTableBrowserFile = new MethodSerializer();
					// A null result means the stream is read in place. Any returned bytes are
					// parsed as a separate in-memory font instead.
					byte[] cspTable = fontTableBrowserFile.BuildDockingPane(timer, captionEnabled);

					if (cspTable == null)
					{
						// If this table is missing or invalid, result stays null; this is the only
						// path that returns null.
						OtfTable locationTable = fontTableBrowserFile.ConnectVector.GetFontTable(0x6C6F6361);

						if (locationTable != null && locationTable.IsValid)
						{
							result = fontTableBrowserFile;
						}
					}
					else
					{
						MemoryStream cspTableInputStream = new System.IO.MemoryStream(cspTable);

						DockingPaneService otfFile = new DockingPaneService();
						otfFile.BuildDockingPane(cspTableInputStream, true); // no embedding rights specified to be allowed requested
						result = otfFile;
					}
				}
				else
				{
					timer.Position = position;

					// When the second probe fails, the subtype name decides, and the last case
					// reads from valuesMap rather than the stream.
					if (BuilderHelper.ExitFile(timer))
					{
						timer.Position = position;

						BuilderHelper cffFile = new BuilderHelper();
						cffFile.BuildDockingPane(timer);
						result = cffFile;
					}
					else if (nextContainer == "/CIDFontType0C" || nextContainer == "/Type1C" || nextContainer == "/OpenType")
					{
						timer.Position = position;

						DockingPaneService otfFile = new DockingPaneService();
						otfFile.BuildDockingPane(timer, true); // no embedding rights specified to be allowed requested
						result = otfFile;
					}
					else if (nextContainer == "/CIDFontType0")
					{
						timer.Position = position;

						BuilderHelper cffFile = new BuilderHelper();
						cffFile.BuildDockingPane(timer);
						result = cffFile;
					}
					else
					{
						TextFileType ttfFile = new TextFileType();
						ttfFile.BuildDockingPane(valuesMap);
						result = ttfFile;
					}
				}
			}
			else
			{
				if (nextContainer == "/Type3")
				{
					// No file is read for this subtype; an empty instance is returned.
					result = new PartitionContext();
				}
				else if (FunctionSettings.ResolveAddin(valuesMap) && containerID == false && nextContainer != "/TrueType" && cancelMap)
				{
					// try parse system font file as in .NET Core we will not get any paths to system fonts
					FunctionSettings systemFontTable = new FunctionSettings();
					// Taken only when valuesMap passes the static check, containerID is false,
					// cancelMap is true and the subtype is not /TrueType.
					systemFontTable.BuildDockingPane(valuesMap);
					result = systemFontTable;
				}
				else
				{
					TextFileType ttfFile = new TextFileType();
					ttfFile.BuildDockingPane(valuesMap);

					// A non-null result from DeployNode replaces the reader just loaded; otherwise
					// that reader is kept.
					DockingPaneService otfFile = ttfFile.DeployNode();

					if (otfFile != null)
					{
						result = otfFile;
					}
					else
					{
						result = ttfFile;
					}
				}
			}

			return result;
		}

		internal virtual int ToggleServer(string nextContainer) { return 0; }

		/// <summary>
		/// Looks up a glyph with two fallbacks. For 0x41 with no direct entry, it retries 0xF041. A
		/// code of 0x22EF with no match tries 0x2026.
		/// </summary>
		internal int ExtractLine(int captionEnabled)
		{
			int index = this.AllocateTemplate(captionEnabled);

			// Only codes below 0x1000 are shifted, so the sum stays under 0x10000.
			if (index == 0 && captionEnabled < 0x1000)
			{
				index = this.AllocateTemplate(0xF000 + captionEnabled);
			}

			if (index == 0)
			{
				if (captionEnabled == 0x22EF/*⋯*/)
				{
					index = this.AllocateTemplate(0x2026/*…*/);
				}
			}

			return index;
		}

		/// <summary>
		/// Returns 0 when no record is selected or no key matches, so 0 doubles as "not found".
		/// </summary>
		internal virtual int AllocateTemplate(int captionEnabled)
		{
			int index = 0;

			if (this.parentVariable != null)
			{
				if (this.parentVariable.EncodingMap.ContainsKey(captionEnabled))
				{
					index = this.parentVariable.EncodingMap[captionEnabled];
				}
				else if (captionEnabled == 0x96)
				{
					// Code 0x96 is retried under the en dash key, and 0x97 under the em dash key,
					// only when the code itself has no entry.
					if (this.parentVariable.EncodingMap.ContainsKey('–'))
					{
						index = this.parentVariable.EncodingMap['–'];
					}
				}
				else if (captionEnabled == 0x97)
				{
					if (this.parentVariable.EncodingMap.ContainsKey('—'))
					{
						index = this.parentVariable.EncodingMap['—'];
					}
				}
			}

			return index;
		}

		/// <summary>
		/// The cache is keyed by code alone. A hit returns the stored glyph even if valuesMap or
		/// timer differ from the first call.
		/// </summary>
		internal GlyphDefinition BatchBuildCommand(int captionEnabled, EmulatorConverter nextContainer, double valuesMap, ExtensibleGraphicPath timer)
		{
			this.generatorSet = nextContainer;

			if (this.windowToken.ContainsKey(captionEnabled))
			{
				return this.windowToken[captionEnabled];
			}

			// On a miss the glyph is built once and stored, so later calls for the same code skip
			// ChangePartition.
			GlyphDefinition result = ChangePartition(captionEnabled, valuesMap, timer);
			this.windowToken[captionEnabled] = result;

			return result;
		}

		internal virtual int OrderMemory(int captionEnabled) { return -1; }

		/// <summary>
		/// Chooses parentVariable in two passes over GenerateDomain, last record first, so later
		/// records win ties. If no record qualifies, or GenerateDomain is null, parentVariable
		/// keeps its prior value.
		/// </summary>
		internal void RemoveLine()
		{
			if (this.GenerateDomain != null)
			{
				// First, try to find a full Unicode encoding
				for (int i = this.GenerateDomain.Length - 1; i >= 0; i--)
				{
					if (this.GenerateDomain[i] != null)
					{
						if (this.GenerateDomain[i].Encoding == PdfFontEncoding.Unicode)
						{
							// The first pass accepts only Unicode records with these platform and
							// encoding ids (3/10 or 0/4) that have at least one mapping.
							if ((this.GenerateDomain[i].PlatformID == 3 && this.GenerateDomain[i].EncodingID == 10) || (this.GenerateDomain[i].PlatformID == 0 && this.GenerateDomain[i].EncodingID == 4))
							{
								if (this.GenerateDomain[i].EncodingMap.Count > 0)
								{
									this.parentVariable = this.GenerateDomain[i];
									return;
								}
							}
						}
					}
				}

				// The second pass accepts any non-empty Unicode record, whatever its ids.
				for (int i = this.GenerateDomain.Length - 1; i >= 0; i--)
				{
					if (this.GenerateDomain[i] != null)
					{
						if (this.GenerateDomain[i].Encoding == PdfFontEncoding.Unicode)
						{
							if (this.GenerateDomain[i].EncodingMap.Count > 0)
							{
								this.parentVariable = this.GenerateDomain[i];
								return;
							}
						}
					}
				}
			}
		}
	}
}
