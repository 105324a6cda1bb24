/*
 * Bundles a ResourceInvoker with three strings passed to the constructor as title, description and
 * imageKey, stored unchecked. Each is readable and replaceable through a property whose name
 * differs from its parameter's.
 */
namespace MivaFen.Mono {
	internal class StoreHelper
    {
        private ResourceInvoker syncObjectHandle;
        private string firstNode;
        private string nodeInstance;
        private string handlerID;

        internal StoreHelper(ResourceInvoker root, string title, string description, string imageKey)
        {
            syncObjectHandle = root;
            firstNode = title;
            nodeInstance = description;
            handlerID = imageKey;
        }

        internal ResourceInvoker AddOutline 
		{
			get 
			{ 
				return syncObjectHandle; 
			}
			set 
			{ 
				syncObjectHandle = value; 
			}
		}

        internal string ListPage 
		{
			get 
			{
				return firstNode; 
			}
			set 
			{ 
				firstNode = value; 
			}
		}

        internal string DisconnectFile 
		{
			get 
			{ 
				return nodeInstance; 
			}
			set 
			{ 
				nodeInstance = value; 
			}
		}

        internal string DisposeMethod 
		{
			get 
			{ 
				return handlerID; 
			}
			set 
			{ 
				handlerID = value; 
			}
		}
    }
}
