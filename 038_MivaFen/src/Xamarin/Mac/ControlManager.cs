/*
 * Keeps one item's state in plain fields and in packed bit fields, with accessors that mask out
 * each group. IncreaseNetwork decodes versionToken into currentContainer, and the category, flag
 * and upper-value accessors then read it. The upper bits hold different values by category, so
 * ConnectDevice and AllocateSelection act only when AttachPlugin passes, and ProcessSymbol and
 * DisposeClient act only in category 29. AddDisk and the copy constructor duplicate every field.
 */
using MivaFen.Graphics;
namespace MivaFen.Xamarin.Mac
{
	internal partial class ControlManager
	{
		private byte activeContainer;

		private int versionToken;

		private int activeWrapper;

		private int keywordsLength;

		private int colorHandle;

		/// <summary>
		/// Packed flags. Bits 0 to 4 hold a category from 0 to 31, and bits 5, 6 and 7 are single
		/// flags. Bits 8 and up hold the value read by ConnectDevice and ProcessSymbol.
		/// IncreaseNetwork also sets bit 8 or bit 9 as a flag in two cases, so the two uses can overlap.
		/// </summary>
		private short currentContainer;

		private short childTimer;

		private byte firstLock;

		private byte namesAvailable;

		private byte nodeLength;

		private byte propStoreToken;

		private int optionsPosition;

		internal const int lastSession = 16;

		internal ControlManager()
		{
		}

		/// <summary>
		/// The source must not be null, because AddDisk reads its fields directly.
		/// </summary>
		internal ControlManager(ControlManager activeContainer)
		{
			this.AddDisk(activeContainer);
		}

		internal byte CloneRegistry
		{
			get
			{
				return this.activeContainer;
			}
			set
			{
				this.activeContainer = value;
			}
		}

		internal int ExtractAssistant
		{
			get
			{
				return this.versionToken;
			}
			set
			{
				this.versionToken = value;
			}
		}

		internal int RebuildTreeNode
		{
			get
			{
				return this.activeWrapper;
			}
			set
			{
				this.activeWrapper = value;
			}
		}

		internal int CleanFile
		{
			get
			{
				return this.keywordsLength;
			}
			set
			{
				this.keywordsLength = value;
			}
		}

		internal int RebuildIcon
		{
			get
			{
				return this.colorHandle;
			}
			set
			{
				this.colorHandle = value;
			}
		}

		internal short ShowReference
		{
			get
			{
				return this.childTimer;
			}
			set
			{
				this.childTimer = value;
			}
		}

		internal byte SortActivator
		{
			get
			{
				return this.firstLock;
			}
			set
			{
				this.firstLock = value;
			}
		}

		internal byte UpdateStore
		{
			get
			{
				return this.namesAvailable;
			}
			set
			{
				this.namesAvailable = value;
			}
		}

		internal byte UncheckControl
		{
			get
			{
				return this.nodeLength;
			}
			set
			{
				this.nodeLength = value;
			}
		}

		internal byte IncreaseBitmap
		{
			get
			{
				return this.propStoreToken;
			}
			set
			{
				this.propStoreToken = value;
			}
		}

		/// <summary>
		/// GenerateTeltanex, RebuildActivity, ProcessControl, FreeGroup and UncheckControl all share
		/// nodeLength. IncreaseBitmap, SaveActivator, RemoveCondition and FindComponent all share
		/// propStoreToken. Writing through one name changes what the others return.
		/// </summary>
		internal byte GenerateTeltanex
		{
			get
			{
				return this.nodeLength;
			}
			set
			{
				this.nodeLength = value;
			}
		}

		internal byte RebuildActivity
		{
			get
			{
				return this.nodeLength;
			}
			set
			{
				this.nodeLength = value;
			}
		}

		internal byte SaveActivator
		{
			get
			{
				return this.propStoreToken;
			}
			set
			{
				this.propStoreToken = value;
			}
		}

		internal byte ProcessControl
		{
			get
			{
				return this.nodeLength;
			}
			set
			{
				this.nodeLength = value;
			}
		}

		internal byte RemoveCondition
		{
			get
			{
				return this.propStoreToken;
			}
			set
			{
				this.propStoreToken = value;
			}
		}

		internal byte FreeGroup
		{
			get
			{
				return this.nodeLength;
			}
			set
			{
				this.nodeLength = value;
			}
		}

		internal byte FindComponent
		{
			get
			{
				return this.propStoreToken;
			}
			set
			{
				this.propStoreToken = value;
			}
		}

		internal int ViewDeployment
		{
			get
			{
				return this.optionsPosition;
			}
			set
			{
				this.optionsPosition = value;
			}
		}

		public override string ToString()
		{
			return this.versionToken.ToString();
		}

		/// <summary>
		/// Copies all twelve fields, so a copy keeps the packed bits exactly as they are. A field
		/// added to the class must be added here too, or copies will lose it.
		/// </summary>
		internal void AddDisk(ControlManager activeContainer)
		{
			this.versionToken = activeContainer.versionToken;
			this.activeContainer = activeContainer.CloneRegistry;
			this.activeWrapper = activeContainer.RebuildTreeNode;
			this.keywordsLength = activeContainer.keywordsLength;
			this.colorHandle = activeContainer.colorHandle;
			this.currentContainer = activeContainer.currentContainer;
			this.childTimer = activeContainer.childTimer;
			this.firstLock = activeContainer.firstLock;
			this.namesAvailable = activeContainer.namesAvailable;
			this.nodeLength = activeContainer.nodeLength;
			this.propStoreToken = activeContainer.propStoreToken;
			this.optionsPosition = activeContainer.optionsPosition;
		}

		internal void IncreaseNetwork(PackageCollection activeContainer)
		{
			// Starts from the category alone, so a versionToken below 128 ends with no flag bits
			// and no upper value, and it leaves the PackageCollection untouched.
			int category = ToolboxScope.RemoveActivity(this.versionToken);
			int flags = category;
			if (this.versionToken >= 128)
			{
				// Bit 0 of optionsToken marks a code of 128 or above. Bit 1, along with local bit
				// 5, follows only when CloseDockingPane accepts the code.
				activeContainer.optionsToken |= 1;
				if (ToolboxScope.CloseDockingPane(this.versionToken))
				{
					activeContainer.optionsToken |= 2;
					flags |= 32;
					// The tests are checked in order and only one can match, so at most one of
					// 512, 256 or 64 is added. Code 847 alone also sets bit 4 of optionsToken.
					if (this.versionToken == 8204)
					{
						flags |= 512;
					}
					else if (this.versionToken == 8205L)
					{
						flags |= 256;
					}
					else if (StubProvider.SelectTeltanex(this.versionToken, 6155, 6157, 6159, 6159))
					{
						flags |= 64;
					}
					else if (StubProvider.SelectTeltanex(this.versionToken, 917536, 917631))
					{
						flags |= 64;
					}
					else if (this.versionToken == 847L)
					{
						activeContainer.optionsToken |= 16;
						flags |= 64;
					}
				}
				// The value from TestLine goes into bits 8 and up. ConnectDevice reads the short
				// back with a signed shift, so only values from 0 to 127 come back unchanged.
				if (MethodHelper.ViewDeployment(category))
				{
					flags |= 128;
					flags |= ToolboxScope.TestLine(this.versionToken) << 8;
				}
			}
			this.currentContainer = (short)flags;
		}

		internal int ToggleNetwork()
		{
			return (int)this.currentContainer & 31;
		}

		/// <summary>
		/// Replaces the category, keeps bits 5 to 7 and clears the upper value. With flags 419
		/// (256, 128, 32 and 3), ShowControl(4) leaves 164. The argument is not masked, so it must
		/// be 0 to 31 to stay out of the flag bits.
		/// </summary>
		internal void ShowControl(int activeContainer)
		{
			this.currentContainer = (short)(activeContainer | ((int)this.currentContainer & 224));
		}

		internal int ConnectDevice()
		{
			if (!this.AttachPlugin())
			{
				return 0;
			}
			return (int)this.currentContainer >> 8;
		}

		/// <summary>
		/// Does nothing unless AttachPlugin passes, and it keeps the low byte. Flags 133 with
		/// AllocateSelection(3) give 901, from which ConnectDevice returns 3.
		/// </summary>
		internal void AllocateSelection(int activeContainer)
		{
			if (!this.AttachPlugin())
			{
				return;
			}
			this.currentContainer = (short)(activeContainer << 8 | ((int)this.currentContainer & 255));
		}

		internal bool AttachPlugin()
		{
			return MethodHelper.ViewDeployment((int)this.currentContainer & 31);
		}

		/// <summary>
		/// The childTimer bits are read here and below: 2 by ResolveXmlFile, 4 by SaveDrive, 8 by
		/// CopySelection, 16 by CopyImage, 32 by ToggleMethod and 64 by QuoteAssembly.
		/// </summary>
		internal bool CopySelection()
		{
			return ((int)this.childTimer & 8) != 0;
		}

		internal bool JoinAssembly()
		{
			return this.ToggleNetwork() == 29;
		}

		/// <summary>
		/// Reads the same upper bits as ConnectDevice, but as a MethodEditor and only in category
		/// 29. Any other category yields MethodEditor.activeContainer.
		/// </summary>
		internal MethodEditor ProcessSymbol()
		{
			if (!this.JoinAssembly())
			{
				return MethodEditor.activeContainer;
			}
			return (MethodEditor)((int)this.currentContainer >> 8);
		}

		internal void DisposeClient(MethodEditor activeContainer)
		{
			if (!this.JoinAssembly())
			{
				return;
			}
			this.currentContainer = (short)((int)activeContainer << 8 | ((int)this.currentContainer & 255));
		}

		/// <summary>
		/// FreeSelection sets bit 7 and FormatServer clears it. This is the bit IncreaseNetwork
		/// sets when the category passes MethodHelper.ViewDeployment, and the bit DeployProject
		/// reads.
		/// </summary>
		internal void FreeSelection()
		{
			this.currentContainer |= 128;
		}

		internal void FormatServer()
		{
			this.currentContainer &= -129;
		}

		internal bool DeployProject()
		{
			return ((int)this.currentContainer & 128) != 0;
		}

		internal bool UpdateAssembly()
		{
			return this.ToggleNetwork() == 1;
		}

		/// <summary>
		/// Bits 8 and 9 are read as flags only in category 1. IncreaseNetwork sets 256 for code
		/// 8205 and 512 for code 8204.
		/// </summary>
		internal bool ChangeActivity()
		{
			return this.UpdateAssembly() && ((int)this.currentContainer & 256) != 0;
		}

		internal bool RegisterConfig()
		{
			return this.UpdateAssembly() && ((int)this.currentContainer & 512) != 0;
		}

		/// <summary>
		/// 768 is 512 | 256, so either bit counts, but only for category 1.
		/// </summary>
		internal bool UnregisterSelection()
		{
			return this.UpdateAssembly() && ((int)this.currentContainer & 768) != 0;
		}

		internal bool SaveDrive()
		{
			return ((int)this.childTimer & 4) != 0;
		}

		internal bool ToggleMethod()
		{
			return ((int)this.childTimer & 32) != 0;
		}

		internal bool QuoteAssembly()
		{
			return ((int)this.childTimer & 64) != 0;
		}

		/// <summary>
		/// -97 has every bit set except 32 and 64, so this clears the bits read by ToggleMethod and
		/// QuoteAssembly.
		/// </summary>
		internal void RegisterIcon()
		{
			this.childTimer &= -97;
		}

		internal bool JoinDialog()
		{
			return this.ToggleMethod() && !this.QuoteAssembly();
		}

		/// <summary>
		/// Bit 5 of the flags comes from IncreaseNetwork when CloseDockingPane accepts the code. A
		/// set 16 bit in childTimer overrides it and makes this false.
		/// </summary>
		internal bool SelectView()
		{
			return ((int)this.currentContainer & 32) != 0 && !this.CopyImage();
		}

		internal bool CopyImage()
		{
			return ((int)this.childTimer & 16) != 0;
		}

		/// <summary>
		/// -17 clears the 16 bit, which lets SelectView and CloneOutline return true again.
		/// </summary>
		internal void UpdateWindow()
		{
			this.childTimer &= -17;
		}

		internal bool ResolveXmlFile()
		{
			return ((int)this.childTimer & 2) != 0;
		}

		/// <summary>
		/// Masking with 96 and comparing with 32 requires bit 5 set and bit 6 clear. EditBookmark
		/// clears bit 6.
		/// </summary>
		internal bool CloneOutline()
		{
			return ((int)this.currentContainer & 96) == 32 && !this.CopyImage();
		}

		internal void ClearNode(int activeContainer)
		{
			this.ClearNode(activeContainer, 0);
		}

		/// <summary>
		/// Only a change of colorHandle rewrites the low three bits of keywordsLength. With
		/// keywordsLength 13 and colorHandle 5, ClearNode(6, 2) gives 10, and a following
		/// ClearNode(6, 5) changes nothing. The one-argument form clears those bits.
		/// </summary>
		internal void ClearNode(int activeContainer, int versionToken)
		{
			if (this.colorHandle != activeContainer)
			{
				this.keywordsLength = ((this.keywordsLength & -8) | (versionToken & 7));
			}
			this.colorHandle = activeContainer;
		}

		internal void EditBookmark()
		{
			this.currentContainer &= -65;
		}

		/// <summary>
		/// In firstLock, bits 5 to 7 hold the value read here, bit 4 holds a flag and bits 0 to 3
		/// hold a small value.
		/// </summary>
		internal int FindPartition()
		{
			return (int)this.firstLock >> 5;
		}

		/// <summary>
		/// Returns 1 unless bit 4 of firstLock is set and bit 2 of childTimer is set. In that case it
		/// returns the low four bits.
		/// </summary>
		internal int CloseMethod()
		{
			if (((int)this.childTimer & 4) != 0 && this.DisconnectTeltanex())
			{
				return (int)this.firstLock & 15;
			}
			return 1;
		}

		/// <summary>
		/// Returns 0 whenever the bit-4 flag is set, even if the low bits hold a value.
		/// </summary>
		internal int ChangeBookmark()
		{
			if (this.DisconnectTeltanex())
			{
				return 0;
			}
			return (int)this.firstLock & 15;
		}

		/// <summary>
		/// Sets the bit-4 flag, which FindFunction clears. ResolveVector(2, 9) gives 89, so
		/// FindPartition returns 2, ChangeBookmark returns 0, and CloseMethod returns 9 when bit 2
		/// of childTimer is set. A first argument above 7 loses bits in the byte cast.
		/// </summary>
		internal void ResolveVector(int activeContainer, int versionToken)
		{
			this.firstLock = (byte)(activeContainer << 5 | 16 | (versionToken & 15));
		}

		/// <summary>
		/// Zeroes the upper bits and the flag, leaving only the low value.
		/// </summary>
		internal void CopyDatabase(int activeContainer)
		{
			this.FindFunction(0, activeContainer);
		}

		internal void FindFunction(int activeContainer, int versionToken)
		{
			this.firstLock = (byte)(activeContainer << 5 | (versionToken & 15));
		}

		private bool DisconnectTeltanex()
		{
			return ((int)this.firstLock & 16) != 0;
		}
	}
}
