/*
 * Reads a list of records that point at subrecords, plus a raw table block. MenuItemLayout reads a
 * uint, a record count and a ushort, then that many 12-byte ViewEditor records. Each ViewEditor
 * holds three uints, the third an offset from the MenuItemLayout start; it reads an AddinDesigner
 * there and then restores the stream position. OtfGlyfTable copies a declared number of bytes into
 * tableData, trimming the copy to what the stream holds.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	internal class MenuItemLayout : OtfTable
	{
		private uint variable;
		private ushort firstReason;
		private ushort syncObjectInstance;
		private ViewEditor[] propStoreID;
		internal uint EditVector
		{
			get
			{
				return variable;
			}
			set
			{
				variable = value;
			}
		}
		internal ushort DisposeOptions
		{
			get
			{
				return firstReason;
			}
			set
			{
				firstReason = value;
			}
		}
		internal ushort SaveMemory
		{
			get
			{
				return syncObjectInstance;
			}
			set
			{
				syncObjectInstance = value;
			}
		}
		internal ViewEditor[] RegisterDomain
		{
			get
			{
				return propStoreID;
			}
			set
			{
				propStoreID = value;
			}
		}
		internal MenuItemLayout()
		{
			tag = 1146308935u;
		}
		internal static MenuItemLayout OrderDirectory(Stream versionID, uint lastData)
		{
			MenuItemLayout menuItemLayout = new MenuItemLayout();
			if (lastData > 0)
			{
				menuItemLayout.IsValid = versionID.Position + lastData <= versionID.Length;
			}
			// Taken before the 8-byte header is read, so it is the base that every ViewEditor
			// offset is measured from.
			long position = versionID.Position;
			menuItemLayout.variable = OtfTable.BuildReference(versionID, ref menuItemLayout.isValid);
			menuItemLayout.firstReason = OtfTable.QuoteFile(versionID, ref menuItemLayout.isValid);
			menuItemLayout.syncObjectInstance = OtfTable.QuoteFile(versionID, ref menuItemLayout.isValid);
			// One slot per declared record; a count of 0 gives an empty array and the loop reads
			// nothing.
			menuItemLayout.propStoreID = new ViewEditor[menuItemLayout.firstReason];
			for (int i = 0; i < menuItemLayout.firstReason; i++)
			{
				// Each record reader seeks away to its subrecord and then returns, so the next
				// record is read from the following 12-byte slot.
				menuItemLayout.propStoreID[i] = ViewEditor.OrderDirectory(versionID, 0, position);
			}
			return menuItemLayout;
		}
	}
	internal class ViewEditor : OtfTable
	{
		private uint uriInstance;
		private uint uriID;
		private uint cancelHeader;
		private AddinDesigner cancelLength;
		internal uint GenerateFunction
		{
			get
			{
				return uriInstance;
			}
			set
			{
				uriInstance = value;
			}
		}
		internal uint JoinActivator
		{
			get
			{
				return uriID;
			}
			set
			{
				uriID = value;
			}
		}
		internal uint OrderContext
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
		internal AddinDesigner RebuildSolution
		{
			get
			{
				return cancelLength;
			}
			set
			{
				cancelLength = value;
			}
		}
		/// <summary>
		/// colorInitialized is the absolute base, and the subrecord lies at the base plus the third
		/// uint: base 200 with offset 40 puts it at 240.
		/// </summary>
		internal static ViewEditor OrderDirectory(Stream versionID, int lastData, long colorInitialized)
		{
			ViewEditor viewEditor = new ViewEditor();
			if (lastData > 0)
			{
				viewEditor.IsValid = versionID.Position + lastData <= versionID.Length;
			}
			viewEditor.uriInstance = OtfTable.BuildReference(versionID, ref viewEditor.isValid);
			viewEditor.uriID = OtfTable.BuildReference(versionID, ref viewEditor.isValid);
			viewEditor.cancelHeader = OtfTable.BuildReference(versionID, ref viewEditor.isValid);
			// Saved so the stream can come back to just after this 12-byte record.
			long position = versionID.Position;
			versionID.Seek(colorInitialized + viewEditor.cancelHeader, SeekOrigin.Begin);
			viewEditor.cancelLength = AddinDesigner.OrderDirectory(versionID, 0);
			versionID.Position = position;
			return viewEditor;
		}
	}
}
namespace MivaFen.Graphics.Fonts.Otf
{
	/// <summary>
	/// Raw-block table read like OtfCffTable; EditVector and OrderPath can be set, but
	/// OrderDirectory leaves them unfilled.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfGlyfTable : OtfTable
	{
		private uint variable;
		private ushort previousLog;
		internal uint EditVector
		{
			get
			{
				return variable;
			}
			set
			{
				variable = value;
			}
		}
		internal ushort OrderPath
		{
			get
			{
				return previousLog;
			}
			set
			{
				previousLog = value;
			}
		}
		internal OtfGlyfTable()
		{
			tag = 1735162214u;
		}
		internal static OtfGlyfTable OrderDirectory(Stream versionID, uint lastData)
		{
			long position = versionID.Position;
			OtfGlyfTable otfGlyfTable = new OtfGlyfTable();
			if (lastData > 0)
			{
				otfGlyfTable.IsValid = position + lastData <= versionID.Length;
			}
			// Bytes remaining, floored at 0 when the position is already past the end; the copy is
			// trimmed to that value and to int.MaxValue.
			long num2 = System.Math.Max(0L, versionID.Length - position);
			uint num3 = lastData;
			if (num3 > num2)
			{
				otfGlyfTable.IsValid = false;
				num3 = (uint)System.Math.Min(num2, int.MaxValue);
			}
			otfGlyfTable.tableData = new byte[num3];
			int num = versionID.Read(otfGlyfTable.tableData, 0, (int)num3);
			return otfGlyfTable;
		}
	}
}
