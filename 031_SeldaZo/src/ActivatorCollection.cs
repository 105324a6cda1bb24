/*
 * Base type for loaded fonts. The static UncheckPackage factory inspects a stream, a type string
 * and a path to choose and load one of several subclasses. An instance maps character codes to
 * glyph indices through the encoding table in cancelHeader, and caches glyph definitions built by
 * RebuildNetwork. ProcessDomain and SaveForm return 0 until cancelHeader is set, either by
 * SearchImage or through the DeployTreeNode setter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace SeldaZo
{
	internal partial class ActivatorCollection
	{
		/// <summary>
		/// Overwritten with the converter argument on every BatchBuildPackage call, cache hits
		/// included, so UncheckActivity returns the converter from the most recent call.
		/// </summary>
		private AssemblyConverter pathDisposed;

		protected TemplateService parentPropStore;

		private int handlerID;

		private int activeFilter;

		private int windowCache;

		private int previousName;

		private int handlerHeader;

		private string reasonSet;

		private string parentGenerator;

		private int syncObjectSet;

		/// <summary>
		/// Encoding table used for code-to-glyph lookups; it stays null until SearchImage finds a
		/// match or DeployTreeNode assigns one.
		/// </summary>
		protected OtfEncodingRecordTable cancelHeader;

		protected string[] currentContainer;

		protected BoundingBox filterSet;

		protected ushort parentAddress;

		protected short parentNames;

		protected short nextData;

		protected short addressMap;

		protected short lastSession;

		protected short handlerList;

		protected short valuesCache;

		protected short timerPosition;

		/// <summary>
		/// Keyed by glyph id alone; it is filled and read only by BatchBuildPackage.
		/// </summary>
		private Dictionary<int, GlyphDefinition> glyphCache;

		/// <summary>
		/// Only the glyph cache is created here; every other field keeps its default until a loader
		/// or setter assigns it.
		/// </summary>
		internal ActivatorCollection()
		{
			glyphCache = new Dictionary<int, GlyphDefinition>();
		}

		internal AssemblyConverter UncheckActivity
		{
			get
			{
				return pathDisposed;
			}
		}

		internal TemplateService SortMenu
		{
			get
			{
				return parentPropStore;
			}
		}

		internal int Join
		{
			get
			{
				return handlerID;
			}
			set
			{
				handlerID = value;
			}
		}

		internal int CloseTeltanex
		{
			get
			{
				return activeFilter;
			}
			set
			{
				activeFilter = value;
			}
		}

		internal int GenerateBuilder
		{
			get
			{
				return windowCache;
			}
			set
			{
				windowCache = value;
			}
		}

		internal int JoinOptions
		{
			get
			{
				return previousName;
			}
			set
			{
				previousName = value;
			}
		}

		internal int ConnectMemory
		{
			get
			{
				return handlerHeader;
			}
			set
			{
				handlerHeader = value;
			}
		}

		internal string CheckConnection
		{
			get
			{
				return reasonSet;
			}
			set
			{
				reasonSet = value;
			}
		}

		internal string AttachDevice
		{
			get
			{
				return parentGenerator;
			}
			set
			{
				parentGenerator = value;
			}
		}

		internal int ReduceProject
		{
			get
			{
				return syncObjectSet;
			}
			set
			{
				syncObjectSet = value;
			}
		}

		internal virtual OtfEncodingRecordTable DeployTreeNode
		{
			get
			{
				return cancelHeader;
			}
			set
			{
				cancelHeader = value;
			}
		}

		internal virtual string[] EditDockingPane
		{
			get
			{
				return currentContainer;
			}
			set
			{
				currentContainer = value;
			}
		}

		internal BoundingBox CloseGroup
		{
			get
			{
				return filterSet;
			}
			set
			{
				filterSet = value;
			}
		}

		internal ushort CloseWindow
		{
			get
			{
				return parentAddress;
			}
			set
			{
				parentAddress = value;
			}
		}

		internal short ChangeDrive
		{
			get
			{
				return parentNames;
			}
			set
			{
				parentNames = value;
			}
		}

		internal short BatchBuildTreeNode
		{
			get
			{
				return nextData;
			}
			set
			{
				nextData = value;
			}
		}

		internal short LoadNetwork
		{
			get
			{
				return addressMap;
			}
			set
			{
				addressMap = value;
			}
		}

		internal short BuildStream
		{
			get
			{
				return lastSession;
			}
			set
			{
				lastSession = value;
			}
		}

		internal short FindAspect
		{
			get
			{
				return handlerList;
			}
			set
			{
				handlerList = value;
			}
		}

		internal short SearchDomain
		{
			get
			{
				return valuesCache;
			}
			set
			{
				valuesCache = value;
			}
		}

		internal short ExtractToolbox
		{
			get
			{
				return timerPosition;
			}
			set
			{
				timerPosition = value;
			}
		}

		/// <summary>
		/// Returns null when the stream passes the DirectoryCollection probe but FindSolution
		/// produces no converted bytes and the table looked up by tag is missing or invalid. In
		/// every other case some subclass instance is returned.
		/// </summary>
		internal static ActivatorCollection UncheckPackage(Stream fontStream, string fontType, string fontPath, int fontIndex, bool skipSystemFont, bool allowSystemFont)
		{
			ActivatorCollection result = null;
			if (fontStream != null)
			{
				// The position is saved so each probe and each load starts at the same offset,
				// because probing may advance the stream.
				long position = fontStream.Position;
				if (DirectoryCollection.GenerateTextFile(fontStream))
				{
					fontStream.Position = position;
					DirectoryCollection directoryFont = new DirectoryCollection();
					// A null result means the font is used directly, but only if the tagged table
					// exists and reports IsValid. Non-null bytes are loaded as a separate font.
					byte[] convertedData = directoryFont.FindSolution(fontStream, fontIndex);
					if (convertedData == null)
					{
						OtfTable table = directoryFont.ExitResource.GetFontTable(1819239265);
						if ((object)table != null)
						{
							if (table.IsValid)
							{
								result = directoryFont;
							}
						}
					}
					else
					{
						MemoryStream convertedStream = new MemoryStream(convertedData);
						ImageDesigner convertedFont = new ImageDesigner();
						convertedFont.FindSolution(convertedStream, true);
						result = convertedFont;
					}
				}
				else
				{
					fontStream.Position = position;
					if (RegistryToken.UpdateFile(fontStream))
					{
						fontStream.Position = position;
						RegistryToken registryFont = new RegistryToken();
						registryFont.FindSolution(fontStream);
						result = registryFont;
					}
					else if (fontType == DeviceHelper.DisconnectOutline(42818) || (fontType == DeviceHelper.DisconnectOutline(42847) || fontType == DeviceHelper.DisconnectOutline(42862)))
					{
						fontStream.Position = position;
						ImageDesigner imageFont = new ImageDesigner();
						imageFont.FindSolution(fontStream, true);
						result = imageFont;
					}
					else if (fontType == DeviceHelper.DisconnectOutline(42881))
					{
						fontStream.Position = position;
						RegistryToken typedRegistryFont = new RegistryToken();
						typedRegistryFont.FindSolution(fontStream);
						result = typedRegistryFont;
					}
					else
					{
						ContextInfo contextFont = new ContextInfo();
						contextFont.FindSolution(fontPath);
						result = contextFont;
					}
				}
			}
			else if (fontType == DeviceHelper.DisconnectOutline(3225))
			{
				// Without a stream, this type string yields an instance without calling any
				// loader.
				result = new MethodLoader();
			}
			else if ((QueueSite.OpenPath(fontPath) && !skipSystemFont && fontType != DeviceHelper.DisconnectOutline(3206)) & allowSystemFont)
			{
				QueueSite queueFont = new QueueSite();
				queueFont.FindSolution(fontPath);
				result = queueFont;
			}
			else
			{
				// This is the fallback for a missing stream. If BuildView produces an
				// ImageDesigner, that object is returned instead of the ContextInfo.
				ContextInfo contextInfo = new ContextInfo();
				contextInfo.FindSolution(fontPath);
				ImageDesigner designer = contextInfo.BuildView();
				if (designer != null)
				{
					result = designer;
				}
				else
				{
					result = contextInfo;
				}
			}
			return result;
		}

		/// <summary>
		/// The base type has no name lookup and returns glyph 0 for every name; overrides may
		/// supply one.
		/// </summary>
		internal virtual int ResolveDrive(string glyphName)
		{
			return 0;
		}

		/// <summary>
		/// A result of 0 means no glyph, which triggers the next fallback. For example, code 65
		/// with no mapping retries as 61440 + 65 = 61505. If both lookups fail for 8943, code 8230
		/// is tried.
		/// </summary>
		internal int SaveForm(int code)
		{
			int glyph = ProcessDomain(code);
			if (glyph == 0)
			{
				glyph = ProcessDomain(61440 + code);
			}
			if (glyph == 0 && code == 8943)
			{
				glyph = ProcessDomain(8230);
			}
			return glyph;
		}

		/// <summary>
		/// The code is cast to ushort, so values above 65535 wrap: 65601 looks up 65. Codes 150 and
		/// 151 fall back to 8211 and 8212, but only when they have no direct entry.
		/// </summary>
		internal virtual int ProcessDomain(int code)
		{
			int glyph = 0;
			if ((object)cancelHeader != null)
			{
				if (cancelHeader.EncodingMap.ContainsKey((ushort)code))
				{
					glyph = cancelHeader.EncodingMap[(ushort)code];
				}
				else if (code == 150)
				{
					if (cancelHeader.EncodingMap.ContainsKey(8211))
					{
						glyph = cancelHeader.EncodingMap[8211];
					}
				}
				else if (code == 151 && cancelHeader.EncodingMap.ContainsKey(8212))
				{
					glyph = cancelHeader.EncodingMap[8212];
				}
			}
			return glyph;
		}

		/// <summary>
		/// The cached object is returned whatever fontSize and path are passed, so the first call
		/// for a glyph id fixes its definition for later sizes.
		/// </summary>
		internal GlyphDefinition BatchBuildPackage(int glyphId, AssemblyConverter converter, double fontSize, ExtensibleGraphicPath path)
		{
			pathDisposed = converter;
			if (glyphCache.ContainsKey(glyphId))
			{
				return glyphCache[glyphId];
			}
			GlyphDefinition glyph = RebuildNetwork(glyphId, fontSize, path);
			glyphCache[glyphId] = glyph;
			return glyph;
		}

		/// <summary>
		/// The base type returns -1 for every code; overrides may give a real mapping.
		/// </summary>
		internal virtual int UncheckBuilder(int code)
		{
			return -1;
		}

		/// <summary>
		/// Both passes scan from the last table to the first, so the highest-index match wins. The
		/// first pass accepts only non-empty Unicode tables with platform 3 and encoding 10, or
		/// platform 0 and encoding 4. The second pass accepts any non-empty Unicode table. If
		/// nothing matches, cancelHeader is left unchanged.
		/// </summary>
		internal void SearchImage()
		{
			if (DetachClient != null)
			{
				for (int i = DetachClient.Length - 1; i >= 0; i--)
				{
					if ((object)DetachClient[i] != null)
					{
						if (DetachClient[i].Encoding == PdfFontEncoding.Unicode)
						{
							if (DetachClient[i].PlatformID == 3 && DetachClient[i].EncodingID == 10 || (DetachClient[i].PlatformID == 0 && DetachClient[i].EncodingID == 4))
							{
								if (DetachClient[i].EncodingMap.Count > 0)
								{
									cancelHeader = DetachClient[i];
									return;
								}
							}
						}
					}
				}
				for (int j = DetachClient.Length - 1; j >= 0; j--)
				{
					if ((object)DetachClient[j] != null)
					{
						if (DetachClient[j].Encoding == PdfFontEncoding.Unicode && DetachClient[j].EncodingMap.Count > 0)
						{
							cancelHeader = DetachClient[j];
							return;
						}
					}
				}
			}
		}
	}
}
