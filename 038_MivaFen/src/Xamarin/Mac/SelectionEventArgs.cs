/*
 * Parses and applies a one-to-one value mapping in two formats. Format 1 stores one signed amount
 * that is added to the input. Format 2 stores a value list indexed through an ImageLayout.
 * BatchBuildXmlFile maps a single value, and LoadDomain maps a whole array in place.
 */
using System.IO;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class SelectionEventArgs: SolutionScope
	{
		internal ushort ProcessTeltanex
		{
			get { return pathCollection; }
			set { pathCollection = value; }
		}
		private ushort pathCollection;

		internal ushort InsertToolbar
		{
			get { return parentValues; }
			set { parentValues = value; }
		}
		private ushort parentValues;

		internal ImageLayout IncreaseSymbol
		{
			get { return lockDisposed; }
			set { lockDisposed = value; }
		}
		private ImageLayout lockDisposed;

		internal short UnregisterBookmark
		{
			get { return lastOutput; }
			set { lastOutput = value; }
		}
		private short lastOutput;

		internal ushort FormatDrive
		{
			get { return lastCaption; }
			set { lastCaption = value; }
		}
		private ushort lastCaption;

		internal int[] RebuildEditor
		{
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}
		private int[] syncObjectHandle;

		internal static SelectionEventArgs FreeDrive (Stream optionsDisposed)
		{
			long position = optionsDisposed.Position;
			SelectionEventArgs link = new SelectionEventArgs ();
			link.pathCollection = OtfTable.UncheckAssistant (optionsDisposed, ref link.isValid);
			link.parentValues = OtfTable.UncheckAssistant (optionsDisposed, ref link.isValid);
			// Any other format marks the object invalid and reads no mapping data, though the
			// ImageLayout is still read when its offset is non-zero.
			switch (link.pathCollection) {
				case 1:
					link.lastOutput = OtfTable.ReduceBitmap (optionsDisposed, ref link.isValid);
					break;
				case 2:
					link.lastCaption = OtfTable.UncheckAssistant (optionsDisposed, ref link.isValid);
					link.syncObjectHandle = new int[link.lastCaption];
					OtfTable.DeleteMemory (optionsDisposed, link.syncObjectHandle, ref link.isValid);
					break;
				default:
					link.isValid = false;
					break;
			}
			// The ImageLayout offset is relative to the position captured before the header was
			// read.
			if (link.parentValues > 0) {
				optionsDisposed.Seek (position + link.parentValues, SeekOrigin.Begin);
				link.lockDisposed = ImageLayout.FreeDrive (optionsDisposed);
			}
			return link;
		}

		internal override bool RegisterDatabase (int optionsDisposed)
		{
			return lockDisposed.RegisterDatabase (optionsDisposed);
		}

		internal override int BatchBuildXmlFile (int optionsDisposed)
		{
			int result = optionsDisposed;
			switch (pathCollection) {
				case 1:
					// Format 1 adds the amount without consulting the ImageLayout: input 100 with
					// an amount of -3 gives 97.
					result = optionsDisposed + lastOutput;
					break;
				case 2:
					if (lockDisposed != null) {
						int coverageIndex = lockDisposed.ListPackage (optionsDisposed);
						// A value not found, or found at a position beyond the list, is returned
						// unchanged, just as it is for an unknown format.
						if (coverageIndex >= 0 && coverageIndex < syncObjectHandle.Length) {
							result = syncObjectHandle[coverageIndex];
						}
					}
					break;
			}
			return result;
		}

		internal override ushort[] LoadDomain (params ushort[] optionsDisposed)
		{
			for (int i = 0; i < optionsDisposed.Length; i++) {
				// The caller's array is overwritten and the same array returned; each int result
				// is narrowed by the cast to ushort.
				optionsDisposed[i] = (ushort)BatchBuildXmlFile (optionsDisposed [i]);
			}
			return optionsDisposed;
		}

		public override string ToString()
		{
			return ActionProvider.InsertToolbox (131163);
		}

		public SelectionEventArgs()
		{
		}
	}
}
