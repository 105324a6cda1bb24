/*
 * Processes a DriveResolver's RegisterImage entries group by group, reading settings from the
 * PageQueue that each method here casts out of SolutionResolver.GeneratePlugin. CheckVector
 * rewrites JoinLine 4 marks, calls BitmapSet.ConnectComponent, whose result it returns, then hands
 * each ResolveGroup group to CheckTextFile. RemoveDirectory picks a base position per group,
 * assigns JoinLine values around it, reports changed ranges through FormatPage and
 * AllocateBookmark, and ORs PageQueue masks into ExtractDeployment.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	class ToolbarOptions : AddinConverter
	{
		public ToolbarOptions()
		{
		}

		public bool CheckVector(SolutionResolver activeValues, MivaFen.Graphics.Fonts.Otf.OtfFont urlDisposed, DriveResolver keywordsMap)
		{
			var contextHandler = false;
			PublishTreeNode(activeValues, urlDisposed, keywordsMap);
			var num = BitmapSet.ConnectComponent(urlDisposed, keywordsMap, 4, 11, 14, 14);
			if (num) {
				contextHandler = true;
			}

			var num2 = keywordsMap.InsertOutline;
			var num3 = 0;
			// Each group runs from num3 to ResolveGroup(num3), whose end starts the next group;
			// InsertOutline 0 visits none.
			var num4 = num2 != 0 ? keywordsMap.ResolveGroup(0) : 0;
			while (num3 < num2) {
				CheckTextFile(activeValues, urlDisposed, keywordsMap, num3, num4);
				num3 = num4;
				num4 = keywordsMap.ResolveGroup(num3);
			}

			return contextHandler;
		}

		private void PublishTreeNode(SolutionResolver activeValues, MivaFen.Graphics.Fonts.Otf.OtfFont urlDisposed, DriveResolver keywordsMap)
		{
			var startOption = (PageQueue)activeValues.GeneratePlugin;
			var num = startOption.IncreaseTextFile(urlDisposed);
			// A cached 0 leaves every JoinLine 4 entry unchanged.
			if (num > 0) {
				var num2 = keywordsMap.InsertOutline;
				var registerImage = keywordsMap.RegisterImage;
				for (var i = 0; i < num2; i++) {
					if (registerImage[i].JoinLine == 4) {
						var editIcon = registerImage[i].EditIcon;
						registerImage[i].JoinLine = (byte)ExtractDeployment(startOption, editIcon, num, urlDisposed);
					}
				}
			}
		}

		private int ExtractDeployment(PageQueue activeValues, int urlDisposed, int keywordsMap, MivaFen.Graphics.Fonts.Otf.OtfFont versionSet)
		{
			// The array holds the cached value, the EditIcon, then the cached value again. The
			// order of the checks fixes precedence: a PublishTreeNode or CheckTextFile match gives
			// 8 before the ExtractDeployment or EditIcon settings can give 11, and no match keeps
			// 4.
			int[] array2 = new int[3] {
				keywordsMap,
				urlDisposed,
				keywordsMap
			};
			if (activeValues.PublishTreeNode.CopyPackage(array2, 0, 2, versionSet)) {
				return 8;
			}

			if (activeValues.PublishTreeNode.CopyPackage(array2, 1, 2, versionSet)) {
				return 8;
			}

			if (activeValues.CheckTextFile.CopyPackage(array2, 0, 2, versionSet)) {
				return 8;
			}

			if (activeValues.CheckTextFile.CopyPackage(array2, 1, 2, versionSet)) {
				return 8;
			}

			if (activeValues.ExtractDeployment.CopyPackage(array2, 0, 2, versionSet) || activeValues.ExtractDeployment.CopyPackage(array2, 1, 2, versionSet)) {
				return 11;
			}

			if (activeValues.EditIcon.CopyPackage(array2, 0, 2, versionSet) || activeValues.EditIcon.CopyPackage(array2, 1, 2, versionSet)) {
				return 11;
			}

			return 4;
		}

		private void CheckTextFile(SolutionResolver activeValues, MivaFen.Graphics.Fonts.Otf.OtfFont urlDisposed, DriveResolver keywordsMap, int versionSet, int valuesLength)
		{
			// Uses the low four bits of the group's first SaveProcess: 2 or 4 go through
			// SearchActivity, 0 or 1 go straight to RemoveDirectory, and any other value does
			// nothing.
			switch (keywordsMap.RegisterImage[versionSet].SaveProcess & 0xF) {
				case 2:
				case 4:
					SearchActivity(activeValues, urlDisposed, keywordsMap, versionSet, valuesLength);
					break;
				case 0:
				case 1:
					RemoveDirectory(activeValues, urlDisposed, keywordsMap, versionSet, valuesLength);
					break;
			}
		}

		private void SearchActivity(SolutionResolver activeValues, MivaFen.Graphics.Fonts.Otf.OtfFont urlDisposed, DriveResolver keywordsMap, int versionSet, int valuesLength)
		{
			var startOption = (PageQueue)activeValues.GeneratePlugin;
			if (startOption.FindXmlFile && keywordsMap.RegisterImage[valuesLength - 1].BatchBuildEditor == 11) {
				return;
			}

			RemoveDirectory(activeValues, urlDisposed, keywordsMap, versionSet, valuesLength);
		}

		private static void RemoveDirectory(SolutionResolver activeValues, MivaFen.Graphics.Fonts.Otf.OtfFont urlDisposed, DriveResolver keywordsMap, int versionSet, int valuesLength)
		{
			var startOption = (PageQueue)activeValues.GeneratePlugin;
			var registerImage = keywordsMap.RegisterImage;
			// When NavigateStore.DisconnectWindow is PageStream.variableAvailable, a group whose
			// first three entries match TestIcon(15), (4) and (6) has its second and third entries
			// reported to FormatPage and then swapped.
			if (keywordsMap.NavigateStore.DisconnectWindow == PageStream.variableAvailable && versionSet + 3 <= valuesLength && ImageQueue.ViewFile(registerImage[versionSet], DriveDesigner.TestIcon(15)) && ImageQueue.ViewFile(registerImage[versionSet + 1], DriveDesigner.TestIcon(4)) && ImageQueue.ViewFile(registerImage[versionSet + 2], DriveDesigner.TestIcon(6))) {
				keywordsMap.FormatPage(versionSet + 1, versionSet + 3);
				var collectionPresentor = registerImage[versionSet + 1];
				registerImage[versionSet + 1] = registerImage[versionSet + 2];
				registerImage[versionSet + 2] = collectionPresentor;
			}

			// num is the base position, with the group end meaning none yet; dataInstance is where
			// the backward search stops, and it moves past a matched prefix.
			var num = valuesLength;
			var dataOption = false;
			var dataInstance = versionSet;
			var sourceRecursion = startOption.SearchActivity[2] != 0 ? startOption.SearchActivity : null;
			// Requires SearchActivity[2] to be nonzero and the group to have at least three
			// entries. When the manager's FindXmlFile is NetworkAttribute.urlDisposed, the third
			// EditIcon is also supplied and a three-entry match is accepted. On a match, the first
			// two entries plus any ShowXmlFile entries after them form the prefix.
			if (sourceRecursion != null && versionSet + 3 <= valuesLength && ((startOption.RemoveDirectory.FindXmlFile == NetworkAttribute.activeValues && !ImageQueue.ShowXmlFile(registerImage[versionSet + 2])) || startOption.RemoveDirectory.FindXmlFile == NetworkAttribute.urlDisposed && registerImage[versionSet + 2].BatchBuildEditor == 6)) {
				var input = new[]
				{
					registerImage[versionSet].EditIcon,
					registerImage[versionSet + 1].EditIcon,
					startOption.RemoveDirectory.FindXmlFile == NetworkAttribute.urlDisposed ? registerImage[versionSet + 2].EditIcon : 0
				};
				if (startOption.JoinVector.CopyPackage(input, 0, 2, urlDisposed) || (startOption.RemoveDirectory.FindXmlFile == NetworkAttribute.urlDisposed && startOption.JoinVector.CopyPackage(input, 0, 3, urlDisposed))) {
					dataInstance += 2;
					while (dataInstance < valuesLength && ImageQueue.ShowXmlFile(registerImage[dataInstance])) {
						dataInstance++;
					}

					num = versionSet;
					dataOption = true;
				}
			} else if (startOption.RemoveDirectory.FindXmlFile == NetworkAttribute.keywordsMap && registerImage[versionSet].BatchBuildEditor == 14) {
				dataInstance++;
				while (dataInstance < valuesLength && ImageQueue.ShowXmlFile(registerImage[dataInstance])) {
					dataInstance++;
				}

				num = versionSet;
				dataOption = true;
			}

			var num2 = valuesLength;
			var flag = false;
			// Takes the rightmost ReplaceNetwork entry whose JoinLine is neither 8 nor 11,
			// accepting an 11 only once an 8 lies to its right; rejected entries remain the
			// fallback base, and a 6 right after a 4 ends the scan. For example, ReplaceNetwork
			// entries at 1 (JoinLine 0) and 3 (JoinLine 11) give base 1.
			do {
				num2--;
				if (ImageQueue.ReplaceNetwork(registerImage[num2])) {
					if (registerImage[num2].JoinLine != 8 && (registerImage[num2].JoinLine != 11 || flag)) {
						num = num2;
						break;
					}

					if (registerImage[num2].JoinLine == 8) {
						flag = true;
					}

					num = num2;
				} else if (versionSet < num2 && registerImage[num2].BatchBuildEditor == 6 && registerImage[num2 - 1].BatchBuildEditor == 4) {
					break;
				}
			} while (num2 > dataInstance);

			// If the base is the first entry and the prefix spans at most two entries, the prefix
			// is dropped, so that entry keeps JoinLine 4 rather than 1.
			if (dataOption && num == versionSet && dataInstance - num <= 2) {
				dataOption = false;
			}

			// Before the base, JoinLine is capped at 3; the prefix mark is written last so that it
			// can overwrite the base.
			for (var i = versionSet; i < num; i++) {
				registerImage[i].JoinLine = Math.Min((byte)3, registerImage[i].JoinLine);
			}

			if (num < valuesLength) {
				registerImage[num].JoinLine = 4;
			}

			if (dataOption) {
				registerImage[versionSet].JoinLine = 1;
			}

			if (startOption.ShowActivity) {
				// Moves the first BatchBuildEditor 4 after the base into the slot of the rightmost
				// ReplaceNetwork entry (or, in mode variableAvailable, of another 4), shifting the
				// entries between them left by one; nothing moves if that entry is itself a 4 or
				// none is found.
				var flag2 = keywordsMap.NavigateStore.DisconnectWindow == PageStream.variableAvailable;
				for (var j = num + 1; j < valuesLength; j++) {
					if (registerImage[j].BatchBuildEditor != 4) {
						continue;
					}

					var num3 = valuesLength - 1;
					while (num3 > j && !ImageQueue.ReplaceNetwork(registerImage[num3]) && (!flag2 || registerImage[num3].BatchBuildEditor != 4)) {
						num3--;
					}

					if (registerImage[num3].BatchBuildEditor != 4 && num3 > j) {
						var whileTracker = registerImage[j];
						for (var k = 0; k < num3 - j; k++) {
							registerImage[j + k] = registerImage[j + k + 1];
						}

						registerImage[num3] = whileTracker;
					}

					break;
				}
			}

			// Entries in the TestIcon(6), (5), (3), (12), (16) and (4) categories copy the
			// JoinLine of the nearest earlier entry outside those categories that does not hold
			// 13, or 0 if there is none; a 4 that would get 2 takes the nearest earlier JoinLine
			// other than 2 instead.
			var context = 0;
			for (var i = versionSet; i < valuesLength; i++) {
				var num4 = DriveDesigner.TestIcon(6) | DriveDesigner.TestIcon(5) | DriveDesigner.TestIcon(3) | DriveDesigner.TestIcon(12) | DriveDesigner.TestIcon(16) | DriveDesigner.TestIcon(4);
				if ((DriveDesigner.DisconnectWindow(registerImage[i].BatchBuildEditor) & num4) != 0) {
					registerImage[i].JoinLine = (byte)context;
					if (registerImage[i].BatchBuildEditor == 4 && registerImage[i].JoinLine == 2) {
						for (var l = i; l > versionSet; l--) {
							if (registerImage[l - 1].JoinLine != 2) {
								registerImage[i].JoinLine = registerImage[l - 1].JoinLine;
								break;
							}
						}
					}
				} else {
					if (registerImage[i].JoinLine != 13) {
						if (registerImage[i].BatchBuildEditor == 13 && i > versionSet && registerImage[i - 1].BatchBuildEditor == 8) {
							registerImage[i - 1].JoinLine = registerImage[i].JoinLine;
						}

						context = registerImage[i].JoinLine;
						continue;
					}
				}
			}

			// After the base, entries between two ReplaceNetwork entries take the right one's
			// JoinLine unless theirs is 13 or more; a TestIcon(7) or (13) entry restarts the span.
			// For example, with base 2 and a ReplaceNetwork entry at 5 holding JoinLine 6, entries
			// 3 and 4 get JoinLine 6.
			var num5 = num;
			for (var i = num + 1; i < valuesLength; i++) {
				if (ImageQueue.ReplaceNetwork(registerImage[i])) {
					for (var m = num5 + 1; m < i; m++) {
						if (registerImage[m].JoinLine < 13) {
							registerImage[m].JoinLine = registerImage[i].JoinLine;
						}
					}

					num5 = i;
				} else if ((DriveDesigner.DisconnectWindow(registerImage[i].BatchBuildEditor) & (DriveDesigner.TestIcon(7) | DriveDesigner.TestIcon(13))) != 0) {
					num5 = i;
				}
			}

			// SaveProcess temporarily holds each entry's offset in the group, so the loop after
			// DriveDesigner.CheckVector can read which slot each entry came from; afterwards the
			// first entry's saved value is written back to every entry.
			byte saveProcess = registerImage[versionSet].SaveProcess;
			for (var i = versionSet; i < valuesLength; i++) {
				registerImage[i].SaveProcess = (byte)(i - versionSet);
			}

			DriveDesigner.CheckVector(registerImage, versionSet, valuesLength - versionSet, new ImageQueue.SelectionCollection());
			// The first JoinLine 4 entry becomes the base; a run of JoinLine 2 entries before it
			// goes to AllocateBookmark whole, and again split after each TestIcon(7) or (13)
			// entry.
			var num6 = valuesLength;
			var num7 = valuesLength;
			num = valuesLength;
			for (var i = versionSet; i < valuesLength; i++) {
				if (registerImage[i].JoinLine == 4) {
					num = i;
					break;
				}

				if (registerImage[i].JoinLine == 2) {
					if (num6 == valuesLength) {
						num6 = i;
					}

					num7 = i;
				}
			}

			if (num6 < num7) {
				keywordsMap.AllocateBookmark(num6, num7 + 1);
				var num8 = num6;
				for (var n = num8; n <= num7; n++) {
					if ((DriveDesigner.DisconnectWindow(registerImage[n].BatchBuildEditor) & (DriveDesigner.TestIcon(7) | DriveDesigner.TestIcon(13))) != 0) {
						keywordsMap.AllocateBookmark(num8, n + 1);
						num8 = n + 1;
					}
				}
			}

			// Groups over 127 entries, or any group when ShowActivity is set, report everything
			// from the base at once. Otherwise each cycle of offsets from the base on is walked,
			// with visited slots marked byte.MaxValue, and its span is reported; the 127 limit
			// keeps offsets below that mark. For example, with the group starting at 10 and slots
			// 12 and 13 swapped, slot 12 holds 3, the walk visits 13, and FormatPage gets 12 to
			// 14.
			if (startOption.ShowActivity || valuesLength - versionSet > 127) {
				keywordsMap.FormatPage(num, valuesLength);
			} else {
				for (var i = num; i < valuesLength; i++) {
					if (registerImage[i].SaveProcess != byte.MaxValue) {
						var num9 = i;
						var num10 = i;
						var num11 = versionSet + registerImage[i].SaveProcess;
						while (num11 != i) {
							num9 = Math.Min(num9, num11);
							num10 = Math.Max(num10, num11);
							var num12 = versionSet + registerImage[num11].SaveProcess;
							registerImage[num11].SaveProcess = byte.MaxValue;
							num11 = num12;
						}

						keywordsMap.FormatPage(Math.Max(num, num9), num10 + 1);
					}
				}
			}

			for (var i = versionSet; i < valuesLength; i++) {
				registerImage[i].SaveProcess = saveProcess;
			}

			// SearchActivity[2] goes to the leading JoinLine 1 entries, [7] (plus [5] when
			// ShowActivity is off and ExtractImage is 0) to the entries before the base, and [5],
			// [6] and [8] to the entries after it.
			for (var i = versionSet; i < valuesLength && registerImage[i].JoinLine == 1; i++) {
				registerImage[i].ExtractDeployment |= startOption.SearchActivity[2];
			}

			var num13 = startOption.SearchActivity[7];
			if (!startOption.ShowActivity && startOption.RemoveDirectory.ExtractImage == 0) {
				num13 |= startOption.SearchActivity[5];
			}

			for (var para = versionSet; para < num; para++) {
				registerImage[para].ExtractDeployment |= num13;
			}

			num13 = 0;
			if (num < valuesLength) {
				registerImage[num].ExtractDeployment |= num13;
			}

			num13 = startOption.SearchActivity[5] | startOption.SearchActivity[6] | startOption.SearchActivity[8];
			for (var num14 = num + 1; num14 < valuesLength; num14++) {
				registerImage[num14].ExtractDeployment |= num13;
			}

			// When NavigateStore.DisconnectWindow is PageStream.valuesLength and ShowActivity is
			// set, a 15 followed by a 4 before the base, with no 6 right after, gets
			// SearchActivity[5] on both entries.
			if (startOption.ShowActivity && keywordsMap.NavigateStore.DisconnectWindow == PageStream.valuesLength) {
				for (var num15 = versionSet; num15 + 1 < num; num15++) {
					if (registerImage[num15].BatchBuildEditor == 15 && registerImage[num15 + 1].BatchBuildEditor == 4 && (num15 + 2 == num || registerImage[num15 + 2].BatchBuildEditor != 6)) {
						registerImage[num15].ExtractDeployment |= startOption.SearchActivity[5];
						registerImage[num15 + 1].ExtractDeployment |= startOption.SearchActivity[5];
					}
				}
			}

			var sourceFactory = 2;
			// Gives SearchActivity[4] to both entries of the first two-entry window after the base
			// whose EditIcon values match the EditIcon settings.
			if (startOption.SearchActivity[4] != 0 && num + sourceFactory < valuesLength) {
				for (var factoriesInstance = num + 1; factoriesInstance + sourceFactory - 1 < valuesLength; factoriesInstance++) {
					var array = new int[2];
					for (var num16 = 0; num16 < sourceFactory; num16++) {
						array[num16] = registerImage[factoriesInstance + num16].EditIcon;
					}

					if (startOption.EditIcon.CopyPackage(array, 0, sourceFactory, urlDisposed)) {
						for (var num17 = 0; num17 < sourceFactory; num17++) {
							registerImage[factoriesInstance++].ExtractDeployment |= startOption.SearchActivity[4];
						}

						break;
					}
				}
			}

			// A ShowXmlFile entry with BatchBuildEditor 5 clears SearchActivity[7] from the
			// entries before it, back to and including the previous ReplaceNetwork entry, or back
			// to the group start.
			for (var i = versionSet + 1; i < valuesLength; i++) {
				if (ImageQueue.ShowXmlFile(registerImage[i])) {
					var num18 = registerImage[i].BatchBuildEditor == 5;
					var num19 = i;
					do {
						num19--;
						if (num18) {
							registerImage[num19].ExtractDeployment &= ~startOption.SearchActivity[7];
						}

						if (num19 <= versionSet) {
							break;
						}
					} while (!ImageQueue.ReplaceNetwork(registerImage[num19]));
				}
			}
		}
	}
}
