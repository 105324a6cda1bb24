/*
 * Holds eight bytes fixed by the constructor and exposes each through a read-only property. One
 * more property is computed from the first three.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ProjectStack
	{
		private byte activeContainer;

		private byte versionToken;

		private byte activeWrapper;

		private byte keywordsLength;

		private byte colorHandle;

		private byte currentContainer;

		private byte childTimer;

		private byte firstLock;

		/// <summary>
		/// The argument order matches the field order, and nothing changes the fields afterwards.
		/// </summary>
		public ProjectStack(byte activeContainer, byte versionToken, byte activeWrapper, byte keywordsLength, byte colorHandle, byte currentContainer, byte childTimer, byte firstLock)
		{
			this.activeContainer = activeContainer;
			this.versionToken = versionToken;
			this.activeWrapper = activeWrapper;
			this.keywordsLength = keywordsLength;
			this.colorHandle = colorHandle;
			this.currentContainer = currentContainer;
			this.childTimer = childTimer;
			this.firstLock = firstLock;
		}

		public byte UnregisterOptions
		{
			get
			{
				return this.activeContainer;
			}
		}

		public byte RemoveActivity
		{
			get
			{
				return this.versionToken;
			}
		}

		/// <summary>
		/// Multiplies the first two bytes as ints, subtracts the third and keeps the low eight
		/// bits. The bytes 3, 4 and 20 give -8, returned as 248; the bytes 20, 15 and 44 give 256,
		/// returned as 0.
		/// </summary>
		public byte CloseDockingPane
		{
			get
			{
				return (byte)((int)this.activeContainer * (int)this.versionToken - (int)this.activeWrapper);
			}
		}

		public byte AddForm
		{
			get
			{
				return this.activeWrapper;
			}
		}

		public byte TestLine
		{
			get
			{
				return this.keywordsLength;
			}
		}

		public byte RebuildDatabase
		{
			get
			{
				return this.colorHandle;
			}
		}

		public byte CloneRegistry
		{
			get
			{
				return this.currentContainer;
			}
		}

		public byte ExtractAssistant
		{
			get
			{
				return this.childTimer;
			}
		}

		public byte RebuildTreeNode
		{
			get
			{
				return this.firstLock;
			}
		}
	}
}
