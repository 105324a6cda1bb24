/*
 * Holds one rule of a class-based chaining context table. OrderDirectory builds it from a stream
 * as four int arrays: the backtrack classes, the input classes after the first position, the
 * lookahead classes, and flat record pairs. LineType builds one rule per slot and its Clean method
 * reads the arrays through the properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	internal class IconFactory : OtfTable
	{
		internal int[] AllocateDomain
		{
			get
			{
				return this.handlerSet;
			}
		}

		internal int[] CheckQueue
		{
			get
			{
				return this.childCaption;
			}
		}

		internal int[] TestAssistant
		{
			get
			{
				return this.windowMap;
			}
		}

		internal int[] AddDatabase
		{
			get
			{
				return this.activeLog;
			}
		}

		internal static IconFactory OrderDirectory(Stream versionID)
		{
			IconFactory iconFactory = new IconFactory();
			// The reads must follow the field order in the stream, and every call is passed the
			// same isValid flag by reference.
			ushort backtrackCount = OtfTable.QuoteFile(versionID, ref iconFactory.isValid);
			iconFactory.handlerSet = new int[(int)backtrackCount];
			OtfTable.DisconnectOptions(versionID, iconFactory.handlerSet, ref iconFactory.isValid);
			iconFactory.urlMap = OtfTable.QuoteFile(versionID, ref iconFactory.isValid);
			// The stored count includes the first input position, which the caller matches
			// separately, so one value fewer is kept. For example, 3 gives 2 entries, and 0 gives
			// an empty array rather than a negative size.
			iconFactory.childCaption = new int[(iconFactory.urlMap > 0) ? (int)(iconFactory.urlMap - 1) : 0];
			OtfTable.DisconnectOptions(versionID, iconFactory.childCaption, ref iconFactory.isValid);
			ushort lookaheadCount = OtfTable.QuoteFile(versionID, ref iconFactory.isValid);
			iconFactory.windowMap = new int[(int)lookaheadCount];
			OtfTable.DisconnectOptions(versionID, iconFactory.windowMap, ref iconFactory.isValid);
			ushort recordCount = OtfTable.QuoteFile(versionID, ref iconFactory.isValid);
			// Each record is two ints, a sequence index and then a lookup index, so recordCount 2
			// yields [seq0, lookup0, seq1, lookup1] and the length is always even.
			iconFactory.activeLog = new int[recordCount * 2];
			OtfTable.DisconnectOptions(versionID, iconFactory.activeLog, ref iconFactory.isValid);
			return iconFactory;
		}

		private int[] handlerSet;

		private ushort urlMap;

		private int[] childCaption;

		private int[] windowMap;

		private int[] activeLog;
	}
}
