/*
 * Reads six consecutive ushorts from the stream into six settable properties, in the order the
 * fields are declared. The reads can be preceded by a check that the given byte length fits in the
 * stream.
 */
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class ClientSite : OtfTable
	{
		internal ClientSite()
		{
		}

		internal ushort InsertTemplate
		{
			get
			{
				return this.outputToken;
			}
			set
			{
				this.outputToken = value;
			}
		}

		internal ushort AddMethod
		{
			get
			{
				return this.previousVersion;
			}
			set
			{
				this.previousVersion = value;
			}
		}

		internal ushort ResolveDockingPane
		{
			get
			{
				return this.nextId;
			}
			set
			{
				this.nextId = value;
			}
		}

		internal ushort DisableAspect
		{
			get
			{
				return this.lockHeader;
			}
			set
			{
				this.lockHeader = value;
			}
		}

		internal ushort UnregisterSymbol
		{
			get
			{
				return this.lastValues;
			}
			set
			{
				this.lastValues = value;
			}
		}

		internal ushort PublishDeployment
		{
			get
			{
				return this.colorList;
			}
			set
			{
				this.colorList = value;
			}
		}

		/// <summary>
		/// userDataInitialized is a byte length. When it is positive, IsValid records whether
		/// position plus length fits in the stream. For example, position 100, length 12 and stream
		/// length 110 give false. Zero or a negative value skips the check.
		/// </summary>
		internal static ClientSite BatchBuildDatabase(System.IO.Stream userDataAvailable, int userDataInitialized)
		{
			long position = userDataAvailable.Position;
			ClientSite clientSite = new ClientSite();
			if (userDataInitialized > 0)
			{
				clientSite.IsValid = (position + (long)userDataInitialized <= userDataAvailable.Length);
			}
			// The six reads run in sequence with no seek, so their order alone decides which
			// property receives which value; reordering these lines would swap the fields.
			clientSite.outputToken = OtfTable.ExtractAssembly(userDataAvailable, ref clientSite.isValid);
			clientSite.previousVersion = OtfTable.ExtractAssembly(userDataAvailable, ref clientSite.isValid);
			clientSite.nextId = OtfTable.ExtractAssembly(userDataAvailable, ref clientSite.isValid);
			clientSite.lockHeader = OtfTable.ExtractAssembly(userDataAvailable, ref clientSite.isValid);
			clientSite.lastValues = OtfTable.ExtractAssembly(userDataAvailable, ref clientSite.isValid);
			clientSite.colorList = OtfTable.ExtractAssembly(userDataAvailable, ref clientSite.isValid);
			return clientSite;
		}

		private ushort outputToken;

		private ushort previousVersion;

		private ushort nextId;

		private ushort lockHeader;

		private ushort lastValues;

		private ushort colorList;
	}
}
