/*
 * Abstract base holding a double table of firstNode entries, with a factory that picks the curve
 * type and an indexed lookup.
 */
namespace MivaFen.Mono
{
	internal abstract class XmlFileList : ProcessScope
	{
		internal double[] nodeID;
		
		protected internal XmlFileList (DeviceSerializer syncObjectHandle, int firstNode) : base(syncObjectHandle, firstNode)
		{
			this.nodeID = new double [firstNode];
		}
		
		internal static XmlFileList DisconnectFile (DeviceSerializer syncObjectHandle, int firstNode)
		{		
			// A single source entry is read as an exponent by ContextService; otherwise
			// ControlToken interpolates the entries.
			if (syncObjectHandle.firstNode == 1) 
			{
				return new ContextService (syncObjectHandle, firstNode);
			}
			else
			{
				return new ControlToken (syncObjectHandle, firstNode);
			}
		}

		internal double DisposeMethod (int syncObjectHandle)
		{
			return this.nodeID [syncObjectHandle];
		}
	}
}
