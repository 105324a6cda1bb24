/*
 * Walks the object graph below a dictionary container depth-first with an explicit stack to
 * collect the containers in it. One walk filters containers through ProcessObject and QuoteNode
 * for a FunctionContext and returns them in visit order. Another records every reachable container
 * once in a dictionary used as a set. A third does the same from a given dictionary, skipping
 * containers of two excluded kinds, with that dictionary's Type entry set to null during the walk
 * and to PdfNames.Page afterwards. Only arrays, dictionaries, LineSite containers and dictionary
 * containers are pushed; other values are ignored.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Mono
{
    //INTERNAL CLASS MivaFen.Mono.PluginDesigner
    internal class PluginDesigner : PdfCosDictionaryContainer
    {
        internal PluginDesigner() : base()
        { }

        internal PluginDesigner(PdfCosDictionary syncObjectHandle) : base(syncObjectHandle)
        { }

        #region Internal methods

        // INTERNAL METHOD cab1d4a2-1257-4513-ab0a-c4769e5f7a6f
        internal LinkedList<DeviceTree> ExtractDatabase(FunctionContext syncObjectHandle)
        {
            // Holds, in visit order, the containers that pass ProcessObject, each added as a
            // DeviceTree.
            LinkedList<DeviceTree> objectList = new LinkedList<DeviceTree>();

            // An explicit stack instead of recursion keeps the call stack flat however deep the
            // nesting is; children come off in reverse of the order they were pushed.
            Stack<PdfCosObject> stackQueue = new Stack<PdfCosObject>();
            stackQueue.Push(this);

            while (stackQueue.Count > 0)
            {
                PdfCosObject currentObject = stackQueue.Pop();

                // A dictionary container for which QuoteNode returns true with the context's
                // DisposeMethod is skipped whole: it is neither listed nor descended into.
                if (currentObject.Type == PdfCosObjectType.Cos && ((PdfCosDictionaryContainer)currentObject).QuoteNode(syncObjectHandle.DisposeMethod))
                {
                    continue;
                }

                switch (currentObject.Type)
                {
                    case PdfCosObjectType.CosContainer:
                        LineSite container = (LineSite)currentObject;
                        // A LineSite is listed when ProcessObject accepts it, but its contents are
                        // never walked here.
                        if (container.ProcessObject(syncObjectHandle))
                        {
                            LinkedListNode<DeviceTree> objectNode = objectList.AddLast(container);
                        }
                        break;
                    case PdfCosObjectType.Cos:
                        PdfCosDictionaryContainer cosContainer = (PdfCosDictionaryContainer)currentObject;
                        // Children are pushed only when the container itself passes ProcessObject,
                        // so a rejected container hides everything below it from this walk.
                        if (cosContainer.ProcessObject(syncObjectHandle))
                        {
                            LinkedListNode<DeviceTree> objectNode = objectList.AddLast(cosContainer);
                            // No visited set is kept in this walk, so a container reachable along
                            // two paths is processed, and can be listed, once per path.
                            foreach (PdfCosObject pdfObject in cosContainer.UncheckDomain.Values)
                            {
                                currentObject = pdfObject;

                                switch (currentObject.Type)
                                {
                                    case PdfCosObjectType.Array:
                                    case PdfCosObjectType.CosContainer:
                                    case PdfCosObjectType.Cos:
                                    case PdfCosObjectType.Dictionary:
                                        stackQueue.Push(currentObject);
                                        break;
                                }
                            }
                        }
                        break;
                    case PdfCosObjectType.Dictionary:
                        // A plain dictionary is never listed itself; it only passes its nested
                        // arrays, dictionaries and containers on to the stack.
                        foreach (PdfCosObject pdfObject in ((PdfCosDictionary)currentObject).UncheckDomain.Values)
                        {
                            currentObject = pdfObject;

                            switch (currentObject.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Cos:
                                case PdfCosObjectType.Dictionary:
                                    stackQueue.Push(currentObject);
                                    break;
                            }
                        }
                        break;
                    case PdfCosObjectType.Array:
                        // Only an array that is also a PdfCosArrayContainer can be listed, but
                        // every array has its elements scanned whatever ProcessObject answers.
                        PdfCosArrayContainer arrayContainer = currentObject as PdfCosArrayContainer;
                        if (arrayContainer != null)
                        {
                            if (arrayContainer.ProcessObject(syncObjectHandle))
                            {
                                LinkedListNode<DeviceTree> objectNode = objectList.AddLast(arrayContainer);
                            }
                        }

                        // This cast requires every object typed Array to be a PdfCosArray.
                        PdfCosArray pdfArray = (PdfCosArray)currentObject;
                        for (int i = 0; i < pdfArray.Length; i++)
                        {
                            currentObject = pdfArray[i];

                            switch (currentObject.Type)
                            {
                                case PdfCosObjectType.Array:
                                case PdfCosObjectType.CosContainer:
                                case PdfCosObjectType.Cos:
                                case PdfCosObjectType.Dictionary:
                                    stackQueue.Push(currentObject);
                                    break;

                            }
                        }
                        break;
                }
            }

            return objectList;
        }

        // INTERNAL METHOD ed0c54ce-3cb8-4f0c-853b-7be632fc3c56
        internal Dictionary<DeviceTree, bool> ExtractDatabase()
        {
            // Runs the static walk with this object as the root.
            return ExtractDatabase(this);
        }

        // INTERNAL METHOD a93d4c89-6dd8-429f-9f23-ea646c06520a
        internal static Dictionary<DeviceTree, bool> ExtractDatabase(PdfCosObject syncObjectHandle)
        {
            // Same stack-driven, depth-first order as the walk above, but without a context
            // filter.
            Stack<PdfCosObject> stackQueue = new Stack<PdfCosObject>();
            stackQueue.Push(syncObjectHandle);

            // Used as a set: the keys are the containers found and every value is true, so each
            // dictionary container and each array container is expanded at most once.
            Dictionary<DeviceTree, bool> objectRegistry = new Dictionary<DeviceTree, bool>();

	        while(stackQueue.Count > 0)
	        {
		        PdfCosObject currentObject = stackQueue.Pop();
		
		        switch(currentObject.Type)
		        {
			        case PdfCosObjectType.CosContainer:
				        LineSite container = (LineSite)currentObject;	
				        // A LineSite is recorded, but its contents are not walked.
				        if(!objectRegistry.ContainsKey(container))
				        {
					        objectRegistry[container] = true;	
				        }
				        break;
			        case PdfCosObjectType.Cos:
				        PdfCosDictionaryContainer cosContainer = (PdfCosDictionaryContainer)currentObject;
				        // Checked again on pop because the same container can be pushed twice
				        // before it is first expanded.
				        if(!objectRegistry.ContainsKey(cosContainer))
				        {
					        objectRegistry[cosContainer] = true;	
					
					        string[] containerKeys = cosContainer.Keys;
					        for(int i = 0; i < containerKeys.Length; i++)
					        {
						        // For example, take a root with A holding an array [X, 5] and B
						        // holding X, where X is a dictionary container. The root is
						        // recorded, then the array and X are pushed. X pops first and is
						        // recorded. The array then skips X as already recorded and ignores
						        // 5, so the result holds the root, X and, if it is a
						        // PdfCosArrayContainer, the array.
						        currentObject = cosContainer[containerKeys[i]];

						        switch(currentObject.Type)
						        {
							        case PdfCosObjectType.Array:
							        case PdfCosObjectType.CosContainer:
							        case PdfCosObjectType.Dictionary:
								        stackQueue.Push(currentObject);
								        break;										
							        case PdfCosObjectType.Cos:
								        // Already recorded containers are not pushed again, so a
								        // container that points back to an ancestor does not
								        // restart that ancestor's walk.
								        if(!objectRegistry.ContainsKey((PdfCosDictionaryContainer)currentObject))
								        {
									        stackQueue.Push(currentObject);
								        }
								        break;
						        }
					        }
				        }
				        break;
			        case PdfCosObjectType.Dictionary:
				        // Plain dictionaries are not recorded, so one reachable by two paths is
				        // scanned twice, though the containers inside it are still expanded only
				        // once.
				        PdfCosDictionary cosDictionary = (PdfCosDictionary)currentObject;
				        string[] dictionaryKeys = cosDictionary.Keys;
				        for(int i = 0; i < dictionaryKeys.Length; i++)
				        {
					        currentObject = cosDictionary[dictionaryKeys[i]];

					        switch(currentObject.Type)
					        {
						        case PdfCosObjectType.Array:
						        case PdfCosObjectType.CosContainer:
						        case PdfCosObjectType.Dictionary:
							        stackQueue.Push(currentObject);
							        break;										
						        case PdfCosObjectType.Cos:
							        if(!objectRegistry.ContainsKey((PdfCosDictionaryContainer)currentObject))
							        {
								        stackQueue.Push(currentObject);
							        }
							        break;
					        }										

				        }
				        break;
			        case PdfCosObjectType.Array:
				        // Stays true for an array that is not a PdfCosArrayContainer, so such an
				        // array is scanned each time it is reached.
				        bool processArray = true;

				        PdfCosArrayContainer arrayContainer = currentObject as PdfCosArrayContainer;
				        if(arrayContainer != null)
				        {
					        if(!objectRegistry.ContainsKey(arrayContainer))
					        {
						        objectRegistry [arrayContainer] = true;	
					        }
					        else
					        {
						        // A PdfCosArrayContainer already recorded is not scanned again.
						        processArray = false;	
					        }
				        }

				        if(processArray)
				        {
					        PdfCosArray cosArray = (PdfCosArray)currentObject;
					        for(int i = 0; i < cosArray.Length; i++)
					        {							
						        currentObject = cosArray[i];

						        switch(currentObject.Type)
						        {
							        case PdfCosObjectType.Array:
							        case PdfCosObjectType.CosContainer:
							        case PdfCosObjectType.Dictionary:
								        stackQueue.Push(currentObject);
								        break;										
							        case PdfCosObjectType.Cos:
								        if(!objectRegistry.ContainsKey((PdfCosDictionaryContainer)currentObject))
								        {
									        stackQueue.Push(currentObject);
								        }
								        break;
						        }
					        }
				        }
				        break;
		        }
	        }

            return objectRegistry;
        }

        // INTERNAL METHOD 2845ca81-08c2-45f7-94ef-94ebb0b04d0d
        internal Dictionary<DeviceTree, bool> DisposeOutline(PdfCosDictionary syncObjectHandle)
        {
            // Performs the same walk as the static ExtractDatabase, starting from the given
            // dictionary.
            Stack<PdfCosObject> stackQueue = new Stack<PdfCosObject>();
            stackQueue.Push(syncObjectHandle);
	
	        // The root's Type entry is set to null before walking; the end of the method sets it
	        // to PdfNames.Page, whatever it held on entry.
	        syncObjectHandle[PdfNames.Type] = null;		

            Dictionary<DeviceTree, bool> objectRegistry = new Dictionary<DeviceTree, bool>();

	        while(stackQueue.Count > 0)
	        {
		        PdfCosObject currentObject = stackQueue.Pop();
		
		        switch(currentObject.Type)
		        {
			        case PdfCosObjectType.CosContainer:
				        LineSite container = (LineSite)currentObject;	
				        if(!objectRegistry.ContainsKey(container))
				        {
					        objectRegistry[container] = true;	
				        }
				        break;
			        case PdfCosObjectType.Cos:
				        PdfCosDictionaryContainer cosContainer = (PdfCosDictionaryContainer)currentObject;

                        string type = cosContainer.ViewCommand(ClientSettings.CloneDirectory(24321), "");
                        // A container whose ViewCommand result equals either of two fixed strings
                        // is neither recorded nor walked, so it is skipped again each time it is
                        // reached.
                        if(type != ClientSettings.CloneDirectory(455070) && type != ClientSettings.CloneDirectory(455123))
				        { 
				            // Inside the allowed branch, the steps match the static
				            // ExtractDatabase.
				            if(!objectRegistry.ContainsKey(cosContainer))
				            {
					            objectRegistry[cosContainer] = true;	
					
					            string[] containerKeys = cosContainer.Keys;
					            for(int i = 0; i < containerKeys.Length; i++)
					            {
						            currentObject = cosContainer[containerKeys[i]];

						            switch(currentObject.Type)
						            {
							            case PdfCosObjectType.Array:
							            case PdfCosObjectType.CosContainer:
							            case PdfCosObjectType.Dictionary:
								            stackQueue.Push(currentObject);
								            break;										
							            case PdfCosObjectType.Cos:
								            if(!objectRegistry.ContainsKey((PdfCosDictionaryContainer)currentObject))
								            {
									            stackQueue.Push(currentObject);
								            }
								            break;
						            }
					            }
				            }
				        }
				        break;
			        case PdfCosObjectType.Dictionary:
				        PdfCosDictionary cosDictionary = (PdfCosDictionary)currentObject;

				        string[] dictionaryKeys = cosDictionary.Keys;
				        for(int i = 0; i < dictionaryKeys.Length; i++)
				        {
					        currentObject = cosDictionary[dictionaryKeys[i]];

					        switch(currentObject.Type)
					        {
						        case PdfCosObjectType.Array:
						        case PdfCosObjectType.CosContainer:
						        case PdfCosObjectType.Dictionary:
							        stackQueue.Push(currentObject);
							        break;										
						        case PdfCosObjectType.Cos:
							        if(!objectRegistry.ContainsKey((PdfCosDictionaryContainer)currentObject))
							        {
								        stackQueue.Push(currentObject);
							        }
							        break;
					        }	
				        }
				        break;
			        case PdfCosObjectType.Array:
				        bool processArray = true;

				        PdfCosArrayContainer arrayContainer = currentObject as PdfCosArrayContainer;
				        if(arrayContainer != null)
				        {
					        if(!objectRegistry.ContainsKey(arrayContainer))
					        {
						        objectRegistry [arrayContainer] = true;	
					        }
					        else
					        {
						        processArray = false;	
					        }
				        }

				        if(processArray)
				        {
					        PdfCosArray cosArray = (PdfCosArray)currentObject;
					        for(int i = 0; i < cosArray.Length; i++)
					        {							
						        currentObject = cosArray[i];

						        switch(currentObject.Type)
						        {
							        case PdfCosObjectType.Array:
							        case PdfCosObjectType.CosContainer:
							        case PdfCosObjectType.Dictionary:
								        stackQueue.Push(currentObject);
								        break;										
							        case PdfCosObjectType.Cos:
								        if(!objectRegistry.ContainsKey((PdfCosDictionaryContainer)currentObject))
								        {
									        stackQueue.Push(currentObject);
								        }
								        break;
						        }
					        }
				        }
				        break;
		        }
	        }

            // This runs only after the loop completes; if the walk throws, the root keeps the null
            // assigned at the start.
            syncObjectHandle[PdfNames.Type] = PdfNames.Page;

            return objectRegistry;
        }

        #endregion
    }

}
