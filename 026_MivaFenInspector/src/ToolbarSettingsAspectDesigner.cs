/*
 * Reads fields from a source named by a string, with each public method opening its own reader
 * through ToggleResource and disposing it once its result is read. Private helpers each set the
 * reader's ar_ and then call SplitBookmark, and the field value comes from that call.
 * DetachControl checks a stored value against one computed by CommandProviderAspectDesigner, and
 * HideSolution compares stored bytes with bytes derived from a caller's string plus other fields.
 * Each public call reopens the source, so reading several fields costs several opens.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Derived types supply AddProcess; the rest is shared reading logic.
	/// </summary>
	abstract class ToolbarSettingsAspectDesigner : DirectoryLoaderAspectDesigner
	{
		public abstract bool AddProcess (string firstContainer);

		public bool BuildDomain (string firstContainer)
		{
			// The using block disposes the reader even when DetachControl throws.
			using (DeploymentTreeAspectDesigner reader = ToggleResource(firstContainer))
				return DetachControl(reader);
		}

		public bool HideSolution (string firstContainer, string activeAddress)
		{
			// The check runs before ToggleResource, so a null address never opens the source.
			if (activeAddress == null) throw new ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(784655));

			using (DeploymentTreeAspectDesigner reader = ToggleResource(firstContainer))
			{
				// ReplaceConnection, FormatPackage, UncheckEmulator and IncreaseDatabase each move
				// ar_ before reading, so their call order here does not affect the values they
				// return.
				byte[] actual = CommandProviderAspectDesigner.HideSolution(new MenuItemAttributeAspectDesigner((PartitionEventArgsAspectDesigner) ReplaceConnection(reader))
				                                       {
				                                       	apv = activeAddress,
				                                       	apw = FormatPackage(reader),
				                                       	apy = UncheckEmulator(reader),
				                                       	apz = IncreaseDatabase(reader)
				                                       });

				// Moves ar_ back after the field reads above, so the stored bytes are read from a
				// fresh position.
				reader.ar_ = PaneScopeAspectDesigner.HideSolution(2955923);
				List<byte> expected = new List<byte>();

				for (int i = PaneScopeAspectDesigner.HideSolution(2955927); i < PaneScopeAspectDesigner.HideSolution(2955939); i += PaneScopeAspectDesigner.HideSolution(2955935))
					expected.Add((byte) reader.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2955931)));

				// A mismatch at any index returns at once; only a full match reaches the final
				// return.
				for (int i = PaneScopeAspectDesigner.HideSolution(2955943); i < expected.Count; i += PaneScopeAspectDesigner.HideSolution(2955951))
					if (expected[i] != actual[i]) return PaneScopeAspectDesigner.HideSolution(2955947) != 0;

				return PaneScopeAspectDesigner.HideSolution(2955955) != 0;
			}
		}

		public byte OrderPackage (string firstContainer)
		{
			using (DeploymentTreeAspectDesigner reader = ToggleResource(firstContainer))
				return ReplaceConnection(reader);
		}

		public ushort Publish (string firstContainer)
		{
			using (DeploymentTreeAspectDesigner reader = ToggleResource(firstContainer))
				return FormatPackage(reader);
		}

		public DateTime ReduceAspect (string firstContainer)
		{
			using (DeploymentTreeAspectDesigner reader = ToggleResource(firstContainer))
				return CleanEditor(reader);
		}

		public byte SplitBookmark (string firstContainer)
		{
			using (DeploymentTreeAspectDesigner reader = ToggleResource(firstContainer))
				return UncheckEmulator(reader);
		}

		public byte Join (string firstContainer)
		{
			using (DeploymentTreeAspectDesigner reader = ToggleResource(firstContainer))
				return IncreaseDatabase(reader);
		}

		protected static DeploymentTreeAspectDesigner ToggleResource (string firstContainer)
		{
			// The reader is returned unchanged when aq_ lies between the two bounds checked below.
			DeploymentTreeAspectDesigner reader = DialogLayoutAspectDesigner.HideSolution(CommandProviderAspectDesigner.SplitBookmark(firstContainer));

			if (reader.aq_ < PaneScopeAspectDesigner.HideSolution(2955959))
			{
				DeploymentTreeAspectDesigner temp = null;
				try
				{
					temp = new DeploymentTreeAspectDesigner();
					// The gap between the lower bound and aq_ is passed to userDataDisposed on the
					// new reader before currentNode takes in the old one.
					int paddingLength = PaneScopeAspectDesigner.HideSolution(2955963) - (int) reader.aq_;
					temp.userDataDisposed(PaneScopeAspectDesigner.HideSolution(2955967), paddingLength);
					temp.currentNode(reader);
					reader.Dispose();
					reader = temp;
					// Clearing temp after the swap keeps the finally block from disposing the
					// reader being returned; if anything above throws, temp is disposed there
					// instead.
					temp = null;
				}
				finally
				{
					if (temp != null) temp.Dispose();
				}
			}
			else if (reader.aq_ > PaneScopeAspectDesigner.HideSolution(2955971))
			{
				// Disposed before throwing, since no caller receives this reader.
				reader.Dispose();
				throw new ArgumentException(ImageOptionsAspectDesigner.BuildDomain(784618));
			}

			return reader;
		}

		protected static byte ReplaceConnection (DeploymentTreeAspectDesigner firstContainer)
		{
			firstContainer.ar_ = PaneScopeAspectDesigner.HideSolution(2955975);
			return (byte) firstContainer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2955979));
		}

		protected static bool DetachControl (DeploymentTreeAspectDesigner firstContainer)
		{
			// The position is measured back from aq_, so it moves with the reader's aq_.
			int checkOffset = (int)firstContainer.aq_ - PaneScopeAspectDesigner.HideSolution(2955983);
			// The comparison value is computed before ar_ is moved to checkOffset.
			short expected = CommandProviderAspectDesigner.BuildDomain(firstContainer, checkOffset);

			firstContainer.ar_ = checkOffset;

			// Both sides are compared as short.
			return (short) firstContainer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2955987)) == expected;
		}

		private static ushort FormatPackage (DeploymentTreeAspectDesigner firstContainer)
		{
			firstContainer.ar_ = PaneScopeAspectDesigner.HideSolution(2955991);
			return (ushort) firstContainer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2955995));
		}

		private static DateTime CleanEditor (DeploymentTreeAspectDesigner firstContainer)
		{
			firstContainer.ar_ = PaneScopeAspectDesigner.HideSolution(2955999);

			byte day = (byte) firstContainer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2956003));
			byte month = (byte) firstContainer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2956007));

			int year = firstContainer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2956011)) + PaneScopeAspectDesigner.HideSolution(2956015);

			// One year value is taken as "no date" and yields DateTime.MinValue instead of a
			// constructed date.
			if (year == PaneScopeAspectDesigner.HideSolution(2956019)) return DateTime.MinValue;

			// DateTime throws ArgumentOutOfRangeException when day, month and year do not form a
			// valid date.
			return new DateTime(year, month, day);
		}

		private static byte UncheckEmulator (DeploymentTreeAspectDesigner firstContainer)
		{
			firstContainer.ar_ = PaneScopeAspectDesigner.HideSolution(2956023);
			return (byte) firstContainer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2956027));
		}

		private static byte IncreaseDatabase (DeploymentTreeAspectDesigner firstContainer)
		{
			firstContainer.ar_ = PaneScopeAspectDesigner.HideSolution(2956031);
			return (byte) firstContainer.SplitBookmark(PaneScopeAspectDesigner.HideSolution(2956035));
		}
	}
}
