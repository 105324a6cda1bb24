/*
 * Per-character record for text shaping, holding a code value and packed bit fields, plus small
 * predicate and comparer classes that test pairs or single records. pathInstance packs a category
 * in its low five bits, flags at 32, 64 and 128, and an extra value from bit 8 up, filled by
 * InsertCommand from DiskSettings and Bookmark. firstOptions holds flags tested at 2, 4, 8, 16, 32
 * and 64, and userDataAvailable packs an overlap in bits 5 to 7, a marker at bit 4 and a width in
 * bits 0 to 3. The accessors that read the high part of pathInstance act only when the category
 * qualifies, so InsertCommand must run first to set it.
 */
using System.Collections;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
	internal class WindowConverter
	{
		private byte versionID;
		private int lastData;
		private int colorInitialized;
		private int reasonHeader;
		private int currentData;
		private short pathInstance;
		private short firstOptions;
		private byte userDataAvailable;
		private byte childContainer;
		private byte variable;
		private byte addressInitialized;
		private int categoryCollection;

		/// <summary>
		/// Marker bit inside userDataAvailable, set by FormatForm and cleared by ShowAssistant.
		/// </summary>
		internal const int nextVersion = 16;

		internal WindowConverter()
		{
		}

		internal WindowConverter(WindowConverter position)
		{
			SortWindow(position);
		}

		internal byte BatchBuildDrive { get { return versionID; } set { versionID = value; } }
		internal int UnregisterStub { get { return lastData; } set { lastData = value; } }
		internal int ReduceComponent { get { return colorInitialized; } set { colorInitialized = value; } }
		internal int SortImage { get { return reasonHeader; } set { reasonHeader = value; } }
		internal int UncheckAssembly { get { return currentData; } set { currentData = value; } }
		internal short RebuildAssembly { get { return firstOptions; } set { firstOptions = value; } }
		internal byte ShowPlugin { get { return userDataAvailable; } set { userDataAvailable = value; } }
		internal byte CleanServer { get { return childContainer; } set { childContainer = value; } }
		/// <summary>
		/// BuildAction, EnableXmlFile, EditToolbar, PublishReference and Deploy all read and write
		/// the same variable field.
		/// </summary>
		internal byte BuildAction { get { return variable; } set { variable = value; } }
		/// <summary>
		/// GenerateServer, DisconnectBookmark, CloneProcess and ClearPlugin all read and write the
		/// same addressInitialized field.
		/// </summary>
		internal byte GenerateServer { get { return addressInitialized; } set { addressInitialized = value; } }
		internal byte EnableXmlFile { get { return variable; } set { variable = value; } }
		internal byte EditToolbar { get { return variable; } set { variable = value; } }
		internal byte DisconnectBookmark { get { return addressInitialized; } set { addressInitialized = value; } }
		internal byte PublishReference { get { return variable; } set { variable = value; } }
		internal byte CloneProcess { get { return addressInitialized; } set { addressInitialized = value; } }
		internal byte Deploy { get { return variable; } set { variable = value; } }
		internal byte ClearPlugin { get { return addressInitialized; } set { addressInitialized = value; } }

		internal int SplitAssistant { get { return categoryCollection; } set { categoryCollection = value; } }

		public override string ToString() => lastData.ToString();

	    internal class XmlFileDesigner
		{
			internal virtual bool ConnectDatabase(WindowConverter current, WindowConverter next)
			{
				return false;
			}
		}

		internal class PageEventArgs : XmlFileDesigner
		{
			internal override bool ConnectDatabase(WindowConverter current, WindowConverter next)
			{
				return next.EditView();
			}
		}

		internal class PartitionSerializer : XmlFileDesigner
		{
			internal override bool ConnectDatabase(WindowConverter current, WindowConverter next)
			{
				return current.UncheckAssembly == next.UncheckAssembly;
			}
		}

		/// <summary>
		/// Orders records by CheckIcon ascending; records whose category does not qualify sort as
		/// 0.
		/// </summary>
		internal class BitmapContext : IComparer<WindowConverter>
		{
			public int Compare(WindowConverter x, WindowConverter y)
			{
				int xClass = x.CheckIcon();
				int yClass = y.CheckIcon();

				if (xClass < yClass)
					return -1;
			    return xClass > yClass ? 1 : 0;
			}
		}

		internal class ImageScope
		{
			internal virtual bool ConnectDatabase(WindowConverter current)
			{
				return false;
			}
		}

		internal class StubToken : ImageScope
		{
			internal override bool ConnectDatabase(WindowConverter current)
			{
				return current.NavigateNode();
			}
		}

		/// <summary>
		/// Copies all twelve fields from the given record, which is how the copy constructor
		/// duplicates one.
		/// </summary>
		internal void SortWindow(WindowConverter position)
		{
			lastData = position.lastData;
			versionID = position.BatchBuildDrive;
			colorInitialized = position.ReduceComponent;
			reasonHeader = position.reasonHeader;
			currentData = position.currentData;
			pathInstance = position.pathInstance;
			firstOptions = position.firstOptions;
			userDataAvailable = position.userDataAvailable;
			childContainer = position.childContainer;
			variable = position.variable;
			addressInitialized = position.addressInitialized;
			categoryCollection = position.categoryCollection;
		}

		/// <summary>
		/// Derives pathInstance from the code value: the category comes from DiskSettings, and for
		/// codes of 128 or above extra flags are added and bits are set in info.timerToken. Codes
		/// below 128 get the category alone.
		/// </summary>
		internal void InsertCommand(ActivityScope info)
		{
			var font = DiskSettings.RemoveProject(lastData);
			var properties = font;

			if (lastData >= 128)
			{
				info.timerToken |= 1;
				if (DiskSettings.ClearStub(lastData))
				{
                    info.timerToken |= 2;
                    // Bit 32 is set for every code DiskSettings.ClearStub accepts; the checks
                    // below may add 256 or 64 for particular code values and ranges.
                    properties |= 32;
					if (lastData == 8204)
						properties |= 32;
					else if (lastData == 8205)
						properties |= 256;
					else if (ReferenceSerializer.ToggleView(lastData, 6155, 6157, 6159, 6159))
						properties |= 64;
					else if (ReferenceSerializer.ToggleView(lastData, 917536, 917631))
						properties |= 64;
					else if (lastData == 847)
					{
                        info.timerToken |= 16;
						properties |= 64;
					}
				}

				// When the category qualifies, bit 128 is set and DiskSettings.SelectLine supplies
				// the value stored from bit 8 up.
				if (Bookmark.SplitAssistant(font))
				{
					properties |= 128;
					properties |= DiskSettings.SelectLine(lastData) << 8;
				}
			}

			pathInstance = (short)properties;
		}

		internal int ShowContext()
		{
			return pathInstance & 0x1F;
		}

		internal void SearchDrive(int mark)
		{
			// Keeps only bits 5 to 7 of the old value, so the value above bit 8 is cleared as
			// well; mark is ORed in without masking.
			pathInstance = (short)(mark | (pathInstance & 0xE0));
		}

		/// <summary>
		/// For example pathInstance (3 &lt;&lt; 8) | 128 | category returns 3 when the category
		/// qualifies, and 0 otherwise.
		/// </summary>
		internal int CheckIcon()
		{
			if (!ChangeComponent())
				return 0;
            
			return pathInstance >> 8;
		}

		internal void AddTextFile(int count)
		{
			if (!ChangeComponent())
				return;

			// Replaces everything from bit 8 up and keeps the low byte; nothing changes if the
			// category does not qualify.
			pathInstance = (short)((count << 8) | (pathInstance & 0xff));
		}

		internal bool ChangeComponent()
		{
			return Bookmark.SplitAssistant(pathInstance & 0x1f);
		}

		internal bool CloneIcon()
		{
			return (firstOptions & 8) != 0;
		}

		internal bool ConnectDrive()
		{
			return ShowContext() == 29;
		}

		internal PackageList BatchBuildDatabase()
		{
			// Only category 29 carries a PackageList value; other categories report
			// PackageList.versionID.
			if (!ConnectDrive())
				return PackageList.versionID;
            
			return (PackageList)(pathInstance >> 8);
		}

		internal void DisablePane(PackageList info)
		{
			if (!ConnectDrive())
				return;

			pathInstance = (short)(((int)info << 8) | (pathInstance & 0xff));
		}

		internal void SelectView()
		{
			pathInstance |= 128;
		}

		internal void UncheckConnection()
		{
			pathInstance &= ~128;
		}

		internal bool EditView()
		{
			return (pathInstance & 128) != 0;
		}

		internal bool CheckEditor()
		{
			return ShowContext() == 1;
		}

		internal bool ViewDialog()
		{
			// The 256 bit counts only when the category is 1.
			return CheckEditor() && (pathInstance & 256) != 0;
		}

		internal bool RemoveDomain()
		{
			return CheckEditor() && (pathInstance & 32) != 0;
		}

		internal bool PublishActivity()
		{
			return CheckEditor() && (pathInstance & (32 | 256)) != 0;
		}

		internal bool RebuildAction()
		{
			return (firstOptions & 4) != 0;
		}

		internal bool IncreaseAssistant()
		{
			return (firstOptions & 32) != 0;
		}

		internal bool ResolveTemplate()
		{
			return (firstOptions & 64) != 0;
		}

		internal void QuoteMenuItem()
		{
			firstOptions &= ~(32 | 64);
		}

		internal bool BuildStore()
		{
			return IncreaseAssistant() && !ResolveTemplate();
		}

		internal bool NavigateNode()
		{
			// Requires bit 32 of pathInstance and a clear 16 flag in firstOptions.
			return (pathInstance & 32) != 0 && !UncheckOptions();
		}

		internal bool UncheckOptions()
		{
			return (firstOptions & 16) != 0;
		}

		internal void DisableDeployment()
		{
			firstOptions &= ~16;
		}

		internal bool ShowTeltanex()
		{
			return (firstOptions & 2) != 0;
		}

		internal bool AllocateReference()
		{
			// Requires bit 32 set and bit 64 clear, plus the same clear 16 flag as NavigateNode.
			return (pathInstance & (32 | 64)) == 32 && !UncheckOptions();
		}

		internal void EnableProject(int c)
		{
			EnableProject(c, 0);
		}

		/// <summary>
		/// A new code value replaces the low three bits of reasonHeader with level; for example
		/// reasonHeader 13 and level 2 give (13 &amp; ~7) | 2 = 10. Repeating the same code keeps
		/// the old level.
		/// </summary>
		internal void EnableProject(int c, int level)
		{
			if (currentData != c)
				reasonHeader = (reasonHeader & ~7) | (level & 0x07);

			currentData = c;
		}

		internal void PublishMethod()
		{
			pathInstance &= ~64;
		}

		internal int JoinResource()
		{
			return userDataAvailable >> 5;
		}

		internal int ToggleMethod()
		{
			// Gives the stored width only when firstOptions bit 4 and the marker are both set;
			// otherwise 1.
			return (firstOptions & 4) != 0 && RebuildDeployment() ? userDataAvailable & 15 : 1;
		}

		internal int UncheckToolbox()
		{
			return RebuildDeployment() ? 0 : userDataAvailable & 15;
		}

		/// <summary>
		/// Overlap must be 0 to 7 to fit in the byte; for example overlap 2 and width 5 store 64 |
		/// 16 | 5 = 85, from which JoinResource reads 2.
		/// </summary>
		internal void FormatForm(int overlap, int width)
		{
			userDataAvailable = (byte)((overlap << 5) | nextVersion | (width & 15));
		}

		internal void ShowReference(int overlap)
		{
			// The argument is stored as the width, with overlap zero and the marker cleared.
			ShowAssistant(0, overlap);
		}

		internal void ShowAssistant(int overlap, int width)
		{
			userDataAvailable = (byte)((overlap << 5) | (width & 15));
		}

		private bool RebuildDeployment()
		{
			return (userDataAvailable & nextVersion) != 0;
		}
	}
}
