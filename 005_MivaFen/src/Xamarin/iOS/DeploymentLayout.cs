/*
 * Reads a header of three 16-bit fields. When the high byte of the third is zero, it then reads
 * (left, right, value) entries into a dictionary keyed by left in the upper 16 bits and right in
 * the lower 16. Each value is rescaled to a 1000-unit basis before it is stored. ExitActivity
 * looks a pair up and returns 0 when it is absent. The boolean properties expose the low flag bits
 * of the third header field, and InsertStub its high byte.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Xamarin.iOS
{
	internal class DeploymentLayout : OtfTable
	{
		private ushort pathCache;

		private ushort queryCollection;

		private ushort activeName;

		private Dictionary<int, short> nextManager;

		internal ushort ExitNetwork
		{
			get
			{
				return this.activeName;
			}
		}

		internal bool RegisterProject
		{
			get
			{
				// Bit 0 of the third header field; HideCommand, AddServer and SplitView test bits
				// 1, 2 and 3 the same way.
				return (this.activeName & 1) == 1;
			}
		}

		internal bool HideCommand
		{
			get
			{
				return (this.activeName & 2) == 2;
			}
		}

		internal bool AddServer
		{
			get
			{
				return (this.activeName & 4) == 4;
			}
		}

		internal bool SplitView
		{
			get
			{
				return (this.activeName & 8) == 8;
			}
		}

		internal bool SplitMethod
		{
			get
			{
				return false;
			}
		}

		internal bool NavigateProcess
		{
			get
			{
				return false;
			}
		}

		internal byte InsertStub
		{
			get
			{
				// High byte of the same field; entries are parsed only when this is zero.
				return (byte)(this.activeName >> 8);
			}
		}

		internal Dictionary<int, short> DisableDisk
		{
			get
			{
				return this.nextManager;
			}
			set
			{
				this.nextManager = value;
			}
		}

		internal DeploymentLayout()
		{
			this.nextManager = new Dictionary<int, short>();
		}

		internal short ExitActivity(int previousOutput, int activeLock)
		{
			// Packs the pair into one int; for example, (3, 7) gives 0x00030007. Masking the
			// second id keeps a negative value from spilling into the upper half.
			int key = previousOutput << 16 | (activeLock & 65535);
			// Unknown pairs yield 0 rather than throwing.
			if (!this.nextManager.ContainsKey(key))
			{
				return 0;
			}
			return this.nextManager[key];
		}

		internal static DeploymentLayout ToggleDevice(Stream previousOutput, uint activeLock, ushort lastNames)
		{
			long position = previousOutput.Position;
			DeploymentLayout deploymentLayout = new DeploymentLayout();
			if (activeLock > 0u)
			{
				deploymentLayout.IsValid = (position + (long)((ulong)activeLock) <= previousOutput.Length);
			}
			deploymentLayout.pathCache = OtfTable.BuildImage(previousOutput, ref deploymentLayout.isValid);
			deploymentLayout.queryCollection = OtfTable.BuildImage(previousOutput, ref deploymentLayout.isValid);
			deploymentLayout.activeName = OtfTable.BuildImage(previousOutput, ref deploymentLayout.isValid);
			if (deploymentLayout.InsertStub == 0)
			{
				// Caps the stored count by what the second header field allows, subtracting 6 and
				// 8 header bytes and dividing by 6 bytes per entry; for example, 26 gives (26 -
				// 14) / 6 = 2.
				ushort maxPairs = (ushort)(((int)deploymentLayout.queryCollection - 6 - 8) / 6);
				ushort pairCount = OtfTable.BuildImage(previousOutput, ref deploymentLayout.isValid);
				if (pairCount > maxPairs)
				{
					pairCount = maxPairs;
				}
				// Skips the 6 bytes that follow the count before the first entry.
				previousOutput.Seek(6L, SeekOrigin.Current);
				for (int i = 0; i < (int)pairCount; i++)
				{
					ushort left = OtfTable.BuildImage(previousOutput, ref deploymentLayout.isValid);
					ushort right = OtfTable.BuildImage(previousOutput, ref deploymentLayout.isValid);
					short value = OtfTable.ToggleActivator(previousOutput, ref deploymentLayout.isValid);
					// Rescales to units per 1000 of lastNames, adding 0.5 before the truncating
					// cast; for example, 100 with lastNames 2048 gives 48.83 + 0.5, stored as 49.
					value = (short)(value * 1000.0 / (double)lastNames + 0.5);
					// A repeated pair overwrites the value stored earlier.
					deploymentLayout.DisableDisk[(int)(left << 16) + (int)right] = value;
				}
			}
			return deploymentLayout;
		}
	}
}
