/*
 * Builds and walks a binary tree stored in a flat byte array: FreeDialog sizes the array from a
 * bit count, and OpenNode descends it one level per bit, passing each visited node byte by
 * reference to Queue.QuoteSolution. The other classes only hold fields or carry an exception
 * message.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;




namespace MivaFen.Xamarin.Android
{
    #region classesByCustomAttributesSorted

    


    internal class SelectionScope
    {
        public SelectionScope()
        {
        }

		

        	
        internal static ResourceService FreeDialog(int bitCount)
        {
			var tree = new ResourceService();

			// With bitCount 3 the array holds 8 bytes; OpenNode touches only indices 1 to 7, never
			// 0.
			int size = 1 << bitCount;

			tree.versionCache = bitCount;
			tree.rootContainer = new byte[size];

			return tree;
        }
        
        
        
        
        
        
        internal static int OpenNode(ResourceService model, FormStack decoder, ref int symbol)
        {
			byte[] tree = model.rootContainer;
			int bitCount = model.versionCache;
			int index = 1;

			for (int level = 0; level < bitCount; level++)
			{
				int bit = Queue.QuoteSolution(decoder, ref tree[index]);

				// Each returned bit picks a child: node i leads to 2i or 2i+1.
				index = (index << 1) | bit;
			}

			// Removing the leading 1 leaves the bits read, first bit highest; bits 1,0,1 give
			// index 13, minus 8, symbol 5.
			index -= 1 << bitCount;

			symbol = index;

			// The decoded value comes back only through symbol.
			return 0;
        }
    }

    internal class PaneStack
    {
        internal byte[] versionCache = new byte[512];
    }
    
    internal class TeltanexOptions
    {
        internal ActionQueue versionCache;

			
        internal TeltanexOptions rootContainer;
        internal byte[] containerCache;
        internal int cancelEnabled;
        internal uint outputList;
		internal uint activeCancel;
        internal AddinHelper optionsMap;
        internal byte reasonHeader;
        internal int pathEnabled;
		internal int lastName;

		

        internal List<ReferenceLayout> parentValues;
        internal int nextOptions;
        internal int nextManager;
        internal int messageCount;
		internal int lastGenerator;
        internal List<ConfigSettings> address;
    }

	internal class TemplateFactory : Exception
	{
		internal TemplateFactory(string message) : base(message)
		{
		}
	}
	
	internal class AssistantList
    {
        internal int versionCache;

        internal AddinTree[] rootContainer;
        internal int containerCache;
        internal int cancelEnabled;
    }
    

    internal class ControlFactory
    {
        internal bool versionCache;

        internal uint rootContainer;
        internal uint containerCache;

        internal uint cancelEnabled;
        internal int outputList;
    }
    #endregion
}
