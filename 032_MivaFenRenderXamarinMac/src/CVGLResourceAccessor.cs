/*
 * Picks and builds a font object for rendering, then turns TrueType glyph outlines into path
 * segments. ContextTree.SaveMemory probes the stream or checks the font type and name, then
 * returns a ContextTree subclass that is already loaded. Character codes map to glyph indices
 * through the encoding record that HideAspect selects. ToggleEmulator caches per glyph what
 * ShowDomain builds. OutlineOptions reads simple and composite glyph records from the stream at
 * given offsets, applies component matrices, and hands contour points to UncheckEditor, which
 * emits segments into an ExtensibleGraphicPath.
 */
namespace MivaFen.Render.Xamarin.Mac
{

	using System;
	using System.Collections.Generic;

	using MivaFen;
	using MivaFen.Core;
	using MivaFen.Core.Encodings;
	using MivaFen.Rendering.Core;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Graphics.Fonts;
	using MivaFen.Graphics;
	using MivaFen.Services;
	using MivaFen.Rendering.Core.Fonts;

	/// <summary>
	/// Base font type: holds the metrics fields, the chosen encoding record and a per-glyph cache;
	/// subclasses supply encoding records and glyph building by overriding the virtual members.
	/// </summary>
	internal class ContextTree
	{
		#region Constructors and Destructors

		internal ContextTree()
		{
			// Glyph cache filled by ToggleEmulator, keyed only by glyph index.
			this.windowToken = new Dictionary<int, GlyphDefinition>();
		}

		#endregion


		#region Properties

		/// <summary>
		/// Returns the converter passed to the most recent ToggleEmulator call, or null before the
		/// first call.
		/// </summary>
		internal ControlConverter ReducePane
		{
			get
			{
				return this.addressInstance;
			}
		}

		internal DeviceLayout CopyImage
		{
			get
			{
				return this.rootUri;
			}
		}

		internal int IncreaseDatabase
		{
			get
			{
				return this.colorLength;
			}

			set
			{
				this.colorLength = value;
			}
		}

		internal int RemoveContext
		{
			get
			{
				return this.rootCancel;
			}

			set
			{
				this.rootCancel = value;
			}
		}

		internal int CleanProject
		{
			get
			{
				return this.managerCollection;
			}

			set
			{
				this.managerCollection = value;
			}
		}

		internal int ResolveNode
		{
			get
			{
				return this.activeKeywords;
			}

			set
			{
				this.activeKeywords = value;
			}
		}

		internal int ExtractSymbol
		{
			get
			{
				return this.nodeMap;
			}

			set
			{
				this.nodeMap = value;
			}
		}

		internal string OrderVector
		{
			get
			{
				return this.outputAvailable;
			}

			set
			{
				this.outputAvailable = value;
			}
		}

		internal string ExitDirectory
		{
			get
			{
				return this.valuesCollection;
			}

			set
			{
				this.valuesCollection = value;
			}
		}

		internal int UpdateDockingPane
		{
			get
			{
				return this.rootManager;
			}

			set
			{
				this.rootManager = value;
			}
		}

		/// <summary>
		/// Null here, so HideAspect does nothing on the base type; subclasses return their encoding
		/// records.
		/// </summary>
		internal virtual OtfEncodingRecordTable[] RebuildComponent
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// The record PublishSelection reads; HideAspect sets it, and while it is null every lookup
		/// yields glyph 0.
		/// </summary>
		internal virtual OtfEncodingRecordTable TestMenuItem
		{
			get
			{
				return this.windowCount;
			}

			set
			{
				this.windowCount = value;
			}
		}

		internal virtual string[] ListPackage
		{
			get
			{
				return this.lockPosition;
			}

			set
			{
				this.lockPosition = value;
			}
		}

		internal BoundingBox OpenGroup
		{
			get
			{
				return this.categoryCache;
			}

			set
			{
				this.categoryCache = value;
			}
		}

		internal ushort PublishMenu
		{
			get
			{
				return this.previousUri;
			}

			set
			{
				this.previousUri = value;
			}
		}

		internal short CloneControl
		{
			get
			{
				return this.syncObjectID;
			}

			set
			{
				this.syncObjectID = value;
			}
		}

		internal short FreeBitmap
		{
			get
			{
				return this.nextVariable;
			}

			set
			{
				this.nextVariable = value;
			}
		}

		internal short DisposeStore
		{
			get
			{
				return this.timerAvailable;
			}

			set
			{
				this.timerAvailable = value;
			}
		}

		internal short DeployDirectory
		{
			get
			{
				return this.pathPosition;
			}

			set
			{
				this.pathPosition = value;
			}
		}

		internal short DisposeAction
		{
			get
			{
				return this.lastTimer;
			}

			set
			{
				this.lastTimer = value;
			}
		}

		internal short FreeDockingPane
		{
			get
			{
				return this.nameDisposed;
			}

			set
			{
				this.nameDisposed = value;
			}
		}

		internal short SplitCondition
		{
			get
			{
				return this.pathID;
			}

			set
			{
				this.pathID = value;
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// A non-null stream is probed by content first and then matched on fontType; a null stream
		/// is resolved from fontType and fontName alone. The result can be null when the Bookmark
		/// parse yields no usable location table.
		/// </summary>
		internal static ContextTree SaveMemory(System.IO.Stream fontStream, string fontType, string fontName, int fontIndex, bool excludeBuiltIn, bool allowBuiltIn)
		{
			ContextTree result = null;

			if (fontStream != null)
			{
				// Each probe reads from the stream, so the position is saved and restored before
				// every parse.
				long startPosition = fontStream.Position;

				if (Bookmark.ConnectDisk(fontStream))
				{
					fontStream.Position = startPosition;

					Bookmark bookmark = new Bookmark();

					// A null return means the data was read as is; a non-null return is
					// replacement data that EmulatorService parses instead.
					byte[] convertedData = bookmark.UncheckWindow(fontStream, fontIndex);

					if (convertedData == null)
					{
						// The parsed font is accepted only with a valid location table; otherwise
						// result stays null.
						OtfTable locationTable = bookmark.ClosePackage.GetFontTable(1819239265); // 'loca'

						if (locationTable != null)
						{
							if (locationTable.IsValid)
							{
								result = bookmark;
							}
						}
					}
					else
					{
						System.IO.MemoryStream convertedStream = new System.IO.MemoryStream(convertedData);

						EmulatorService convertedFont = new EmulatorService();

						convertedFont.UncheckWindow(convertedStream, true);

						result = convertedFont;
					}
				}
				else
				{
					// Rewinds after the failed Bookmark probe so the next detection sees the same
					// bytes.
					fontStream.Position = startPosition;

                    if(ClientSettings.CheckImage(fontStream))
					{
						fontStream.Position = startPosition;

                        ClientSettings detectedFont = new ClientSettings();
						detectedFont.UncheckWindow(fontStream);

						result = detectedFont;
					}
					else if (fontType == OptionsResolver.QuoteMethod(41855) || fontType == OptionsResolver.QuoteMethod(41884) || fontType == OptionsResolver.QuoteMethod(41899))
					{
						// Each of these three type names is loaded by EmulatorService straight
						// from the stream.
						fontStream.Position = startPosition;

                        EmulatorService emulatorFont = new EmulatorService();
                        emulatorFont.UncheckWindow(fontStream, true);

                        result = emulatorFont;
					}
					else if (fontType == OptionsResolver.QuoteMethod(41918))
					{
						fontStream.Position = startPosition;

                        ClientSettings settingsFont = new ClientSettings();
						settingsFont.UncheckWindow(fontStream);

						result = settingsFont;
					}
					else
					{
                        // Unrecognised stream data falls back to a font resolved by name, ignoring
                        // the stream.
                        ActivatorInfo substituteFont = new ActivatorInfo();
						substituteFont.UncheckWindow(fontName);

						result = substituteFont;
					}
				}
			}
			else if (fontType == OptionsResolver.QuoteMethod(3225))
			{
                result = new ImageSerializer();
			}
			else if ((ContextInfo.ExtractLine(fontName) && excludeBuiltIn == false && fontType != OptionsResolver.QuoteMethod(3206)) && allowBuiltIn == true)
			{
                ContextInfo builtInFont = new ContextInfo();
				builtInFont.UncheckWindow(fontName);

				result = builtInFont;
			}
			else
			{
                ActivatorInfo fallbackFont = new ActivatorInfo();
				fallbackFont.UncheckWindow(fontName);

                // A non-null result from RegisterDrive replaces the fallback instance; otherwise
                // the fallback instance itself is returned.
                EmulatorService registeredFont = fallbackFont.RegisterDrive();

				if (registeredFont != null)
				{
					result = registeredFont;
				}
				else
				{
					result = fallbackFont;
				}
			}

			return result;
		}

		/// <summary>
		/// Base lookup by glyph name finds nothing and yields glyph index 0.
		/// </summary>
		internal virtual int LoadActivator(string glyphName)
		{
			return 0;
		}

		/// <summary>
		/// Tries the code itself, then the code offset by 0xF000, then for code 8943 only the code
		/// 8230. Example: 0x41 unmapped leads to a lookup of 0xF041.
		/// </summary>
		internal int DisposeClient(int code)
		{
			int glyphIndex = this.PublishSelection(code);

			if (glyphIndex == 0)
			{
				glyphIndex = this.PublishSelection(0xF000 + code);
			}

			if (glyphIndex == 0 && code == 8943)
			{
				glyphIndex = this.PublishSelection(8230);
			}

			return glyphIndex;
		}

		/// <summary>
		/// A result of 0 means no mapping, and callers such as DisposeClient treat it as a miss.
		/// </summary>
		internal virtual int PublishSelection(int code)
		{
			int glyphIndex = 0;

			if (this.windowCount != null)
			{
				// The cast keeps only the low 16 bits, so code 0x1F600 is looked up as 0xF600.
				if (this.windowCount.EncodingMap.ContainsKey((ushort)code))
				{
					glyphIndex = this.windowCount.EncodingMap[(ushort)code];
				}
				else if (code == 150)
				{
					// Codes 150 and 151 are retried as 8211 and 8212 only when they are absent
					// from the map.
					if (this.windowCount.EncodingMap.ContainsKey(8211))
					{
						glyphIndex = this.windowCount.EncodingMap[8211];
					}
				}
				else if (code == 151)
				{
					if (this.windowCount.EncodingMap.ContainsKey(8212))
					{
						glyphIndex = this.windowCount.EncodingMap[8212];
					}
				}
			}

			return glyphIndex;
		}

		/// <summary>
		/// The converter is stored even on a cache hit. A cached glyph is returned no matter what
		/// size or path is passed now.
		/// </summary>
		internal GlyphDefinition ToggleEmulator(int glyphIndex, ControlConverter converter, double size, ExtensibleGraphicPath path)
		{
			this.addressInstance = converter;

			if (this.windowToken.ContainsKey(glyphIndex))
			{
				return this.windowToken[glyphIndex];
			}

			// Built once per glyph index; the result is stored even when it is null.
			GlyphDefinition glyph = this.ShowDomain(glyphIndex, size, path);

			this.windowToken[glyphIndex] = glyph;

			return glyph;
		}

		/// <summary>
		/// Subclasses must override this; the base throws on any cache miss.
		/// </summary>
		protected virtual GlyphDefinition ShowDomain(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Default result -1 for codes this type cannot resolve.
		/// </summary>
		internal virtual int AttachAction(int code)
		{
			return -1;
		}

		/// <summary>
		/// Scans from the last record backwards, so a later matching record wins. The first pass
		/// accepts only Unicode records with platform 3/encoding 10 or platform 0/encoding 4; the
		/// second accepts any Unicode record. Empty maps are skipped, and when nothing matches
		/// windowCount keeps its previous value.
		/// </summary>
		internal void HideAspect()
		{
			if (this.RebuildComponent != null)
			{
				for (int index = this.RebuildComponent.Length - 1; index >= 0; --index)
				{
					if (this.RebuildComponent[index] != null)
					{
						if (this.RebuildComponent[index].Encoding == PdfFontEncoding.Unicode)
						{
							if (this.RebuildComponent[index].PlatformID == 3 && this.RebuildComponent[index].EncodingID == 10)
							{
							}
							else if (this.RebuildComponent[index].PlatformID == 0 && this.RebuildComponent[index].EncodingID == 4)
							{
							}
							else
							{
								continue;
							}

							if (this.RebuildComponent[index].EncodingMap.Count > 0)
							{
								this.windowCount = this.RebuildComponent[index];
								return;
							}
						}
					}
				}

				// Fallback pass, reached only when the first pass found no non-empty record of
				// those two kinds.
				for (int index = this.RebuildComponent.Length - 1; index >= 0; --index)
				{
					if (this.RebuildComponent[index] != null)
					{
						if (this.RebuildComponent[index].Encoding == PdfFontEncoding.Unicode)
						{
							if (this.RebuildComponent[index].EncodingMap.Count > 0)
							{
								this.windowCount = this.RebuildComponent[index];
								return;
							}
						}
					}
				}
			}
		}

		#endregion
		#region Fields

		/// <summary>
		/// Last converter seen by ToggleEmulator.
		/// </summary>
		private ControlConverter addressInstance;

		protected DeviceLayout rootUri;

		private int colorLength;
		private int rootCancel;
		private int managerCollection;
		private int activeKeywords;
		private int nodeMap;
		private string outputAvailable;
		private string valuesCollection;
		private int rootManager;
		protected OtfEncodingRecordTable windowCount;
		protected string[] lockPosition;
		protected BoundingBox categoryCache;
		protected ushort previousUri;
		protected short syncObjectID;
		protected short nextVariable;
		protected short timerAvailable;
		protected short pathPosition;
		protected short lastTimer;
		protected short nameDisposed;
		protected short pathID;

		private Dictionary<int, GlyphDefinition> windowToken;
		#endregion
	}

	/// <summary>
	/// Name-based font that delegates encoding records, glyph-name lookup, code lookup and glyph
	/// building to an inner ContextInfo.
	/// </summary>
	internal class ActivatorInfo : ContextTree
	{
		#region Constructors and Destructors

		public ActivatorInfo()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Reads through rootGenerator, so UncheckWindow must have run first or this throws on a
		/// null reference.
		/// </summary>
		internal override OtfEncodingRecordTable[] RebuildComponent
		{
			get
			{
				return this.rootGenerator.RebuildComponent;
			}
		}

        internal override string[] ListPackage
		{
			get
			{
				return this.rootGenerator.ListPackage;
			}

            set
			{
				this.rootGenerator.ListPackage = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Must run before any other member, because it creates the inner font. One specific name
		/// is swapped for another before loading.
		/// </summary>
		internal void UncheckWindow(string fontName)
		{
			this.rootGenerator = new ContextInfo();

			if (fontName == OptionsResolver.QuoteMethod(44615))
			{
				this.rootGenerator.UncheckWindow(OptionsResolver.QuoteMethod(44646));
			}
			else
			{
				this.rootGenerator.UncheckWindow(fontName);
			}

			// Gives the inner font a fresh 256-slot name array whose entries start as null.
			this.rootGenerator.ListPackage = new string[256];
			// Copies two values from the loaded inner font so this wrapper's own properties report
			// them.
			this.previousUri = this.rootGenerator.PublishMenu;
			this.categoryCache = this.rootGenerator.OpenGroup;
		}

		/// <summary>
		/// Returns null in every case, so SaveMemory keeps the ActivatorInfo itself.
		/// </summary>
		internal EmulatorService RegisterDrive()
		{
			return null;
		}

		/// <summary>
		/// Returns a shared static layout, not the rootUri field.
		/// </summary>
		internal DeviceLayout AttachMemory
		{
			get
			{
				return DeviceLayout.previousColor;
			}
		}

		internal override int LoadActivator(string glyphName)
		{
			return this.rootGenerator.LoadActivator(glyphName);
		}

		internal override int PublishSelection(int code)
		{
			return this.rootGenerator.PublishSelection(code);
		}

		/// <summary>
		/// Builds outlines from the inner font each time; ToggleEmulator caches the result.
		/// </summary>
		protected override GlyphDefinition ShowDomain(int glyphIndex, double size, ExtensibleGraphicPath path)
		{
            PaneSettings builder = new PaneSettings(this.rootGenerator);
			return builder.QuoteMethod(glyphIndex, path);
		}

		#endregion
		#region Fields

		/// <summary>
		/// Created by UncheckWindow and null before it runs.
		/// </summary>
		private ContextInfo rootGenerator;

		#endregion
	}

	/// <summary>
	/// Reads TrueType glyph records from a stream and feeds their outlines into a path. The methods
	/// share one scratch buffer and a set of composite glyphs currently being expanded.
	/// </summary>
	internal class OutlineOptions
	{
		#region Constructors and Destructors

		internal OutlineOptions(Bookmark fontFile)
		{
			this.fontFile = fontFile;

			// Scratch space passed to every multi-byte read.
			this.buffer = new byte[32];

			// Composite glyph indices being expanded, used to stop a component cycle from
			// recursing forever.
			this.activeComponents = new HashSet<int>();
		}

		#endregion
		#region Methods

		/// <summary>
		/// The offsets array has one more entry than there are glyphs, so glyph i spans offsets[i]
		/// to offsets[i + 1]. The method returns silently on an out-of-range index, a record of 10
		/// bytes or less, or a contour count outside 1..128; negative counts (composites) are left
		/// to RemoveTemplate.
		/// </summary>
		private void NavigateMethod(System.IO.Stream stream, uint[] glyphOffsets, int glyphIndex, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			if (glyphIndex < 0 || glyphIndex >= glyphOffsets.Length - 1)
			{
				return;
			}

			uint offset = glyphOffsets[glyphIndex];

			// Ten bytes is just the contour count plus the bounding box, so there is no outline
			// data.
			if ((glyphOffsets[glyphIndex + 1] - offset) <= 10)
			{
				return;
			}

			stream.Seek(glyphOffsets[glyphIndex], System.IO.SeekOrigin.Begin);

			short contourCount = PdfNumberReader.ReadShort(stream, this.buffer);            // numberOfContours

			if (contourCount <= 0 || contourCount > 128)
			{
				return;
			}

			// The bounding box is skipped, not used.
			PdfNumberReader.ReadShort(stream, this.buffer);                       // xMinimum
			PdfNumberReader.ReadShort(stream, this.buffer);                       // yMinimum
			PdfNumberReader.ReadShort(stream, this.buffer);                       // xMaximum
			PdfNumberReader.ReadShort(stream, this.buffer);                       // yMaximum

			// Four zero points appended after the outline so they are transformed with it.
			PdfPoint[] phantomPoints = { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };  // phantom points

			int index = 0;

			ushort[] endPoints = new ushort[contourCount];

			for (index = 0; index < contourCount; index++)
			{
				endPoints[index] = PdfNumberReader.ReadUShort(stream, this.buffer);
			}

			// Hinting instructions are skipped unread.
			int instructionLength = PdfNumberReader.ReadUShort(stream, this.buffer);

			stream.Seek(instructionLength, System.IO.SeekOrigin.Current);

			// Contour end indices are inclusive, so the last one plus 1 is the point count; for
			// example endPoints {3, 7} gives 8 points.
			int pointCount = endPoints[endPoints.Length - 1] + 1;

			// Each point needs at least one flag byte; shorter data means a truncated record.
			if (stream.Length - stream.Position < pointCount)
			{
				return;
			}

			PdfPoint[] points = new PdfPoint[pointCount + 4];

			byte[] flags = new byte[pointCount + 4];

			for (index = 0; index < pointCount; index++)
			{
				byte flag = (byte)PdfNumberReader.ReadByte(stream);

				flags[index] = flag;

				points[index] = new PdfPoint();

				// Repeat flag: the next byte says how many more points copy this flag, and copies
				// past the point count are dropped.
				if ((flags[index] & 0x08) == 0x08)
				{
					for (byte repeatCount = (byte)PdfNumberReader.ReadByte(stream); repeatCount > 0; repeatCount--)
					{
						index++;

						if (index < pointCount)
						{
							flags[index] = flag;

							points[index] = new PdfPoint();
						}
					}
				}
			}

			// Coordinates are stored as deltas and summed into an absolute value.
			int delta = 0;
			int coordinate = 0; /* accumulator */

			for (index = 0; index < pointCount; index++)
			{
				delta = 0;

				// One-byte delta, positive only when 0x10 is set. Byte 5 gives +5 with flag 0x13
				// and -5 with flag 0x03.
				if ((flags[index] & 0x02) != 0)
				{
					delta = (int)PdfNumberReader.ReadByte(stream);

					if ((flags[index] & 0x10) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[index] & 0x10) == 0)
				{
					// Neither bit set means a signed 16-bit delta; 0x10 alone means the same value
					// as the previous point (delta 0).
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}

				coordinate += delta;

				points[index].X = coordinate;

				// Clears bits 0x02 and 0x10 so the x-short bit is not read as a point type by
				// UncheckEditor's flags & 0x03.
				flags[index] = (byte)(flags[index] & ~0x12);
			}

			delta = 0;
			coordinate = 0;

			// Same scheme for y, using bits 0x04 (short) and 0x20 (sign or same).
			for (index = 0; index < pointCount; index++)
			{
				delta = 0;

				if ((flags[index] & 0x04) != 0)
				{
					delta = (int)PdfNumberReader.ReadByte(stream);

					if ((flags[index] & 0x20) == 0)
					{
						delta = -delta;
					}
				}
				else if ((flags[index] & 0x20) == 0)
				{
					delta = PdfNumberReader.ReadShort(stream, this.buffer);
				}

				coordinate += delta;

				points[index].Y = coordinate;

				flags[index] = (byte)(flags[index] & ~0x12);
			}

			Array.Copy(phantomPoints, 0, points, pointCount, 4);

			pointCount += 4;

			if (phantomPoints[0].X != 0)
			{
				double shift = phantomPoints[0].X;

				for (index = 0; index < pointCount; index++)
				{
					points[index].X = points[index].X - shift;
				}
			}

			// The transform applies to outline and phantom points alike; a null matrix leaves font
			// units.
			if (matrix != null)
			{
				matrix.TransformPoints(points);
			}

			// Any exception while emitting segments is swallowed, and the glyph simply gets no
			// path for this outline.
			try
			{
				if (this.UncheckEditor(endPoints, points, flags, path))
				{
					// Only a fully converted outline adds a path to the glyph.
					glyph.QuoteMethod.Add(path.UpdatePage());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Expects the stream just past the record's contour count. It first reads every component
		/// header, then renders each one in turn, since rendering seeks elsewhere in the stream.
		/// </summary>
		private void RemoveTemplate(System.IO.Stream stream, uint[] glyphOffsets, GlyphDefinition glyph, PdfMatrix matrix, ExtensibleGraphicPath path)
		{
			OtfCompositeGlyph component = null;

			ushort componentFlags = 0;

			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

			PdfNumberReader.ReadShort(stream, this.buffer);                      // xMinimum
			PdfNumberReader.ReadShort(stream, this.buffer);                      // yMinimum

			PdfNumberReader.ReadShort(stream, this.buffer);                      // xMaximum

			PdfNumberReader.ReadShort(stream, this.buffer);                      // yMaximum

			// Bit 0x20 on a component means another follows.
			do
			{
				component = new OtfCompositeGlyph();

				components.Add(component);

				componentFlags = PdfNumberReader.ReadUShort(stream, this.buffer);

				component.Flags = componentFlags;

				component.GlyphIndex = PdfNumberReader.ReadUShort(stream, this.buffer);

				component.XScale = 1.0;
				component.YScale = 1.0;

				// Bit 0x01 selects 16-bit arguments; otherwise each argument is one signed byte.
				if ((componentFlags & 0x01) == 0x01)
				{
					component.Argument1 = PdfNumberReader.ReadShort(stream, this.buffer);
					component.Argument2 = PdfNumberReader.ReadShort(stream, this.buffer);
				}
				else
				{
					component.Argument1 = (sbyte)PdfNumberReader.ReadByte(stream);
					component.Argument2 = (sbyte)PdfNumberReader.ReadByte(stream);
				}

				// Bit 0x08 is one uniform scale, 0x40 separate x and y scales, and 0x80 a 2x2
				// matrix, all read as 2.14 fixed-point values.
				if ((componentFlags & 0x08) == 0x08)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = component.XScale;
				}
				else if ((componentFlags & 0x40) == 0x40)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((componentFlags & 0x80) == 0x80 || componentFlags == 0x110F)
				{
					component.XScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale01 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.Scale10 = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
					component.YScale = PdfNumberReader.ReadF2Dot14(stream, this.buffer);
				}
			}
			while ((componentFlags & 0x20) != 0);

			// These values are reset for each component, so a component that sets no scale or
			// offset uses the identity with no offset.
			double xScale = 1.0; double scale01 = 0.0; double scale10 = 0.0; double yScale = 1.0;

			double offsetX = 0.0; double offsetY = 0.0;

			int componentIndex;

			for (int index = 0; index < components.Count; index++)
			{
				component = components[index];
				xScale = 1.0; scale01 = 0.0; scale10 = 0.0; yScale = 1.0; offsetX = 0.0; offsetY = 0.0;

				componentIndex = component.GlyphIndex;

				// Bit 0x02 means the arguments are x/y offsets applied through the matrix.
				if ((component.Flags & 0x02) == 0x02)
				{
					offsetX = component.Argument1;
					offsetY = component.Argument2;
				}

				if ((component.Flags & 0x08) == 0x08 ||
					(component.Flags & 0x40) == 0x40)
				{
					xScale = component.XScale;
					yScale = component.YScale;
				}

				if ((component.Flags & 0x80) == 0x80 ||
					component.Flags == 0x110F)
				{
					offsetX = component.Argument1;
					offsetY = component.Argument2;

					xScale = component.XScale;
					scale01 = component.Scale01;
					scale10 = component.Scale10;
					yScale = component.YScale;
				}

				PdfMatrix componentMatrix = new PdfMatrix(xScale, scale01, scale10, yScale, offsetX, offsetY);

				// Combined with the parent matrix so nested components accumulate their
				// transforms.
				if (matrix != null)
				{
					componentMatrix.Multiply(matrix);
				}

				// Components whose index or offsets are out of range, or whose record is 10 bytes
				// or less, are skipped.
				if (componentIndex >= 0 && componentIndex < glyphOffsets.Length - 1)
				{
					uint offset = glyphOffsets[componentIndex];

					if (glyphOffsets[componentIndex + 1] > offset + 10 && offset < stream.Length)
					{
						stream.Seek(glyphOffsets[componentIndex], System.IO.SeekOrigin.Begin);

						// A positive contour count is a simple glyph; zero or negative goes down
						// the composite path, with the stream already past the count as
						// RemoveTemplate requires.
						if (PdfNumberReader.ReadShort(stream, this.buffer) > 0)
						{
							stream.Seek(-2, System.IO.SeekOrigin.Current);

							path.SelectDialog();

							this.NavigateMethod(stream, glyphOffsets, componentIndex, glyph, componentMatrix, path);
						}
						else
						{
							// Composite glyphs

							if (this.activeComponents.Add(componentIndex))
							{
								// The finally removes the index even on an exception, so a sibling
								// component using the same glyph can still expand.
								try
								{
									this.RemoveTemplate(stream, glyphOffsets, glyph, componentMatrix, path);
								}
								finally
								{
									this.activeComponents.Remove(componentIndex);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks each contour from its start to its inclusive end index. On-curve points (type 1)
		/// go to IncreaseToolbox, off-curve points (type 0) to DisableMemory as control and end
		/// pairs, and type 2 pairs to HidePartition with a target. Returns false on an illegal
		/// point sequence; the path may then be partly built.
		/// </summary>
		private bool UncheckEditor(ushort[] endPoints, PdfPoint[] points, byte[] flags, ExtensibleGraphicPath path)
		{
			double startX;
			double startY;
			double endX;
			double endY;
			double controlX;
			double controlY;

			int current = 0;
			{
                int last;

                byte pointType;
                
                bool closeWithLine;

				for (int contour = 0; contour < endPoints.Length; contour++)
				{
                    closeWithLine = true;

                    last = endPoints[contour];

					startX = points[current].X; startY = points[current].Y; endX = points[last].X; endY = points[last].Y;

					// The low two flag bits give the point type.
					controlX = startX; controlY = startY; pointType = (byte)(flags[current] & 0x03);

					// A contour cannot open on a type 2 point.
					if (pointType == 2)
						return false;

					if (pointType == 0)
					{
						// An off-curve first point starts at the last point when that is on-curve,
						// and the loop stops one early. Otherwise it starts at the midpoint: first
						// (0,0) and last (10,0) start at (5,0).
						if ((flags[last] & 0x03) == 1)
						{
							startX = endX; startY = endY; last--;
						}
						else
						{
							startX = (startX + endX) / 2; startY = (startY + endY) / 2; endX = startX; endY = startY;
						}

						// Steps back so the loop revisits the off-curve first point as a control
						// point.
						--current;
					}

					path.Enable(startX, startY);

					while (current < last)
					{
						++current;

						pointType = (byte)(flags[current] & 0x03);

						if (pointType == 1)
						{
							path.IncreaseToolbox(points[current].X, points[current].Y);
						}
						else
						{
                            if (pointType == 0)
							{
                                bool reachedOnCurve;

                                double nextX, nextY, middleX, middleY;
                                
                                reachedOnCurve = false;

								controlX = points[current].X;
								controlY = points[current].Y;

								// Consecutive off-curve points imply an on-curve midpoint.
								// Controls (0,0) then (4,2) give a segment ending at (2,1).
								while (current < last)
								{
									++current; 
									pointType = (byte)(flags[current] & 0x03); 
									nextX = points[current].X; 
									nextY = points[current].Y;

									if (pointType == 1)
									{
										path.DisableMemory(controlX, controlY, nextX, nextY);
										reachedOnCurve = true;
										break;
									}

									// A type 2 point inside a quadratic run is rejected.
									if (pointType != 0)
										return false;

									middleX = (controlX + nextX) / 2; middleY = (controlY + nextY) / 2;

									path.DisableMemory(controlX, controlY, middleX, middleY);

									controlX = nextX; controlY = nextY;
								}

								if (reachedOnCurve == true)
									continue;

								// The run reached the contour end without an on-curve point, so it
								// closes with a curve back to the start and needs no closing line.
								path.DisableMemory(controlX, controlY, startX, startY);

                                closeWithLine = false;

								break;
							}
							else
							{
								// A type 2 control needs a second type 2 control right after it.
								if ((current + 1) > last || (flags[current + 1] & 0x03) != 2)
									return false;

								current += 2;

                                double control1X;
                                double control1Y;
                                double control2X;
                                double control2Y;

                                control1X = points[current - 2].X;
                                control1Y = points[current - 2].Y;
                                control2X = points[current - 1].X;
                                control2Y = points[current - 1].Y;

								// When the target would pass the contour end, the curve closes to
								// the start point instead.
								if (current <= last)
								{
                                    double targetX, targetY;

                                    targetX = points[current].X;
                                    targetY = points[current].Y;

									path.HidePartition(control1X, control1Y, control2X, control2Y, targetX, targetY);
								}
								else
								{
									path.HidePartition(control1X, control1Y, control2X, control2Y, startX, startY); 
                                    closeWithLine = false;
                                    
									break;
								}
							}
						}
					}

                    // Contours that ended on an on-curve point are closed with a line back to the
                    // start.
                    if (closeWithLine == true)
                    {
					    path.IncreaseToolbox(startX, startY);
                    }

					// Resets to the next contour's first point; the loop may have stopped early or
					// moved current backwards.
					current = endPoints[contour] + 1;
				}
			}

			// Called once after all contours, then the method reports success.
			path.ChangeServer();
			path.AddSolution();

			return true;
		}
		#endregion
		#region Fields

		private byte[] buffer;
		private Bookmark fontFile;
		private HashSet<int> activeComponents;

		#endregion
	}
}
