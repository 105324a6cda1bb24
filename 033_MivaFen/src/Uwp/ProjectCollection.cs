/*
 * Reads a header of ushort fields and offsets, then loads up to four subtables from offsets
 * measured from the header start; a zero offset leaves that subtable null. SplitActivator
 * classifies a value through the first ProcessOptions and, for class 3, folds in the result of the
 * second ProcessOptions.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	internal class ProjectCollection : OtfTable
	{
		/// <summary>
		/// Flag values; 2, 4 and 8 are the codes that SplitActivator returns.
		/// </summary>
		internal const int node = 2;
		internal const int sessionMap = 4;
		internal const int nodePosition = 8;
		internal const int rootHandler = 16;
		internal const int variableHeader = 32;
		internal const int activeName = 64;
		internal const int nodeLength = 112;
		private ushort versionID;
		private ushort lastData;
		private ProcessOptions wrapperMap;
		private SymbolTree keywords;
		private ushort pathCount;
		private ProcessOptions childId;
		private DomainCollection captionInitialized;
		internal ushort RemoveNode
		{
			get
			{
				return versionID;
			}
			set
			{
				versionID = value;
			}
		}
		internal ushort CloneOutline
		{
			get
			{
				return lastData;
			}
			set
			{
				lastData = value;
			}
		}
		internal ProcessOptions DeployOutline
		{
			get
			{
				return wrapperMap;
			}
			set
			{
				wrapperMap = value;
			}
		}
		internal SymbolTree DisposeCommand
		{
			get
			{
				return keywords;
			}
			set
			{
				keywords = value;
			}
		}
		internal ushort AttachDatabase
		{
			get
			{
				return pathCount;
			}
			set
			{
				pathCount = value;
			}
		}
		internal ProcessOptions QuoteDisk
		{
			get
			{
				return childId;
			}
			set
			{
				childId = value;
			}
		}
		internal DomainCollection OrderMemory
		{
			get
			{
				return captionInitialized;
			}
			set
			{
				captionInitialized = value;
			}
		}
		internal bool CloneDockingPane => wrapperMap != null;
		internal ProjectCollection()
		{
			tag = 1195656518u;
		}
		/// <summary>
		/// The header holds two ushorts, then three offsets with a stored ushort between the second
		/// and third, then a fourth offset only when the second ushort is 2 or more, so it spans 12
		/// or 14 bytes.
		/// </summary>
		internal static ProjectCollection OrderDirectory(Stream versionID, uint lastData)
		{
			long position = versionID.Position;
			ProjectCollection projectCollection = new ProjectCollection();
			if (lastData > 0)
			{
				projectCollection.IsValid = position + lastData <= versionID.Length;
			}
			projectCollection.versionID = OtfTable.QuoteFile(versionID, ref projectCollection.isValid);
			projectCollection.lastData = OtfTable.QuoteFile(versionID, ref projectCollection.isValid);
			ushort num = OtfTable.QuoteFile(versionID, ref projectCollection.isValid);
			ushort num2 = OtfTable.QuoteFile(versionID, ref projectCollection.isValid);
			projectCollection.pathCount = OtfTable.QuoteFile(versionID, ref projectCollection.isValid);
			ushort num3 = OtfTable.QuoteFile(versionID, ref projectCollection.isValid);
			ushort num4 = 0;
			if (projectCollection.lastData >= 2)
			{
				num4 = OtfTable.QuoteFile(versionID, ref projectCollection.isValid);
			}
			// Offsets count from position, the header start: an offset of 20 seeks to position +
			// 20.
			if (num > 0)
			{
				long position2 = versionID.Seek(position + num, SeekOrigin.Begin);
				projectCollection.wrapperMap = ProcessOptions.OrderDirectory(versionID);
			}
			if (num2 > 0)
			{
				long position2 = versionID.Seek(position + num2, SeekOrigin.Begin);
				projectCollection.DisposeCommand = SymbolTree.OrderDirectory(versionID);
			}
			_ = projectCollection.pathCount;
			if (num3 > 0)
			{
				versionID.Seek(position + num3, SeekOrigin.Begin);
				projectCollection.childId = ProcessOptions.OrderDirectory(versionID);
			}
			if (num4 > 0)
			{
				long position2 = versionID.Seek(position + num4, SeekOrigin.Begin);
				projectCollection.captionInitialized = DomainCollection.OrderDirectory(versionID);
			}
			return projectCollection;
		}
		/// <summary>
		/// Needs DeployOutline to be non-null (CloneDockingPane true), because it is used without a
		/// check. Class 1 maps to 2, class 2 to 4, class 3 to 8 with QuoteDisk's result in the bits
		/// above the low byte, and anything else to 0.
		/// </summary>
		internal short SplitActivator(int versionID)
		{
			int num = wrapperMap.RemoveVector(versionID);
			switch (num)
			{
			case 1:
				return 2;
			case 2:
				return 4;
			case 3:
				num = 0;
				if (childId != null)
				{
					num = childId.RemoveVector(versionID);
				}
				// If QuoteDisk gives 5, the result is 8 | (5 << 8) = 1288; with no QuoteDisk the
				// upper part is 0.
				return (short)(8 | (num << 8));
			default:
				return 0;
			}
		}
	}
}
