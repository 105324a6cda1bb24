/*
 * Reads a header of four ushorts followed by a DomainSite array, and exposes each part through
 * settable properties. The length of the array is the fourth ushort, UpdateView. The constructor
 * assigns a fixed tag value. When a positive byte length is passed, IsValid is first set from
 * whether that many bytes remain from the current position. The reads that follow receive the same
 * isValid flag by reference.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class AssistantList : OtfTable
	{
		internal AssistantList()
		{
			this.tag = 1635148146u;
		}

		internal ushort DisposeActivity
		{
			get
			{
				return this.userDataAvailable;
			}
			set
			{
				this.userDataAvailable = value;
			}
		}

		internal ushort UnregisterProject
		{
			get
			{
				return this.userDataInitialized;
			}
			set
			{
				this.userDataInitialized = value;
			}
		}

		internal ushort BuildXmlFile
		{
			get
			{
				return this.firstVersion;
			}
			set
			{
				this.firstVersion = value;
			}
		}

		internal ushort UpdateView
		{
			get
			{
				return this.syncObjectID;
			}
			set
			{
				this.syncObjectID = value;
			}
		}

		internal DomainSite[] IncreaseVector
		{
			get
			{
				return this.wrapperSet;
			}
			set
			{
				this.wrapperSet = value;
			}
		}

		internal static AssistantList BatchBuildDatabase(System.IO.Stream userDataAvailable, uint userDataInitialized)
		{
			AssistantList assistantList = new AssistantList();
			// A length of zero skips this bounds test entirely.
			if (userDataInitialized > 0U)
			{
				assistantList.IsValid = (userDataAvailable.Position + (long)((ulong)userDataInitialized) <= userDataAvailable.Length);
			}
			assistantList.userDataAvailable = OtfTable.ExtractAssembly(userDataAvailable, ref assistantList.isValid);
			assistantList.userDataInitialized = OtfTable.ExtractAssembly(userDataAvailable, ref assistantList.isValid);
			assistantList.firstVersion = OtfTable.ExtractAssembly(userDataAvailable, ref assistantList.isValid);
			assistantList.syncObjectID = OtfTable.ExtractAssembly(userDataAvailable, ref assistantList.isValid);
			// The array is sized by UpdateView, so a count of 0 gives an empty array. The
			// DomainSite entries are read in sequence with no seek between them, each passed 0 as
			// its second argument.
			assistantList.wrapperSet = new DomainSite[(int)assistantList.syncObjectID];
			for (int i = 0; i < (int)assistantList.syncObjectID; i++)
			{
				assistantList.wrapperSet[i] = DomainSite.BatchBuildDatabase(userDataAvailable, 0);
			}
			return assistantList;
		}

		private ushort userDataAvailable;

		private ushort userDataInitialized;

		private ushort firstVersion;

		private ushort syncObjectID;

		private DomainSite[] wrapperSet;
	}
}
