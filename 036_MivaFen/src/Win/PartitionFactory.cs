/*
 * Builds new PackageManager entries for a DomainType from one template, one entry for each change
 * of a matching DisconnectIcon, after a font lookup succeeds. It returns true once the scan has
 * run.
 */
using Pdf = MivaFen;

namespace MivaFen.Win
{
	internal class PartitionFactory
	{
		public PartitionFactory()
		{
		}

		internal static bool CleanFunction(Pdf.Graphics.Fonts.Otf.OtfFont activeMessage, DomainType nextReason, int activeLock, int caption, int colorAvailable, int lockFlags)
		{
			// Bit 16 set in fontMap, or bit 64 clear in urlHandle, rejects the input before
			// anything is changed.
			if ((nextReason.fontMap & 16) != 0)
			{
				return false;
			}

			if ((nextReason.urlHandle & 64) == 0)
			{
				return false;
			}

			int activeLock1 = activeMessage.FormatDeployment(9676, null);

			if (activeLock1 == -1)
			{
				return false;
			}

			// Every added entry is copied from this template, so its final UpdateBitmap is the
			// lookup result and not the constant.
			PackageManager workspace = new PackageManager();

			workspace.UpdateBitmap = 9676;
			workspace.BatchBuildAction = (byte)caption;

			if (lockFlags != -1)
			{
				workspace.DeleteDeployment = (byte)lockFlags;
			}

			workspace.UpdateBitmap = activeLock1;

			nextReason.FormatAddin();

			// IncreaseReference serves as the read position and is reset so the scan starts at the
			// first entry.
			nextReason.IncreaseReference = 0;

			int activeLock2 = 0;

			while (nextReason.IncreaseReference < nextReason.BatchBuildAction)
			{
				int caption1 = nextReason.RegisterWindow().DisconnectIcon;

				// activeLock2 starts at 0, so a DisconnectIcon of 0 is never picked. With
				// activeLock 3, the value 0x13 matches (its low four bits are 3) but 0x14 does
				// not.
				if (activeLock2 != caption1 && (caption1 & 0x0F) == activeLock)
				{
					activeLock2 = caption1;

					PackageManager lockFlags1 = new PackageManager(workspace);

					lockFlags1.PrintToolbar = nextReason.RegisterWindow().PrintToolbar;
					lockFlags1.DisableEditor = nextReason.RegisterWindow().DisableEditor;
					lockFlags1.DisconnectIcon = nextReason.RegisterWindow().DisconnectIcon;

					if (colorAvailable != -1)
					{
						// Skips the following entries that have the same DisconnectIcon and a
						// BatchBuildAction equal to colorAvailable.
						while (nextReason.IncreaseReference < nextReason.BatchBuildAction && (activeLock2 == nextReason.RegisterWindow().DisconnectIcon && nextReason.RegisterWindow().BatchBuildAction == colorAvailable))
						{
							nextReason.ExitStream();
						}
					}

					nextReason.AddCondition(lockFlags1);
				}
				else
				{
					nextReason.ExitStream();
				}
			}

			nextReason.RegisterCondition();

			return true;
		}
	}
}
