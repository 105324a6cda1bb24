/*
 * Holds a header read from a font stream: a type value, flag bits, a count with that many 16-bit
 * offsets, and an extra value present only when the lockInstance flag is set. EditProcess fills a
 * given instance in that order from the current stream position.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class SolutionList : OtfTable
	{
		#region constructors

		internal SolutionList()
			: base()
		{
		}

		#endregion

		#region properties

		internal ushort JoinCondition
		{
			get { return lastGenerator; }
			set { lastGenerator = value; }
		}

		internal DatabaseResolver PrintDialog
		{
			get { return logHeader; }
			set { logHeader = value; }
		}

		internal ushort CloseCondition
		{
			get { return lastOptions; }
			set { lastOptions = value; }
		}

		internal ushort[] HideProject
		{
			get { return categoryInitialized; }
			set { categoryInitialized = value; }
		}

		internal ushort CheckLine
		{
			get { return parentId; }
			set { parentId = value; }
		}

		#endregion		

		#region methods

		/// <summary>
		/// Returns the flags widened to int, with parentId placed in bits 16-31 when lockInstance
		/// is set. For example, flags 0x0010 that include lockInstance and parentId 2 give
		/// 0x00020010.
		/// </summary>
		internal int ExtractStore()
		{
			int anchorLine = (int)this.logHeader;

			if ((this.logHeader & DatabaseResolver.lockInstance) == DatabaseResolver.lockInstance)
			{
				anchorLine = (this.parentId << 16) | anchorLine;
			}

			return anchorLine;
		}

		internal virtual bool DeploySelection()
		{
			throw new NotImplementedException();
		}

		internal virtual bool BatchBuildStub(int glyph)
		{
			throw new NotImplementedException();
		}

		internal static void EditProcess(SolutionList lookup, Stream fontStream)
		{
			lookup.lastGenerator = OtfTable.PrintBookmark(fontStream, ref lookup.isValid);
			lookup.logHeader = (DatabaseResolver)OtfTable.PrintBookmark(fontStream, ref lookup.isValid);
			lookup.lastOptions = OtfTable.PrintBookmark(fontStream, ref lookup.isValid);
			lookup.categoryInitialized = new ushort[lookup.lastOptions];
			OtfTable.SearchSelection(fontStream, lookup.categoryInitialized, ref lookup.isValid);

			// parentId is read only when the flag is set; otherwise it keeps whatever value it
			// already had.
			if ((lookup.PrintDialog & DatabaseResolver.lockInstance) == DatabaseResolver.lockInstance)
			{
				lookup.parentId = OtfTable.PrintBookmark(fontStream, ref lookup.isValid);
			}
		}

		#endregion

		#region fields

		protected ushort lastGenerator;
		protected DatabaseResolver logHeader;
		protected ushort lastOptions;
		protected ushort[] categoryInitialized;
		protected ushort parentId;

		#endregion
	}
}
