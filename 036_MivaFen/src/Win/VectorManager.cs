using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Win
{
	/// <summary>
	/// A GSUB table provides glyph substitution data that is used by a text-layout client
	/// when drawing glyphs.
	/// 
	/// The substitutions are selected by the enabled font features, for example
	/// vertical glyphs, small caps, old style figures and ligatures.
	/// </summary>
	internal class VectorManager : OtfTable
	{
		ushort majorVersionValue = 0;
		ushort minorVersionValue = 0;
		ushort scriptListOffsetValue = 0;
		ushort featureListOffsetValue = 0;
		ushort lookupListOffsetValue = 0;
		PluginToken scriptsValue = null;
		Client featuresValue = null;
		List<int> verticalGlyphsFeatureLookupIndices = new List<int>();
		List<int> discretionaryLigaturesFeatureLookupIndices = new List<int>();
		List<int> lowercaseToSmallCapsFeatureLookupIndices = new List<int>();
		List<int> capsToSmallCapsFeatureLookupIndices = new List<int>();
		List<int> standardLigaturesFeatureLookupIndices = new List<int>();
		List<int> singleGlyphLookupIndices = new List<int>();
		List<int> oldStyleFiguresFeatureLookupIndices = new List<int>();

		OutlineDesigner lookupsValue = null;

		List<int> glyphSequenceLookupIndices = new List<int>();

		/// <summary>
		/// Initializes glyph substitution table.
		/// </summary>
		internal VectorManager()
		{
			tag = 1196643650; // 'GSUB'
		}

		/// <summary>
		/// Gets or sets major GSUB table version value.
		/// </summary>
		internal ushort SortBookmark
		{
			get
			{
				return majorVersionValue;
			}
			set
			{
				majorVersionValue = value;
			}
		}

		/// <summary>
		/// Gets or sets minor GSUB table version value.
		/// </summary>
		internal ushort ShowPage
		{
			get
			{
				return minorVersionValue;
			}
			set
			{
				minorVersionValue = value;
			}
		}

		/// <summary>
		/// Gets or sets ScriptList table offset.
		/// </summary>
		internal ushort ResolveDialog
		{
			get
			{
				return scriptListOffsetValue;
			}
			set
			{
				scriptListOffsetValue = value;
			}
		}

		/// <summary>
		/// Gets or sets FeatureList table offset.
		/// </summary>
		internal ushort DisposeActivity
		{
			get
			{
				return featureListOffsetValue;
			}
			set
			{
				featureListOffsetValue = value;
			}
		}

		/// <summary>
		/// Gets or set LookupList table offset.
		/// </summary>
		internal ushort HideConnection
		{
			get
			{
				return lookupListOffsetValue;
			}
			set
			{
				lookupListOffsetValue = value;
			}
		}

		/// <summary>
		/// Gets script list table.
		/// </summary>
		internal PluginToken OpenDatabase
		{
			get
			{
				return scriptsValue;
			}
			set
			{
				scriptsValue = value;
			}
		}

		/// <summary>
		/// Gets features list table.
		/// </summary>
		internal Client DeployCommand
		{
			get
			{
				return featuresValue;
			}
			set
			{
				featuresValue = value;
			}
		}

		/// <summary>
		/// Gets lookup list table.
		/// </summary>
		internal OutlineDesigner FreeNode
		{
			get
			{
				return lookupsValue;
			}
			set
			{
				lookupsValue = value;
			}
		}

		/// <summary>
		/// Reads GSUB table from OpenType font stream.
		/// </summary>
		/// <param name="stream">OpenType font stream.</param>
		/// <param name="length">GSUB table length.</param>
		/// <param name="enabledFeatures">Enabled font features.</param>
		/// <returns>GSUB table.</returns>
		internal static VectorManager EnableConfig(Stream stream, uint length, PdfTrueTypeFontFeatures enabledFeatures)
		{
			// The table start is taken from the current stream position, so the caller must seek
			// to the GSUB table first; every offset below is relative to it.
			long position = stream.Position;

			VectorManager table = new VectorManager();

			// A zero length skips the bounds check and leaves the validity flag as the base class
			// set it.
			if (length > 0)
			{
				// For example, a table at 1000 with length 200 in a 1150-byte stream is flagged
				// invalid, but reading still goes on.
				table.IsValid = position + length <= stream.Length;
			}

			// The five header fields are read in file order; reordering these calls would shift
			// every value that follows.
			table.majorVersionValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.minorVersionValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.scriptListOffsetValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.featureListOffsetValue = OtfTable.SortAspect(stream, ref table.isValid);
			table.lookupListOffsetValue = OtfTable.SortAspect(stream, ref table.isValid);

			// Script list, feature list and lookup list are each reached by seeking from the table
			// start, so their read order does not depend on where the previous read stopped.
			stream.Seek(position + table.scriptListOffsetValue, SeekOrigin.Begin);
			table.scriptsValue = PluginToken.EnableConfig(stream, 0);

			stream.Seek(position + table.featureListOffsetValue, SeekOrigin.Begin);
			// Feature lookup indices must be collected before the lookup list is read below, since
			// the feature list is what the ProcessRegistry calls search.
			table.featuresValue = Client.EnableConfig(stream, 0, enabledFeatures);

			// Each enabled feature fills its own index list; a disabled feature leaves its list
			// empty and its Apply method returns the glyph unchanged.
			if (enabledFeatures.EnableVerticalGlyphs)
			{
				table.ProcessRegistry(table.verticalGlyphsFeatureLookupIndices, PaneSerializer.wrapperCollection);
			}

			if (enabledFeatures.EnableSmallCapsForUppercase)
			{
				table.ProcessRegistry(table.lowercaseToSmallCapsFeatureLookupIndices, PaneSerializer.wrapperEnabled);
			}

			if (enabledFeatures.EnableSmallCapsForLowercase)
			{
				table.ProcessRegistry(table.capsToSmallCapsFeatureLookupIndices, PaneSerializer.pathSet);
			}

			if (enabledFeatures.EnableOldStyleFigures)
			{
				table.ProcessRegistry(table.oldStyleFiguresFeatureLookupIndices, PaneSerializer.uriSet);
			}

			if (enabledFeatures.EnableStandardLigatures)
			{
				table.ProcessRegistry(table.standardLigaturesFeatureLookupIndices, PaneSerializer.handlerEnabled);
			}

			stream.Seek(position + table.lookupListOffsetValue, SeekOrigin.Begin);
			// This table is passed in so each lookup can reach back to the GSUB data while it is
			// read.
			table.lookupsValue = OutlineDesigner.EnableConfig(stream, 0, table, null);

			return table;
		}

		/// <summary>
		/// Finds feature records by tag.
		/// </summary>
		/// <param name="result">Resulting features.</param>
		/// <param name="tag">Feature tag.</param>
		internal void FindBitmap(List<NetworkHelper> result, PaneSerializer tag)
		{
			// Every record with a matching tag is appended, so a feature defined for several
			// scripts adds several entries.
			for (int i = 0; i < featuresValue.RebuildOptions.Length; i++)
			{
				if (featuresValue.RebuildOptions[i].FreeTextFile == tag)
				{
					result.Add(featuresValue.RebuildOptions[i]);
				}
			}
		}

		/// <summary>
		/// Builds array with lookups related to specified feature.
		/// </summary>
		/// <param name="lookupIndices">Resulting lookup indices array.</param>
		/// <param name="feature">OpenType feature.</param>
		internal void ProcessRegistry(List<int> lookupIndices, PaneSerializer feature)
		{
			// The set removes lookups shared by several records with the same tag, so each lookup
			// runs only once.
			HashSet<int> features = new HashSet<int>();

			/*
			 * find a feature by tag, get all its lookups.
			 */
			for (int i = 0; i < featuresValue.RebuildOptions.Length; i++)
			{
				if (featuresValue.RebuildOptions[i].FreeTextFile == feature)
				{
					for (int j = 0; j < featuresValue.RebuildOptions[i].BuildDatabase.OpenPage.Length; j++)
					{
						bool alreadyExisted = !features.Add(featuresValue.RebuildOptions[i].BuildDatabase.OpenPage[j]);
					}
				}
			}

			// Indices are appended, not replacing what the list already holds.
			lookupIndices.AddRange(features);

			/*
			 * sort lookup indices in ascending order
			 */
			lookupIndices.Sort();
		}

		/// <summary>
		/// Applies vertical alternates lookup.
		/// </summary>
		/// <param name="glyphId">Input glyph ID.</param>
		/// <returns>Output glyph ID.</returns>
		internal int BatchBuildImage(int glyphId)
		{
			// Each lookup takes the previous lookup's output, so a later lookup can substitute a
			// glyph an earlier one produced.
			int glyphIdOut = glyphId;
			for (int i = 0; i < verticalGlyphsFeatureLookupIndices.Count; i++)
			{
				int lookupIndex = verticalGlyphsFeatureLookupIndices[i];
				// Indices outside the lookup array are skipped, so a font with a bad index does
				// not throw here.
				if (lookupIndex >= 0 && lookupIndex < lookupsValue.SaveProject.Length)
				{
					// The cast to ActivityQueue yields null for any other lookup type, which would
					// throw on the call.
					glyphIdOut = (lookupsValue.SaveProject[lookupIndex] as ActivityQueue).AttachConnection(glyphIdOut);
				}
			}
			return glyphIdOut;
		}

		/// <summary>
		/// Applies default lowercase to small caps lookup.
		/// </summary>
		/// <param name="glyphId">Input glyph ID.</param>
		/// <returns>Output glyph ID.</returns>
		internal int BatchBuildNetwork(int glyphId)
		{
			// Runs the same chained, bounds-checked pass as the vertical-glyph method over the
			// lowercase-to-small-caps lookups.
			int glyphIdOut = glyphId;
			for (int i = 0; i < lowercaseToSmallCapsFeatureLookupIndices.Count; i++)
			{
				int lookupIndex = lowercaseToSmallCapsFeatureLookupIndices[i];
				if (lookupIndex >= 0)
				{
					if (lookupIndex < lookupsValue.SaveProject.Length)
					{
						glyphIdOut = (lookupsValue.SaveProject[lookupIndex] as ActivityQueue).AttachConnection(glyphIdOut);
					}
				}
			}
			return glyphIdOut;
		}

		/// <summary>
		/// Applies default caps to small caps lookup.
		/// </summary>
		/// <param name="glyphId">Input glyph ID.</param>
		/// <returns>Output glyph ID.</returns>
		internal int PrintDialog(int glyphId)
		{
			int glyphIdOut = glyphId;
			for (int i = 0; i < capsToSmallCapsFeatureLookupIndices.Count; i++)
			{
				int lookupIndex = capsToSmallCapsFeatureLookupIndices[i];
				if (lookupIndex >= 0)
				{
					if (lookupIndex < lookupsValue.SaveProject.Length)
					{
						glyphIdOut = (lookupsValue.SaveProject[lookupIndex] as ActivityQueue).AttachConnection(glyphIdOut);
					}
				}
			}
			return glyphIdOut;
		}

		/// <summary>
		/// Applies old style figures lookup.
		/// </summary>
		/// <param name="glyphId">Input glyph ID.</param>
		/// <returns>Output glyph ID.</returns>
		internal int ViewOptions(int glyphId)
		{
			int glyphIdOut = glyphId;
			for (int i = 0; i < oldStyleFiguresFeatureLookupIndices.Count; i++)
			{
				int lookupIndex = oldStyleFiguresFeatureLookupIndices[i];
				if (lookupIndex >= 0)
				{
					if (lookupIndex < lookupsValue.SaveProject.Length)
					{
						glyphIdOut = (lookupsValue.SaveProject[lookupIndex] as ActivityQueue).AttachConnection(glyphIdOut);
					}
				}
			}

			return glyphIdOut;
		}

		/// <summary>
		/// Applies single glyph lookups.
		/// </summary>
		/// <param name="glyphId">Input glyph ID.</param>
		/// <returns>Output glyph ID.</returns>
		internal int CloneDirectory(int glyphId)
		{
			// This list and the glyph sequence list are never filled in this class, so these
			// methods return their input unless the lists are filled elsewhere.
			int glyphIdOut = glyphId;

			for (int i = 0; i < singleGlyphLookupIndices.Count; i++)
			{
				int lookupIndex = singleGlyphLookupIndices[i];
				if (lookupIndex >= 0)
				{
					if (lookupIndex < lookupsValue.SaveProject.Length)
					{
						glyphIdOut = (lookupsValue.SaveProject[lookupIndex] as ActivityQueue).AttachConnection(glyphIdOut);
					}
				}
			}

			return glyphIdOut;
		}

		/// <summary>
		/// Applies discretionary ligatures to specified glyph.
		/// </summary>
		/// <param name="glyphId">Input glyph ID.</param>
		/// <returns>Output glyph ID.</returns>
		internal int ConnectProcess(int glyphId)
		{
			int glyphIdOut = glyphId;

			for (int i = 0; i < discretionaryLigaturesFeatureLookupIndices.Count; i++)
			{
				int lookupIndex = discretionaryLigaturesFeatureLookupIndices[i];
				if (lookupIndex >= 0)
				{
					if (lookupIndex < lookupsValue.SaveProject.Length)
					{
						glyphIdOut = (lookupsValue.SaveProject[lookupIndex] as ActivityQueue).AttachConnection(glyphIdOut);
					}
				}
			}

			return glyphIdOut;
		}

		/// <summary>
		/// Applies standard ligatures to specified glyphs sequence.
		/// </summary>
		/// <param name="glyphs">Input glyphs sequence.</param>
		/// <returns>Output glyphs sequence.</returns>
		internal ushort[] SelectContext(ushort[] glyphs)
		{
			// The lookups may change the sequence length, for example two glyphs joined into one
			// ligature, so the returned array is used, not the input.
			ushort[] outputGlyphs = glyphs;
			for (int i = 0; i < standardLigaturesFeatureLookupIndices.Count; i++)
			{
				int lookupIndex = standardLigaturesFeatureLookupIndices[i];
				if (lookupIndex >= 0 && lookupIndex < lookupsValue.SaveProject.Length)
				{
					outputGlyphs = (lookupsValue.SaveProject[lookupIndex] as ActivityQueue).SaveComponent(outputGlyphs);
				}
			}
			return outputGlyphs;
		}

		/// <summary>
		/// Applies glyph sequence lookups to specified glyphs.
		/// </summary>
		/// <param name="glyphs">Input glyphs sequence.</param>
		/// <returns>Output glyphs sequence.</returns>
		internal ushort[] RegisterPage(ushort[] glyphs)
		{
			ushort[] outputGlyphs = glyphs;

			for (int i = 0; i < glyphSequenceLookupIndices.Count; i++)
			{
				int lookupIndex = glyphSequenceLookupIndices[i];
				if (lookupIndex >= 0)
				{
					if (lookupIndex < lookupsValue.SaveProject.Length)
					{
						outputGlyphs = (lookupsValue.SaveProject[lookupIndex] as ActivityQueue).SaveComponent(outputGlyphs);
					}
				}
			}

			return outputGlyphs;
		}
	}
}
