/*
 * Parses a block whose first byte selects one of two forms. Form 1 maps a PublishLine value at
 * offset 3 onto a BuilderScope member, and form 2 copies a length-checked run of bytes starting at
 * offset 3 into EnableForm. ReadBox runs once in the constructor, so the three properties do not
 * change after construction. A first byte other than 1 or 2 leaves all of them unset.
 */
namespace MivaFen.Xamarin.iOS
{
	using Foundation;

	internal sealed class ConnectionResolver : TextFileDesigner
	{		
		private ContextStream method;
		private BuilderScope colourSpace;
		private byte[] iccProfile;
		
		static ConnectionResolver()
		{
			TextFileDesigner.rootNames = 1668246642;
		}
		
		internal ContextStream DetachActivator
		{
			get
			{
				return this.method;
			}
			private set
			{
				this.method = value;
			}
		}
		
		internal BuilderScope AttachIcon
		{
			get
			{
				return this.colourSpace;
			}
			private set
			{
				this.colourSpace = value;
			}
		}
		
		internal byte[] EnableForm
		{
			get
			{
				return this.iccProfile;
			}
			private set
			{
				this.iccProfile = value;
			}
		}
		
		internal ConnectionResolver(ViewSettings reader, int position) : base(reader, position)
		{
			this.ReadBox();
		}
		
		private void ReadBox()
		{
			// Only the first 11 bytes of this buffer are filled.
			byte[] array = new byte[256];
			nodeID.DeleteEmulator(this.generatorID);
			nodeID.BatchBuildImage(array, 0, 11);
			switch (array[0])
			{
			case 1:
				this.DetachActivator = ContextStream.nextData;
				switch (AssemblySettings.PublishLine(array, 3))
				{
				case 16:
					this.AttachIcon = BuilderScope.nodeInitialized;
					break;
				case 17:
					this.AttachIcon = BuilderScope.nextData;
					break;
				case 18:
					this.AttachIcon = BuilderScope.childId;
					break;
				case 20:
					this.AttachIcon = BuilderScope.sessionLength;
					break;
				default:
					// Any value other than 16, 17, 18 or 20 falls back to syncObjectSet.
					this.AttachIcon = BuilderScope.syncObjectSet;
					break;
				}
				break;
			case 2:
				this.DetachActivator = ContextStream.nodeInitialized;
				int length = AssemblySettings.PublishLine(array, 3);
				// The length must fit between offset 3 and userDataInstance. For example, with
				// generatorID 100 and userDataInstance 150 at most 47 bytes are accepted, and a
				// larger or negative length throws.
				if ((length < 0 || length > ((this.userDataInstance - this.generatorID) - 3)))
				{
					throw new System.Exception();
				}
				this.EnableForm = new byte[length];
				// The earlier 11-byte read has moved the reader past offset 3, so the reader is
				// set back to generatorID plus 3 before the copy.
				nodeID.DeleteEmulator((this.generatorID + 3));
				nodeID.BatchBuildImage(this.EnableForm, 0, length);
				break;
			}
		}
	}

}
