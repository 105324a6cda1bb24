/*
 * Parses a GSUB table header of five 16-bit values, then seeks to the script list, the feature
 * list and the lookup list at offsets measured from the table start. The feature list receives the
 * caller's PdfTrueTypeFontFeatures. The lookup list receives this table object itself, so it is
 * read last, after the script and feature lists are set. Header properties are settable, so a
 * table can also be built in memory.
 */
using Mivoza.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Win
{
	/// <summary>
	/// Support for the GSUB table
	/// </summary>
	internal class ProjectOptions : OtfTable
	{
		private ushort optionsHandle;
		private ushort wrapperDisposed;
		private ushort cancelDisposed;
		private ushort firstCancel;
		private ushort handlerSet;
		private SolutionFactory parentAddress;
		private GroupSerializer timerList;
		private CommanselneNoer variableHeader;

		/// <summary>
		///  Sets the table tag
		/// </summary>
		internal ProjectOptions ()
		{
			tag = 0x47535542;
		}

		/// <summary>
		///  Major version of GSUB table
		/// </summary>
		internal ushort EditVector { get { return optionsHandle; } set { optionsHandle = value; } }

		/// <summary>
		///  Minor version of GSUB table
		/// </summary>
		internal ushort CheckDisk { get { return wrapperDisposed; } set { wrapperDisposed = value; } }

		/// <summary>
		///  Offset to script list table
		/// </summary>
		internal ushort SortAssistant { get { return cancelDisposed; } set { cancelDisposed = value; } }

		/// <summary>
		///  Offset to feature list table
		/// </summary>
		internal ushort Register { get { return firstCancel; } set { firstCancel = value; } }

		/// <summary>
		///  Offset to lookup list table
		/// </summary>
		internal ushort NavigateProject { get { return handlerSet; } set { handlerSet = value; } }

		/// <summary>
		///  Script list table
		/// </summary>
		internal SolutionFactory ListAssembly { get { return parentAddress; } set { parentAddress = value; } }

		/// <summary>
		///  Feature list table
		/// </summary>
		internal GroupSerializer ExitConnection { get { return timerList; } set { timerList = value; } }

		/// <summary>
		///  Lookup list table
		/// </summary>
		internal CommanselneNoer CheckSelection { get { return variableHeader; } set { variableHeader = value; } }

		/// <summary>
		///  Reads the table with its script, feature and lookup lists
		/// </summary>
		internal static ProjectOptions SearchAspect (Stream nextWrapper, uint lockList, PdfTrueTypeFontFeatures optionsHandle)
		{
			// Table start. Every list offset below is added to this position.
			long wrapperDisposed = nextWrapper.Position;
			ProjectOptions currentAddress = new ProjectOptions ();
			if (lockList > 0) {
				currentAddress.IsValid = wrapperDisposed + lockList <= nextWrapper.Length;
			}
			// Read order is major version, minor version, script list offset, feature list offset,
			// then lookup list offset.
			currentAddress.optionsHandle = AllocateOutline (nextWrapper, ref currentAddress.isValid);
			currentAddress.wrapperDisposed = AllocateOutline (nextWrapper, ref currentAddress.isValid);
			currentAddress.cancelDisposed = AllocateOutline (nextWrapper, ref currentAddress.isValid);
			currentAddress.firstCancel = AllocateOutline (nextWrapper, ref currentAddress.isValid);
			currentAddress.handlerSet = AllocateOutline (nextWrapper, ref currentAddress.isValid);
			// Get the script list
			long keywordsCache = nextWrapper.Seek (wrapperDisposed + currentAddress.cancelDisposed, SeekOrigin.Begin);
			currentAddress.parentAddress = SolutionFactory.SearchAspect (nextWrapper, 0);

			// Get the feature list
			long filterHeader = nextWrapper.Seek (wrapperDisposed + currentAddress.firstCancel, SeekOrigin.Begin);
			// The caller's features object is passed on only to the feature list parser.
			currentAddress.timerList = GroupSerializer.SearchAspect (nextWrapper, 0, optionsHandle);

			// Get the lookup list
			long previousGenerator = nextWrapper.Seek (wrapperDisposed + currentAddress.handlerSet, SeekOrigin.Begin);
			// The table passed here already holds its script and feature lists, because those are
			// read first. Moving this step earlier would hand over a table without them.
			currentAddress.variableHeader = CommanselneNoer.SearchAspect (nextWrapper, 0, null, currentAddress);
			return currentAddress;
		}
	}
}
