/*
 * Reads a contextual substitution table made of one coverage object and a list of rule sets, each
 * holding packages of rules read from offsets. CloneDeployment then walks a glyph array and tries
 * each rule of the set picked by the coverage. A rule fires when its input, backtrack and
 * lookahead sequences all match around the current glyph. Its replacement glyphs come from
 * transformations held by the owning NodeManager, reached through SelectImage.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	internal class ResourceAttribute : PackageSettings
	{
		private AspectResolver keywordsInstance;
		private EmulatorStack[][] queryID;

		/// <summary>
		/// Creates a new instance of the ResourceAttribute class.
		/// </summary>
		internal ResourceAttribute()
		{
		}

		internal AspectResolver DetachDirectory { get { return keywordsInstance; } }

		internal EmulatorStack[][] EditOutline { get { return queryID; } }

		/// <summary>
		/// Reads an instance of the ResourceAttribute class from the specified data stream.
		/// </summary>
		/// <param name="firstContainer">The data stream to read the SubTrackMenuItems from.</param>
		/// <returns>An initialized instance of the ResourceAttribute class or null.</returns>
		internal static ResourceAttribute SplitProject(Stream firstContainer)
		{
			long startOffset = firstContainer.Position;
			ResourceAttribute table = new ResourceAttribute();
			// The format value is stored in the inherited field, so it is not checked here; the
			// base reader has already picked this class by that value.
			table.nextPropStore = GroupScope.FindDialog(firstContainer, ref table.lastFont);
			ushort settingFormatOffset = GroupScope.FindDialog(firstContainer, ref table.lastFont);
			ushort settingCount = GroupScope.FindDialog(firstContainer, ref table.lastFont);
			// A count of zero gives an empty offset array, and then an empty rule-set array.
			ushort[] settingsOffsets = new ushort[settingCount];
			GroupScope.OpenMenuItem(firstContainer, settingsOffsets, ref table.lastFont);
			// An offset of zero means there is no coverage object, so keywordsInstance stays null.
			if (settingFormatOffset != 0)
			{
				firstContainer.Seek(startOffset + settingFormatOffset, SeekOrigin.Begin);
				table.keywordsInstance = AspectResolver.DisconnectTeltanex(firstContainer);
			}

			table.queryID = new EmulatorStack[settingCount][];
			for (var i = 0; i < settingCount; i += 1)
			{
				// A zero offset leaves that rule-set slot null.
				if (settingsOffsets[i] != 0)
				{
					long currentSeek = firstContainer.Seek(startOffset + settingsOffsets[i], SeekOrigin.Begin);
					ushort packageCount = GroupScope.FindDialog(firstContainer, ref table.lastFont);
					ushort[] packageOffsets = new ushort[packageCount];
					GroupScope.OpenMenuItem(firstContainer, packageOffsets, ref table.lastFont);
					table.queryID[i] = new EmulatorStack[packageCount];
					for (var j = 0; j < packageCount; j += 1)
					{
						// Package offsets are relative to the start of their rule set, not to the
						// start of the table.
						long currentOffset = firstContainer.Seek(startOffset + settingsOffsets[i] + packageOffsets[j], SeekOrigin.Begin);
						table.queryID[i][j] = EmulatorStack.DisconnectTeltanex(firstContainer);
					}
				}
			}

			return table;
		}

		internal override UInt16[] CloneDeployment(params UInt16[] firstContainer)
		{
			List<ushort> resultTable = new List<ushort>(firstContainer.Length);
			for (var i = 0; i < firstContainer.Length; i += 1)
			{
				bool toSubtitute = false;

				// A negative index or one past the last rule set means the glyph starts no rule.
				int subtableIndex = keywordsInstance.SaveToolbox(firstContainer[i]);
				if (subtableIndex >= 0 && subtableIndex < (this.queryID.Length))
				{
					EmulatorStack[] packages = queryID[subtableIndex];
					for (var packageIndex = 0; packageIndex < packages.Length; packageIndex += 1)
					{
						EmulatorStack package = packages[packageIndex];
						int offsetIndex = 0;
						// The input sequence in CloneAssistant is matched from the glyph after the
						// current one, since the current glyph is the coverage hit itself.
						int j = i + 1;
						while (j < firstContainer.Length && offsetIndex < package.CloneAssistant.Length)
						{
							if (firstContainer[j] != package.CloneAssistant[offsetIndex])
							{
								break;
							}
							j += 1;
							offsetIndex += 1;
						}
						if (offsetIndex == package.CloneAssistant.Length)
						{
							offsetIndex = 0;
							// The backtrack sequence is compared backwards, with SaveDevice[0]
							// checked against the glyph just before i.
							j = (i - 1);
							while (j >= 0 && offsetIndex < package.SaveDevice.Length)
							{
								if (firstContainer[j] != package.SaveDevice[offsetIndex])
								{
									break;
								}
								j -= 1;
								offsetIndex += 1;
							}
							if (offsetIndex == package.SaveDevice.Length)
							{
								offsetIndex = 0;
								// Lookahead starts right after the input run: for i = 1 and a
								// one-glyph input, the check begins at index 3.
								j = ((i + package.CloneAssistant.Length) + 1);
								while (j < firstContainer.Length && offsetIndex < package.CloneNetwork.Length)
								{
									if (firstContainer[j] != package.CloneNetwork[offsetIndex])
									{
										break;
									}
									j += 1;
									offsetIndex += 1;
								}
								if (offsetIndex == package.CloneNetwork.Length)
								{
									int[] values = package.JoinVector;
									for (var k = 0; k + 1 < values.Length; k += 2)
									{
										int lookupIndex = values[k];
										int transformationIndex = values[k + 1];
										if (lookupIndex < 0 || lookupIndex > package.CloneAssistant.Length)
										{
											continue;
										}
										// Index 0 stands for the current glyph, and index n for
										// CloneAssistant[n - 1]. An index above the input length
										// skips the pair.
										int key = lookupIndex == 0 ? firstContainer[i] : package.CloneAssistant[lookupIndex - 1];
										if (transformationIndex >= 0 && transformationIndex < SelectImage.AttachAddin.ChangeTemplate.Length)
										{
											DriveCollection transformation = (SelectImage.AttachAddin.ChangeTemplate[transformationIndex]) as DriveCollection;
											if (transformation != null)
											{
												// A missing or out-of-range transformation leaves
												// the key unchanged.
												key = (ushort)(transformation.SelectCommand(key));
											}
										}
										// One glyph is emitted for each (lookup, transformation)
										// pair, so the matched run is replaced by however many
										// pairs the rule has.
										resultTable.Add((ushort)key);
									}
									toSubtitute = true;
									// Skipping the input length means the loop's own step lands on
									// the first glyph after the matched run. The first rule that
									// matches wins.
									i += package.CloneAssistant.Length;
									break;
								}
							}
						}
					}
				}
				// Glyphs that no rule consumed are copied through unchanged, in their original
				// order.
				if (!toSubtitute)
				{
					resultTable.Add(firstContainer[i]);
				}
			}
			return resultTable.ToArray();
		}

		/// <summary>
		/// The coverage check is left entirely to the coverage object.
		/// </summary>
		internal override bool GenerateNode(Int32 firstContainer)
		{
			return keywordsInstance.GenerateNode(firstContainer);
		}

		public override string ToString()
		{
			return ImageOptionsAspectDesigner.BuildDomain(179503);
		}
	}
}
