/*
 * Wraps a font resource built from an existing font dictionary, from a font file or stream, or
 * from a System.Drawing.Font, and turns text into byte strings for content output. Every
 * constructor path that reaches QuoteComponent first builds a flat width table with AttachCommand,
 * then a metrics object (childAddress) from descriptor values or their defaults.
 * managerInitialized is the shared state. When it is present, characters map to two-byte glyph ids
 * and widths come from it. When it is null, the encoder categoryEnabled and the width triples are
 * used instead. OrderComponent, recomputed on each read, sends several methods to base-class or
 * encoder paths. The usage methods record characters in managerInitialized and, in the
 * OrderComponent case, also in the width list of the dictionary's first listed entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen;

namespace MivaFen.Inspector
{
	public class ViewScope : ResourceSite
	{
		/// <summary>
		/// Flat array of triples (first code, last code, width) built by AttachCommand; CopyMethod
		/// reads it only when managerInitialized is null.
		/// </summary>
		private ushort[] lastPropStore;

		/// <summary>
		/// When true, CloneMenuItem also passes the raw text to managerInitialized; each shown
		/// constructor sets it false except the copy constructor, which copies it.
		/// </summary>
		protected bool childVariable = false;

		private bool messageCollection;

		/// <summary>
		/// May stay null, for example when the dictionary constructor gets drawBackground false;
		/// ClearResource, the CleanComponent setter, LoadCommand, IncreaseDockingPane and AddAspect
		/// dereference it without a check.
		/// </summary>
		protected NetworkDictionary managerInitialized;

		/// <summary>
		/// Passed to every managerInitialized lookup; constructors that accept one substitute a new
		/// AssemblyService for null.
		/// </summary>
		internal AssemblyService activeMessage;

		private string activeManager;

		internal override bool RemoveGroup => true;

		/// <summary>
		/// The setter stores the flag before calling ExtractStub, so the flag is already changed
		/// when ExtractStub throws.
		/// </summary>
		public override bool ShowConnection
		{
			get
			{
				return dataHeader;
			}
			set
			{
				dataHeader = value;
				ExtractStub();
			}
		}

		public override bool SelectProcess
		{
			get
			{
				return categorySet;
			}
			set
			{
				categorySet = value;
				ExtractStub();
			}
		}

		/// <summary>
		/// Renames the font after a bold or italic change (part 004's TrueType font does it: the
		/// base font name loses its old style suffix and gets the suffix for the current flags, and
		/// the descendant font and the descriptor get the same name). The key names and the suffix
		/// texts are hidden-table strings in this part, so it throws that the table is not shipped.
		/// </summary>
		private void ExtractStub()
		{
			throw HiddenTable.NotShipped();
		}

		/// <summary>
		/// The setter mirrors the flag into managerInitialized.ResolveNetwork and rewrites the name
		/// entry through ExtractTemplate, so it needs managerInitialized.
		/// </summary>
		public bool CleanComponent
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
				managerInitialized.ResolveNetwork = messageCollection;
				ExtractTemplate(messageCollection);
			}
		}

		internal NetworkDictionary ChangeDomain
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		/// <summary>
		/// Reads descriptor value #6 (default 200); if below 200 it tries #9, and if that is also
		/// below 200 it uses 500; the result scales the size, e.g. size 12 with 700 gives
		/// 12*700/200 = 42.
		/// </summary>
		internal override double DisposeGroup
		{
			get
			{
				double num = 200.0;
				AddinHelper addinHelper = null;
				if (OrderComponent)
				{
					// With OrderComponent the descriptor sits directly under ViewPane, otherwise
					// under the first entry of the previousOptions list.
					addinHelper = base.ViewPane[SelectionLoader.log] as AddinHelper;
				}
				else
				{
					SolutionList solutionList = base.ViewPane[SelectionLoader.previousOptions] as SolutionList;
					AddinHelper addinHelper2 = solutionList[0] as AddinHelper;
					addinHelper = (addinHelper2[SelectionLoader.log] as AddinHelper);
				}
				num = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#6]", 200.0);
				if (num < 200.0)
				{
					num = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#9]", 200.0);
					if (num < 200.0)
					{
						num = 500.0;
					}
				}
				return (double)SaveEmulator * num / 200.0;
			}
		}

		/// <summary>
		/// Scales the size only when AddAssembly plus |CopyMethod| exceeds 500: size 10, 800 and
		/// -200 gives 1000, so 10*1000/200 = 50, while a sum of 400 returns 10.
		/// </summary>
		internal override double SaveAspect
		{
			get
			{
				double num = SaveEmulator;
				double num2 = (double)childAddress.AddAssembly + Math.Abs(childAddress.CopyMethod);
				if (num2 > 500.0)
				{
					num = num2 / 200.0 * SaveEmulator;
				}
				return num;
			}
		}

		internal override bool OrderComponent => base.ViewPane.CleanPackage("[pdf-command#9]", "") == "[pdf-name#11]";

		internal int ClearResource => managerInitialized.EditBuilder.CopyPane;

		public string ResolveImage => activeManager;

		/// <summary>
		/// Builds from an existing font dictionary; the font program is parsed into
		/// managerInitialized only when the descriptor holds a WindowType entry and drawBackground
		/// is true.
		/// </summary>
		internal ViewScope(AddinHelper item, bool drawBackground)
		{
			activeMessage = new AssemblyService();
			logHeader = item;
			AddinHelper addinHelper = base.ViewPane[SelectionLoader.log] as AddinHelper;
			if (addinHelper != null)
			{
				WindowType windowType = addinHelper[SelectionLoader.parentFilter] as WindowType;
				if (windowType != null && drawBackground)
				{
					ClientFactory clientFactory = new ClientFactory(windowType.SaveMenu, 0, null);
					managerInitialized = clientFactory.ReduceDialog();
					activeManager = managerInitialized.DetachRegistry;
				}
				else
				{
					// Drops the first nine characters, so the stored value must be at least nine
					// long or Substring throws.
					activeManager = item.CleanPackage("[pdf-unregisterFont#3]", "[pdf-command#4]").Substring(9);
					int num = activeManager.IndexOf("[pdf-escape#3]");
					// IndexOf gives -1 when the marker is absent, and -1 + 1 = 0 keeps the whole
					// string; a marker at index 0 is also left in place.
					if (num != 0)
					{
						activeManager = activeManager.Substring(num + 1);
					}
				}
			}
			// The encoding comes either directly from the windowID entry or from the queryToken
			// entry of a dictionary stored there; with neither, an empty string goes to
			// ServerContext.RemoveGroup.
			DriveLoader driveLoader = item[SelectionLoader.windowID] as DriveLoader;
			if (driveLoader == null)
			{
				AddinHelper addinHelper2 = item[SelectionLoader.windowID] as AddinHelper;
				if (addinHelper2 != null)
				{
					driveLoader = (addinHelper2[SelectionLoader.queryToken] as DriveLoader);
				}
			}
			string s = (driveLoader != null) ? driveLoader.AddMethod : "";
			categoryEnabled = ServerContext.RemoveGroup(s);
			childVariable = false;
			QuoteComponent();
		}

		internal ViewScope(string fileName, int resolution, double quality, bool autoInvert, bool optimizeDisplayQuality, AssemblyService device)
		{
			// The file is opened read-only and closed as soon as SelectIcon returns or throws.
			FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				SelectIcon(fileStream, resolution, quality, autoInvert, optimizeDisplayQuality, device);
			}
			finally
			{
				if (fileStream != null)
				{
					((IDisposable)fileStream).Dispose();
				}
			}
		}

		/// <summary>
		/// The caller keeps ownership of the stream; it is not closed here.
		/// </summary>
		internal ViewScope(Stream stream, int resolution, double quality, bool autoInvert, bool optimizeDisplayQuality, AssemblyService device)
		{
			SelectIcon(stream, resolution, quality, autoInvert, optimizeDisplayQuality, device);
		}

		/// <summary>
		/// Copies share managerInitialized, the font dictionary and childAddress, but get a fresh
		/// AssemblyService; lastPropStore and activeManager stay unset, so CopyMethod on a copy
		/// without a dictionary returns 500.
		/// </summary>
		internal ViewScope(ViewScope i)
		{
			SaveEmulator = i.SaveEmulator;
			managerInitialized = i.ChangeDomain;
			logHeader = i.ViewPane;
			childAddress = i.childAddress;
			categoryEnabled = i.AddStub;
			childVariable = i.childVariable;
			messageCollection = i.messageCollection;
			activeMessage = new AssemblyService();
		}

		internal ViewScope(Font font, bool drawOutline)
			: this(font, drawOutline, false, null)
		{
		}

		internal ViewScope(Font font, bool drawOutline, bool outlineStyle, AssemblyService resolution)
		{
			SaveEmulator = font.SizeInPoints;
			// Starts from ConditionType.lastPropStore and appends the ids from CopyLine, e.g. 3
			// base entries plus 2 extra give a 5-entry array; a new array is built so the shared
			// base array is not changed.
			int[] array = ConditionType.lastPropStore;
			// Because null is replaced here, the check below always passes.
			if (resolution == null)
			{
				resolution = new AssemblyService();
			}
			activeMessage = resolution;
			if (resolution != null)
			{
				int[] array2 = resolution.CopyLine();
				if (array2.Length > 0)
				{
					int[] array3 = new int[array.Length + array2.Length];
					Array.Copy(array, array3, array.Length);
					Array.Copy(array2, 0, array3, array.Length, array2.Length);
					array = array3;
				}
			}
			EditorEventArgs editorEventArgs = new EditorEventArgs(font, array);
			managerInitialized = editorEventArgs.ReduceDialog(resolution, outlineStyle);
			SaveDevice(drawOutline, outlineStyle);
		}

		/// <summary>
		/// Shared body of the file and stream constructors: it sets the size to dGap, merges the
		/// same id arrays as the Font constructor, parses the stream with wGap, and then builds the
		/// dictionary.
		/// </summary>
		private void SelectIcon(Stream stream, int wGap, double dGap, bool resOffset, bool dataStorage, AssemblyService documents)
		{
			SaveEmulator = dGap;
			if (documents == null)
			{
				documents = new AssemblyService();
			}
			activeMessage = documents;
			int[] array = ConditionType.lastPropStore;
			if (activeMessage != null)
			{
				int[] array2 = activeMessage.CopyLine();
				if (array2.Length > 0)
				{
					int[] array3 = new int[array.Length + array2.Length];
					Array.Copy(array, array3, array.Length);
					Array.Copy(array2, 0, array3, array.Length, array2.Length);
					array = array3;
				}
			}
			ClientFactory clientFactory = new ClientFactory(stream, wGap, array);
			managerInitialized = clientFactory.ReduceDialog(activeMessage, dataStorage);
			SaveDevice(resOffset, dataStorage);
		}

		/// <summary>
		/// The order matters: logHeader must hold the dictionary from PublishBookmark before
		/// QuoteComponent reads entries from it.
		/// </summary>
		private void SaveDevice(bool drawImage, bool drawContainerOutline)
		{
			messageCollection = false;
			childVariable = false;
			categoryEnabled = TreeNodeQueue.AddAssembly;
			activeManager = managerInitialized.DetachRegistry;
			logHeader = managerInitialized.PublishBookmark(drawImage, drawContainerOutline);
			QuoteComponent();
		}

		/// <summary>
		/// Runs AttachCommand first, then reads nine descriptor values, each with its own default
		/// when the entry is missing.
		/// </summary>
		private void QuoteComponent()
		{
			AttachCommand();
			AddinHelper addinHelper = base.ViewPane[SelectionLoader.log] as AddinHelper;
			if (addinHelper == null)
			{
				SolutionList solutionList = base.ViewPane[SelectionLoader.previousOptions] as SolutionList;
				if (solutionList != null)
				{
					AddinHelper addinHelper2 = solutionList[0] as AddinHelper;
					if (addinHelper2 != null)
					{
						addinHelper = (addinHelper2[SelectionLoader.log] as AddinHelper);
					}
				}
			}
			if (addinHelper != null)
			{
				// Drops the first ten characters of the stored name before ToggleDatabase converts
				// it.
				string text = addinHelper.CleanPackage("[pdf-unregisterFont#2]", "[pdf-command#4]").Substring(10);
				text = VectorAttribute.ToggleDatabase(text);
				SolutionList solutionList2 = addinHelper[SelectionLoader.previousHandler] as SolutionList;
				if (solutionList2 == null)
				{
					// A missing list is replaced by one of 200 zero values.
					solutionList2 = new SolutionList(new double[200]);
				}
				double num = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#6]", 200.0);
				double num2 = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#7]", 900.0);
				double num3 = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#8]", 200.0);
				double num4 = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#9]", 500.0);
				double num5 = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#10]", 300.0);
				double num6 = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#11]", 200.0);
				double num7 = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#12]", 200.0);
				double num8 = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#13]", 200.0);
				double num9 = (double)addinHelper.UnregisterWindow("[pdf-unregisterWindow#14]", 50.0);
				childAddress = new AddinProvider(text, num, num2, num3, num4, num5, num6, num7, num8, num9, solutionList2.SavePage());
			}
		}

		/// <summary>
		/// Fills lastPropStore from the first source found: the managerPosition list, then the
		/// compact list of the first listed entry, then a single default width.
		/// </summary>
		private void AttachCommand()
		{
			List<ushort> list = new List<ushort>();
			SolutionList solutionList = null;
			Component component = null;
			SolutionList solutionList2 = base.ViewPane[SelectionLoader.managerPosition] as SolutionList;
			if (solutionList2 == null)
			{
				SolutionList solutionList3 = base.ViewPane[SelectionLoader.previousOptions] as SolutionList;
				if (solutionList3 != null)
				{
					AddinHelper addinHelper = solutionList3[0] as AddinHelper;
					if (addinHelper != null)
					{
						solutionList = (addinHelper[SelectionLoader.lastVariable] as SolutionList);
						component = (addinHelper[SelectionLoader.containerLength] as Component);
					}
				}
			}
			if (solutionList2 != null)
			{
				// The first code defaults to 1 when the entry is missing.
				int num = base.ViewPane.AttachConnection("[pdf-unregisterFont#7]", 1);
				// Each entry yields the triple (num, num, width), so consecutive codes
				// starting at the stored first code get one width each.
				for (int i = 0; i < solutionList2.OpenQueue; i++)
				{
					double num2 = solutionList2.BatchBuildNetwork(i);
					list.Add((ushort)num);
					list.Add((ushort)num);
					list.Add((ushort)num2);
					num++;
				}
			}
			else if (solutionList != null)
			{
				SolutionList solutionList4 = null;
				int openQueue = solutionList.OpenQueue;
				int num3 = 0;
				while (num3 < openQueue)
				{
					// Compact form: a code followed by a list gives consecutive codes, e.g. [32,
					// [250, 333]] yields (32,32,250) and (33,33,333) and advances 2; otherwise
					// three numbers form one range, e.g. [65, 90, 600] yields (65,90,600) and
					// advances 3.
					ushort num4 = (ushort)solutionList.BatchBuildNetwork(num3);
					solutionList4 = solutionList[num3 + 1] as SolutionList;
					if (solutionList4 != null)
					{
						int openQueue2 = solutionList4.OpenQueue;
						ushort num5 = 0;
						while (num5 < openQueue2)
						{
							ushort val = (ushort)solutionList4.BatchBuildNetwork(num5);
							list.Add((ushort)(num4 + num5));
							list.Add((ushort)(num4 + num5));
							list.Add(val);
							num5 = (ushort)(num5 + 1);
						}
						num3 += 2;
						continue;
					}
					ushort val2 = (ushort)solutionList.BatchBuildNetwork(num3 + 1);
					ushort val3 = (ushort)solutionList.BatchBuildNetwork(num3 + 2);
					list.Add(num4);
					list.Add(val2);
					list.Add(val3);
					num3 += 3;
				}
			}
			else if (component != null)
			{
				// The fallback triple covers only code 0.
				list.Add(0);
				list.Add(0);
				list.Add((ushort)component.AddMethod);
			}
			lastPropStore = list.ToArray();
		}

		/// <summary>
		/// Returns this when no dictionary can be parsed; otherwise it builds a new instance around
		/// the same dictionary, passing drawBackground false so the constructor does not parse
		/// again.
		/// </summary>
		internal ViewScope FormatTeltanex()
		{
			ViewScope result = this;
			if (managerInitialized == null)
			{
				AddinHelper addinHelper = base.ViewPane[SelectionLoader.log] as AddinHelper;
				if (addinHelper != null)
				{
					WindowType windowType = addinHelper[SelectionLoader.parentFilter] as WindowType;
					if (windowType != null)
					{
						ClientFactory clientFactory = new ClientFactory(windowType.SaveMenu, 0, null);
						managerInitialized = clientFactory.ReduceDialog();
					}
					else
					{
						Stream stream = ConditionType.ProcessMenu(ListControl, 0);
						if (stream != null)
						{
							ClientFactory clientFactory2 = new ClientFactory(stream);
							managerInitialized = clientFactory2.ReduceDialog();
							stream = null;
						}
					}
				}
			}
			if (managerInitialized != null)
			{
				result = new ViewScope(base.ViewPane, false);
				result.managerInitialized = managerInitialized;
				// Replaces the dictionary taken from ViewPane with a new one from the parsed data,
				// then reruns QuoteComponent so the widths and metrics match it.
				result.logHeader = managerInitialized.PublishBookmark(false, false);
				result.SaveEmulator = SaveEmulator;
				result.QuoteComponent();
			}
			return result;
		}

		/// <summary>
		/// The glyph path writes two bytes per character, high byte first, e.g. id 0x0123 gives
		/// 0x01, 0x23; a negative id leaves both bytes 0.
		/// </summary>
		public override byte[] BuildBitmap(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("[pdf-keyword#7]");
			}
			byte[] array = null;
			if (OrderComponent)
			{
				text = SavePage(text);
				array = TreeNodeQueue.AddAssembly.DetachStore(text);
			}
			else if (managerInitialized != null)
			{
				array = new byte[text.Length * 2];
				for (int i = 0; i < text.Length; i++)
				{
					int num = managerInitialized.BatchBuildNetwork(text[i], activeMessage);
					if (num >= 0)
					{
						array[2 * i] = (byte)(num >> 8 & 0xFF);
						array[2 * i + 1] = (byte)(num & 0xFF);
					}
				}
			}
			else
			{
				array = categoryEnabled.DetachStore(text);
			}
			return array;
		}

		/// <summary>
		/// Builds a content string and encodes it; with locations, each glyph after the first that
		/// has a location gets a spacing adjustment before it.
		/// </summary>
		internal override byte[] EditBuilder(ServerContext textConverter, string text, double[] location, bool resizingText)
		{
			byte[] array = null;
			if (OrderComponent)
			{
				return base.EditBuilder(categoryEnabled, text, location, resizingText);
			}
			StringBuilder stringBuilder = new StringBuilder("[pdf-command#15]");
			if (managerInitialized != null)
			{
				int[] array2 = AssistantEditor.SaveLine(text);
				int[] array3 = managerInitialized.DetachClient(array2, activeMessage);
				if (location == null || location.Length == 0)
				{
					for (int i = 0; i < array3.Length; i++)
					{
						if (array3[i] >= 0)
						{
							stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#5]", new object[2]
							{
								array3[i] >> 8 & 0xFF,
								array3[i] & 0xFF
							});
						}
					}
				}
				else
				{
					double num = location[0];
					for (int j = 0; j < array3.Length; j++)
					{
						if (j > 0 && j < location.Length)
						{
							// Expected advance of the previous glyph: size 10 and width 500 give
							// 10*500/200 = 25; a location of 30 after 0 then gives d =
							// -(30-0-25)*1000/10 = -500.
							double num2 = (double)SaveEmulator * (double)NavigateAssembly(array3[j - 1]) / 200.0;
							double num3 = location[j];
							// NaN means no position was requested, so the computed position is
							// carried forward and no adjustment is written.
							if (double.IsNaN(num3))
							{
								num3 = num + num2;
							}
							else
							{
								stringBuilder.Append("[pdf-command#6]");
								double d = (0.0 - (num3 - num - num2)) * 1000.0 / (double)SaveEmulator;
								stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#6]", d);
								stringBuilder.Append("[pdf-command#15]");
							}
							num = num3;
						}
						int num4 = array3[j];
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#5]", new object[2]
						{
							num4 >> 8 & 0xFF,
							num4 & 0xFF
						});
					}
				}
			}
			else
			{
				array = categoryEnabled.DetachStore(text);
				// Only the bytes at even positions are written.
				for (int k = 0; k < array.Length; k += 2)
				{
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#10]", new object[1]
					{
						array[k]
					});
				}
			}
			stringBuilder.Append("[pdf-command#6]");
			array = TreeNodeQueue.AddAssembly.DetachStore(stringBuilder.ToString());
			return array;
		}

		/// <summary>
		/// Justifies text by adding the same spacing before each space character.
		/// </summary>
		internal override byte[] FreeView(string text, double horizontalScalingFactor, bool resizingText)
		{
			byte[] array = null;
			if (OrderComponent)
			{
				array = base.FreeView(text, horizontalScalingFactor, true);
			}
			else
			{
				int num = 0;
				for (int i = 0; i < text.Length; i++)
				{
					if (text[i] == ' ')
					{
						num++;
					}
				}
				string text2 = "";
				if (num > 0)
				{
					// Spacing per space: target 120, measured 100, 4 spaces and size 10 give
					// 1000*20/4/10 = 500; with no spaces text2 stays empty.
					double num2 = 1000.0 * (horizontalScalingFactor - DetachVector(text)) / (double)num / (double)SaveEmulator;
					text2 = string.Format(CultureInfo.InvariantCulture, "[pdf-name#7]", new object[1]
					{
						num2
					});
				}
				StringBuilder stringBuilder = new StringBuilder("[pdf-command#15]");
				if (managerInitialized == null)
				{
					array = categoryEnabled.DetachStore(text);
					for (int k = 0; k < array.Length; k++)
					{
						if (array[k] == ' ')
						{
							stringBuilder.Append(text2);
						}
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#10]", new object[1]
						{
							array[k]
						});
					}
				}
				else if (resizingText && text.Length > 1)
				{
					int num3 = managerInitialized.BatchBuildNetwork(text[0], activeMessage);
					stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#5]", new object[2]
					{
						num3 >> 8 & 0xFF,
						num3 & 0xFF
					});
					for (int j = 1; j < text.Length; j++)
					{
						int num4 = managerInitialized.BatchBuildNetwork(text[j], activeMessage);
						// A nonzero pair value from ResolveImage for the previous and current
						// glyph is written negated between them.
						short num5 = managerInitialized.ResolveImage(num3, num4);
						if (num5 != 0)
						{
							stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#11]", new object[1]
							{
								-num5
							});
						}
						if (text[j] == ' ')
						{
							stringBuilder.Append(text2);
						}
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#5]", new object[2]
						{
							num4 >> 8 & 0xFF,
							num4 & 0xFF
						});
						num3 = num4;
					}
				}
				else
				{
					for (int k = 0; k < text.Length; k++)
					{
						if (text[k] == ' ')
						{
							stringBuilder.Append(text2);
						}
						int num6 = managerInitialized.BatchBuildNetwork(text[k], activeMessage);
						// An unmapped character (-1) is written as glyph 511.
						if (num6 == -1)
						{
							num6 = 511;
						}
						stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "[pdf-name#5]", new object[2]
						{
							num6 >> 8 & 0xFF,
							num6 & 0xFF
						});
					}
				}
				stringBuilder.Append("[pdf-command#6]");
				array = TreeNodeQueue.AddAssembly.DetachStore(stringBuilder.ToString());
			}
			return array;
		}

		/// <summary>
		/// Marks the glyph used; in the OrderComponent case it also makes sure the width list of
		/// the first listed entry covers the code.
		/// </summary>
		internal void LoadCommand(int character)
		{
			managerInitialized.ListControl(character);
			if (OrderComponent)
			{
				SolutionList solutionList = base.ViewPane[SelectionLoader.previousOptions] as SolutionList;
				AddinHelper addinHelper = solutionList[0] as AddinHelper;
				SolutionList collection = addinHelper[SelectionLoader.lastVariable] as SolutionList;
				CheckAddin(character, collection);
			}
		}

		/// <summary>
		/// Registers a glyph written by its id (a shaped glyph run) with the characters it stands
		/// for: the glyph is marked used, with its width, as LoadCommand does, and its characters
		/// are stored so the written glyph maps back to text.
		/// </summary>
		internal void QuoteWindow(int glyph, int[] characters)
		{
			LoadCommand(glyph);
			managerInitialized.ExtractSelection(glyph, characters);
		}

		internal void IncreaseDockingPane(int[] characters)
		{
			managerInitialized.ListControl(characters);
			if (OrderComponent)
			{
				SolutionList solutionList = base.ViewPane[SelectionLoader.previousOptions] as SolutionList;
				AddinHelper addinHelper = solutionList[0] as AddinHelper;
				SolutionList collection = addinHelper[SelectionLoader.lastVariable] as SolutionList;
				for (int i = 0; i < characters.Length; i++)
				{
					CheckAddin(characters[i], collection);
				}
			}
		}

		/// <summary>
		/// Codes below 32 are ignored. A code followed by a Component is read as a range up to the
		/// Component's value, skipping two more entries. A code followed by a list covers that many
		/// consecutive codes, skipping one more entry.
		/// </summary>
		protected void CheckAddin(int character, SolutionList info)
		{
			bool flag = false;
			if (character >= 32)
			{
				for (int i = 0; i < info.OpenQueue; i++)
				{
					double num = info.BatchBuildNetwork(i);
					Component component = info.PublishPane(i + 1) as Component;
					if (component != null)
					{
						double addMethod = component.AddMethod;
						if (num <= character && character <= addMethod)
						{
							flag = true;
							break;
						}
						i += 2;
					}
					else
					{
						SolutionList solutionList = info[i + 1] as SolutionList;
						if (solutionList != null)
						{
							if (num <= character && character < num + (double)solutionList.OpenQueue)
							{
								flag = true;
								break;
							}
							i++;
						}
					}
				}
				// When no entry covers the code, the code and a one-element list holding its width
				// are appended as two entries.
				if (!flag)
				{
					double num2 = managerInitialized.AddAspect(character);
					double[] array = new double[1];
					array[0] = num2;
					SolutionList solutionList2 = new SolutionList(array);
					info.ExtractOutline(new Component((double)character));
					info.ExtractOutline(solutionList2);
				}
			}
		}

		/// <summary>
		/// Maps the text to code points and then to glyph ids before recording them; without a
		/// dictionary it does nothing.
		/// </summary>
		internal override void CloneMenuItem(string text)
		{
			if (managerInitialized != null)
			{
				int[] characters = AssistantEditor.SaveLine(text);
				int[] characters2 = managerInitialized.DetachClient(characters, activeMessage);
				IncreaseDockingPane(characters2);
				if (childVariable)
				{
					managerInitialized.ListControl(text, activeMessage);
				}
			}
		}

		/// <summary>
		/// Without a dictionary every width is 500; widths are truncated to ushort.
		/// </summary>
		internal ushort NavigateAssembly(int ch)
		{
			ushort num = 500;
			if (managerInitialized != null)
			{
				num = (ushort)managerInitialized.AddAspect(ch);
			}
			return num;
		}

		/// <summary>
		/// Sums widths as an int, e.g. widths 500 and 250 give 750.
		/// </summary>
		internal int FreeActivator(int[] s)
		{
			int num = 0;
			for (int i = 0; i < s.Length; i++)
			{
				num += NavigateAssembly(s[i]);
			}
			return num;
		}

		/// <summary>
		/// Vertical mode prefixes the name with the dictionary's text when it has no '!'; otherwise
		/// the part up to and including '!' is removed. Repeating either call leaves the name
		/// unchanged.
		/// </summary>
		internal void ExtractTemplate(bool useVerticalFonts)
		{
			string text = logHeader.CleanPackage(SelectionLoader.nextKeywords, "");
			int num = text.IndexOf('!');
			if (useVerticalFonts)
			{
				if (num < 0)
				{
					text = "[pdf-command#4]" + managerInitialized.PublishProcess() + text.Substring(0);
				}
			}
			else if (num >= 0)
			{
				text = "[pdf-command#4]" + text.Substring(num + 1);
			}
			OpenQueue(new DriveLoader(text));
		}

		/// <summary>
		/// Writes the entry into the font dictionary and, when present, into the first listed
		/// entry, whose log dictionary then also gets it under activeVersion.
		/// </summary>
		private void OpenQueue(DriveLoader info)
		{
			AddinHelper addinHelper = logHeader;
			addinHelper[SelectionLoader.nextKeywords] = info;
			SolutionList solutionList = addinHelper[SelectionLoader.previousOptions] as SolutionList;
			if (solutionList != null)
			{
				addinHelper = (solutionList[0] as AddinHelper);
				addinHelper[SelectionLoader.nextKeywords] = info;
			}
			AddinHelper addinHelper2 = addinHelper[SelectionLoader.log] as AddinHelper;
			if (addinHelper2 != null)
			{
				addinHelper2[SelectionLoader.activeVersion] = info;
			}
		}

		/// <summary>
		/// Returns 0 when no dictionary is loaded.
		/// </summary>
		public int TestOutline(int ch)
		{
			int result = 0;
			if (managerInitialized != null)
			{
				result = managerInitialized.DeployNode(ch);
			}
			return result;
		}

		public void ExtractOutline(char[] characters)
		{
			string text = new string(characters);
			CloneMenuItem(text);
		}

		public void ExitImage(int[] characters)
		{
			IncreaseDockingPane(characters);
		}

		/// <summary>
		/// Without a dictionary the first triple whose range contains c wins, e.g.
		/// (32,32,250),(65,90,600) gives 600 for 'B'; no match or a zero width gives 500.
		/// </summary>
		public override double CopyMethod(char c)
		{
			double addMethod = 0.0;
			if (managerInitialized != null)
			{
				int charID = managerInitialized.BatchBuildNetwork(c, activeMessage);
				addMethod = (double)managerInitialized.AddAspect(charID);
			}
			else
			{
				if (lastPropStore != null)
				{
					for (int i = 0; i + 2 < lastPropStore.Length; i += 3)
					{
						if (c >= lastPropStore[i] && c <= lastPropStore[i + 1])
						{
							addMethod = lastPropStore[i + 2];
							break;
						}
					}
				}
				if (addMethod == 0.0)
				{
					addMethod = 500.0;
				}
			}
			return addMethod;
		}

		/// <summary>
		/// Returns null when the dictionary has no mapping (-1) for the value.
		/// </summary>
		public ClientInvoker AddAspect(int welCDevice)
		{
			ClientInvoker result = null;
			int num = managerInitialized.AddStub(welCDevice, activeMessage);
			if (num != -1)
			{
				result = managerInitialized.AddMethod(num);
			}
			return result;
		}
	}
}
