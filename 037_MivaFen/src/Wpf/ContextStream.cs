/*
 * Parses and applies a class-based chained context rule table from an OpenType font.
 * ChangeAssembly reads a header of offsets relative to the table start, then loads a coverage
 * table, three class definition tables, and one array of ConditionInfo rules per class. ReduceDisk
 * walks a glyph sequence and, for each covered glyph, tries the rules for that glyph's input
 * class. A rule matches when the glyphs after it, the glyphs before it and then the glyphs past
 * the input run all have the listed classes. The first matching rule replaces the run through
 * lookups fetched via FindDirectory.ShowTemplate.HideProcess.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ContextStream : DriveManager
	{
		#region constructors

		internal ContextStream()
			: base()
		{
		}

		#endregion

		#region properties

		internal QueueDictionary BatchBuildImage
		{
			get { return optionsToken; }
		}

		internal ImageStack NavigatePartition
		{
			get { return keywordsInitialized; }
		}

		internal ImageStack FormatProcess
		{
			get { return versionHandle; }
		}

		internal ImageStack DeployProject
		{
			get { return childPath; }
		}

		internal ConditionInfo[][] UpdateBookmark
		{
			get { return managerToken; }
		}

		#endregion

		#region methods

		internal static ContextStream ChangeAssembly(Stream fontStream)
		{
			// Offsets in the header are relative to this position, so it is captured before any
			// read.
			long tablePosition = fontStream.Position;

			ContextStream resultingTable = new ContextStream();

			resultingTable.parentCancel = PrintBookmark(fontStream, ref resultingTable.isValid);

			ushort lookupListOffset = PrintBookmark(fontStream, ref resultingTable.isValid);
			ushort classDefOffset = PrintBookmark(fontStream, ref resultingTable.isValid);
			ushort markAttachClassDefOffset = PrintBookmark(fontStream, ref resultingTable.isValid);
			ushort markGlyphSetsDefOffset = PrintBookmark(fontStream, ref resultingTable.isValid);
			ushort lookupCount = PrintBookmark(fontStream, ref resultingTable.isValid);
			
			// Each entry is the offset of one rule set. Index i belongs to class i of the table
			// read into versionHandle, and a zero offset leaves that class with a null entry and
			// no rules.
			ushort[] lookupListOffsets = new ushort[lookupCount];

			SearchSelection(fontStream, lookupListOffsets, ref resultingTable.isValid);

			if (lookupListOffset > 0)
			{
				long seekResult = fontStream.Seek(tablePosition + lookupListOffset, SeekOrigin.Begin);
				resultingTable.optionsToken = QueueDictionary.ViewToolbox(fontStream);
			}

			if (classDefOffset > 0)
			{
				long seekResult = fontStream.Seek(tablePosition + classDefOffset, SeekOrigin.Begin);
				resultingTable.keywordsInitialized = ImageStack.ViewToolbox(fontStream);
			}

			if (markAttachClassDefOffset > 0)
			{
				fontStream.Seek(tablePosition + markAttachClassDefOffset, SeekOrigin.Begin);
				resultingTable.versionHandle = ImageStack.ViewToolbox(fontStream);
			}

			if (markGlyphSetsDefOffset > 0)
			{
				long seekResult = fontStream.Seek(tablePosition + markGlyphSetsDefOffset, SeekOrigin.Begin);
				resultingTable.childPath = ImageStack.ViewToolbox(fontStream);
			}

			resultingTable.managerToken = new ConditionInfo[lookupCount][];

			for (int i = 0; i < lookupCount; i++)
			{
				if (lookupListOffsets[i] != 0)
				{
					long seekResult = fontStream.Seek(tablePosition + lookupListOffsets[i], SeekOrigin.Begin);

					ushort lookupCount1 = PrintBookmark(fontStream, ref resultingTable.isValid);
					ushort[] lookupOffsets = new ushort[lookupCount1];

					SearchSelection(fontStream, lookupOffsets, ref resultingTable.isValid);

					resultingTable.managerToken[i] = new ConditionInfo[lookupCount1];

					for (int j = 0; j < lookupCount1; j++)
					{
						// Rule offsets are relative to their rule set, not to the table, hence the
						// sum of both offsets.
						fontStream.Seek(tablePosition + lookupListOffsets[i] + lookupOffsets[j], SeekOrigin.Begin);
						resultingTable.managerToken[i][j] = ConditionInfo.ViewToolbox(fontStream);
					}
				}
			}

			return resultingTable;
		}

		internal override ushort[] ReduceDisk(params ushort[] glyphFeatures)
		{
			List<ushort> resultGlyphs = new List<ushort>(glyphFeatures.Length);

			for (int i = 0; i < glyphFeatures.Length; i++)
			{
				bool lookupFound = false;
				// This is a coverage index, or -1 when the glyph is not covered. Only covered
				// glyphs are tested against rules.
				int glyphClass = optionsToken.ProcessWindow(glyphFeatures[i]);

				if (glyphClass != -1 && glyphClass < managerToken.Length)
				{
					int glyphClass1 = versionHandle.UpdateAction(glyphFeatures[i]);

					if (glyphClass1 != -1 && glyphClass1 < managerToken.Length && managerToken[glyphClass1] != null)
					{
						foreach (ConditionInfo lookupInfo in managerToken[glyphClass1])
						{
							int j = 0;
							int k = i + 1;

							// Input match: the glyphs after position i must have the classes
							// listed in OpenView, in order. Glyph i itself is not compared here,
							// since its class already selected the rule set.
							while (k < glyphFeatures.Length && j < lookupInfo.OpenView.Length)
							{
								glyphClass1 = versionHandle.UpdateAction(glyphFeatures[k]);

								if (glyphClass1 != lookupInfo.OpenView[j])
								{
									break;
								}

								k++;
								j++;
							}

							if (j == lookupInfo.OpenView.Length)
							{
								j = 0;
								k = i - 1;
								
								// The backtrack match runs backward from i - 1, so LoadResource
								// lists classes nearest first.
								while (k >= 0 && j < lookupInfo.LoadResource.Length)
								{
									glyphClass1 = keywordsInitialized.UpdateAction(glyphFeatures[k]);

									if (glyphClass1 != lookupInfo.LoadResource[j])
									{
										break;
									}

									k--;
									j++;
								}

								if (j == lookupInfo.LoadResource.Length)
								{
									j = 0;
									// The lookahead check starts just past the input run. With i =
									// 4 and two OpenView entries, the input covers positions 4 to
									// 6 and checking begins at 7.
									k = i + lookupInfo.OpenView.Length + 1;

									while (k < glyphFeatures.Length && j < lookupInfo.ConnectDevice.Length)
									{
										glyphClass1 = childPath.UpdateAction(glyphFeatures[k]);

										if (glyphClass1 != lookupInfo.ConnectDevice[j])
										{
											break;
										}

										k++;
										j++;
									}

									if (j == lookupInfo.ConnectDevice.Length)
									{
										int[] languageSystemOffsets = lookupInfo.ProcessEditor;

										// ProcessEditor holds pairs of (position within the input
										// run, lookup index). Each pair substitutes the glyph at i
										// + position through that lookup and appends the result,
										// so the output for a matched run has one glyph per pair.
										for (j = 0; j < languageSystemOffsets.Length; j += 2)
										{
											int stateMachine = languageSystemOffsets[j];
											int classSets = languageSystemOffsets[j + 1];
											int glyph = glyphFeatures[i + stateMachine];
											
											glyph = (ushort)(((ConditionStream)FindDirectory.ShowTemplate.HideProcess[classSets]).ResolveMenuItem(glyph));
											resultGlyphs.Add((ushort)glyph);
										}

										lookupFound = true;
										// Skips the rest of the input run. Together with the
										// loop's own increment, i then moves to the first glyph
										// after it.
										i += lookupInfo.OpenView.Length;
										break;
									}
								}
							}
						}
					}
				}

				// Glyphs that no rule matched pass through unchanged.
				if (!lookupFound)
				{
					resultGlyphs.Add(glyphFeatures[i]);
				}
			}

			return resultGlyphs.ToArray();
		}

		/// <summary>
		/// Whether a glyph is covered is decided by the coverage table alone.
		/// </summary>
		internal override bool BatchBuildStub(int glyph)
		{
			return optionsToken.BatchBuildStub(glyph);
		}

		#endregion

		#region System.Object Members

		public override string ToString()
		{
			return ActivatorDictionary.CopyFunction(131316);
		}

		#endregion

		#region fields

		private QueueDictionary optionsToken;
		private ImageStack keywordsInitialized;
		private ImageStack versionHandle;
		private ImageStack childPath;
		private ConditionInfo[][] managerToken;

		#endregion
	}
}
