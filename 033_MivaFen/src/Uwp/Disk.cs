/*
 * Walks graphs of PDF COS objects with an explicit stack rather than recursion and collects the
 * Cos and CosContainer nodes it meets as TreeNodeSet entries. The ViewProvider overload lets each
 * node decide through ProcessObject whether it is kept and returns the kept nodes in visit order.
 * The other two walks use a dictionary as a visited set, so each Cos node is expanded once.
 * Dictionaries and arrays are only passed through to reach their values, and every other value
 * type is ignored. SortBitmap stops at /Page and /Pages nodes and edits the start dictionary's
 * /Type while it runs.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;

namespace MivaFen.Uwp
{
  /// <summary>
  /// Adds object-graph walks to a dictionary container; the instance itself is the start node for
  /// the instance walks.
  /// </summary>
  internal class Disk:MivaFen.Core.Cos.PdfCosDictionaryContainer 
  {
      internal Disk() 
      {
      
      }
      
      internal Disk(MivaFen.Core.Cos.PdfCosDictionary lockInstance)
       : base(lockInstance)
      {
      }
      /// <summary>
      /// Returns every CosContainer and Cos node reachable from this container whose
      /// ProcessObject(lockInstance) returns true, in the order they are popped. A Cos node whose
      /// ReplaceConfig(lockInstance.ExtractDrive) is true is dropped together with its subtree. A
      /// Cos node whose ProcessObject is false is neither added nor expanded, and a CosContainer is
      /// never expanded. No visited set is kept here, so a node reached along two paths is handled
      /// once per path.
      /// </summary>
      internal LinkedList < TreeNodeSet > CheckConnection(ViewProvider lockInstance)
      {
          // Nodes still to visit, in LIFO order: for a Cos node with entries B then C, both are
          // pushed in that order, so C and its subtree are handled before B.
          Stack<MivaFen.Core.Cos.PdfCosObject> cellContext = new Stack<MivaFen.Core.Cos.PdfCosObject>();
          cellContext.Push(this as MivaFen.Core.Cos.PdfCosObject);
          LinkedList<TreeNodeSet> efficiencyCompact = new LinkedList<TreeNodeSet>();
          while (cellContext.Count>0)
          {
              MivaFen.Core.Cos.PdfCosObject partialName = cellContext.Pop();
              // Cos nodes for which ReplaceConfig returns true are skipped before the switch, so
              // nothing is added and none of their entries is pushed. Nodes of any other type
              // reach the switch, because the Type test short-circuits the ReplaceConfig call.
              if(!(partialName.Type == MivaFen.Core.Cos.PdfCosObjectType.Cos && ((partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer).ReplaceConfig(lockInstance.ExtractDrive) == true)))
              {
                  switch(partialName.Type)
                  {
                      // A CosContainer is a leaf for this walk: it is added when ProcessObject
                      // accepts it, but nothing under it is visited.
                      case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                          PathContext enableIndex = partialName as PathContext;
                          if(enableIndex.ProcessObject(lockInstance) == true)
                              efficiencyCompact.AddLast(enableIndex);
                          break;
                      case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                          MivaFen.Core.Cos.PdfCosDictionaryContainer baseURL = partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer;
                          // The node is added before its entries are pushed, so a parent always
                          // precedes its descendants in the result list.
                          if(baseURL.ProcessObject(lockInstance) == true)
                          {
                              LinkedListNode<TreeNodeSet> contextMap = efficiencyCompact.AddLast(baseURL);
                              // Only values that can hold further nodes are pushed (arrays,
                              // dictionaries, CosContainer and Cos values); all other value types
                              // are ignored.
                              foreach(KeyValuePair<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject> bodyApp  in baseURL.RegisterAddin)
                              {
                                  partialName = bodyApp.Value;
                                  switch(partialName.Type)
                                  {
                                      case MivaFen.Core.Cos.PdfCosObjectType.Array:
                                      case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                                      case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                      case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                                          cellContext.Push(partialName);
                                          break;
                                      default:
                                          break;
                                  }
                              }
                          }
                          break;
                      // A plain dictionary is never added to the result. Its container-type values
                      // are pushed unconditionally, because no ProcessObject or ReplaceConfig test
                      // applies to the dictionary itself.
                      case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                          MivaFen.Core.Cos.PdfCosDictionary override4 = partialName as MivaFen.Core.Cos.PdfCosDictionary;
                          foreach(KeyValuePair<MivaFen.Core.Cos.PdfCosName, MivaFen.Core.Cos.PdfCosObject> localization  in override4.RegisterAddin)
                          {
                              partialName = localization.Value;
                              switch(partialName.Type)
                              {
                                  case MivaFen.Core.Cos.PdfCosObjectType.Array:
                                  case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                                  case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                  case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                                      cellContext.Push(partialName);
                                      break;
                                  default:
                                      break;
                              }
                          }
                          break;
                      // Arrays are likewise only passed through. Each element of one of the four
                      // container types is pushed by index from 0 to Length - 1, so the last
                      // element is popped first.
                      case MivaFen.Core.Cos.PdfCosObjectType.Array:
                      {
                              MivaFen.Core.Cos.PdfCosArray indicesList = partialName as MivaFen.Core.Cos.PdfCosArray;
                              for(int chunkData = 0; chunkData < indicesList.Length; chunkData++)
                              {
                                  partialName = indicesList[chunkData];            
                                  switch(partialName.Type)
                                  {
                                      case MivaFen.Core.Cos.PdfCosObjectType.Array:
                                      case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                                      case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                      case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                                          cellContext.Push(partialName);                                        
                                          break;
                                      default:
                                          break;
                                  }
                              }
                      }
                          break;
                  }
              }
          }
          // The start node is popped first, so when it is added it heads the list.
          return efficiencyCompact;
      }
      /// <summary>
      /// Runs the set-based walk below with this container as its start.
      /// </summary>
      internal Dictionary < TreeNodeSet, bool > CheckConnection()
      {
          return CheckConnection(this as MivaFen.Core.Cos.PdfCosObject);
      }
      /// <summary>
      /// Collects every Cos and CosContainer node reachable from lockInstance as keys of a
      /// dictionary whose values are all true, so the result works as a set with no ordering
      /// promise. Cos nodes are expanded only the first time they are popped. Dictionaries and
      /// arrays are walked through but not recorded, and CosContainer nodes are recorded without
      /// being expanded. Unlike the ViewProvider overload, no node is filtered out.
      /// </summary>
      internal static Dictionary < TreeNodeSet, bool > CheckConnection(MivaFen.Core.Cos.PdfCosObject lockInstance)
      {
          Stack<MivaFen.Core.Cos.PdfCosObject> cellContext = new Stack<MivaFen.Core.Cos.PdfCosObject>();
          cellContext.Push(lockInstance);
          // Doubles as visited set and result: a key that is present means the node was already
          // recorded and, for a Cos node, already expanded.
          Dictionary<TreeNodeSet, bool> allowFunction = new Dictionary<TreeNodeSet, bool>();
          while(cellContext.Count>0)
          {
              MivaFen.Core.Cos.PdfCosObject partialName = cellContext.Pop();
              switch(partialName.Type)
              {
                  case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                      PathContext labelPath = partialName as PathContext;
                      // A CosContainer reached more than once is stored once.
                      if(allowFunction.ContainsKey(labelPath) == false)
                          allowFunction[labelPath] = true;
                      break;
                  case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                      MivaFen.Core.Cos.PdfCosDictionaryContainer baseURL = partialName as  MivaFen.Core.Cos.PdfCosDictionaryContainer;
                      // This check when a node is popped is what prevents a Cos node from being
                      // expanded twice. The same node can be pushed twice before either copy is
                      // popped, because the check at push time only sees nodes that were already
                      // popped.
                      if(allowFunction.ContainsKey(baseURL) == false)
                      {
                          // The node is marked before its entries are pushed, so an entry pointing
                          // back to it is not pushed again, which ends a cycle between Cos nodes.
                          allowFunction[baseURL] = true;    
                          string[] parentData = baseURL.Keys;          
                          for(int inputValue = 0; inputValue < parentData.Length; inputValue++)
                          {
                              partialName = baseURL[parentData[inputValue]];              
                              switch(partialName.Type)
                              {
                                  case MivaFen.Core.Cos.PdfCosObjectType.Array:
                                  case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:                              
                                  case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                                      cellContext.Push(partialName);
                                      break;
                                  // A Cos value is pushed only if it is not recorded yet, which
                                  // keeps the stack small; other container types are pushed each
                                  // time they are reached.
                                  case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                      if(allowFunction.ContainsKey(partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer) == false)         
                                          cellContext.Push(partialName);
                                      break;
                                  default:
                                      break;
                              }
                          }                                     
                      }
                      break;
                  // Dictionaries are never stored in the set, so one reached along two paths is
                  // walked once per path; the Cos nodes under it are still recorded once.
                  case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                      MivaFen.Core.Cos.PdfCosDictionary override4 = partialName as  MivaFen.Core.Cos.PdfCosDictionary;
                      string[] changeAssistant = override4.Keys;
                      for(int inputValue = 0; inputValue < changeAssistant.Length; inputValue++)
                      {
                          partialName = override4[changeAssistant[inputValue]];
                          switch(partialName.Type)
                          {
                              case MivaFen.Core.Cos.PdfCosObjectType.Array:
                              case MivaFen.Core.Cos.PdfCosObjectType.CosContainer: 
                              case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                                  cellContext.Push(partialName);
                                  break;
                              case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                  if(allowFunction.ContainsKey(partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer) == false) 
                                      cellContext.Push(partialName);
                                  break;
                              default:
                                  break;                                  
                          }
                      }
                      break;             
                  case MivaFen.Core.Cos.PdfCosObjectType.Array:
                  {              
                              MivaFen.Core.Cos.PdfCosArray indicesList = partialName as MivaFen.Core.Cos.PdfCosArray;
                              for (int chunkData = 0; chunkData < indicesList.Length; chunkData++)
                              {
                                  partialName = indicesList[chunkData];  
                                 
                                  switch(partialName.Type)
                                  {
                                      case MivaFen.Core.Cos.PdfCosObjectType.Array:
                                      case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:  
                                      case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:                              
                                          cellContext.Push(partialName);
                                          break;
                                      case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                          if(allowFunction.ContainsKey(partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer) == false)         
                                              cellContext.Push(partialName);
                                          break;
                                      default:
                                          break;
                                  }
                              }
                          
                  }   
                      break;                 
                  default:
                      break;
              }
          }
          // For a Cos or CosContainer start the result always holds at least the start. A start of
          // another container type contributes only the nodes beneath it, and a start of a leaf
          // type gives an empty dictionary.
          return allowFunction;
      }
      /// <summary>
      /// Works like the static CheckConnection from the dictionary lockInstance, except that a Cos
      /// node whose /Type is /Page or /Pages is neither recorded nor expanded. Starting from a
      /// page, the walk gathers what the page refers to without crossing into other pages or into
      /// the page tree through links such as /Parent.
      /// </summary>
      internal Dictionary < TreeNodeSet, bool > SortBitmap(MivaFen.Core.Cos.PdfCosDictionary lockInstance)
      {
          Stack<MivaFen.Core.Cos.PdfCosObject> cellContext = new Stack<MivaFen.Core.Cos.PdfCosObject>();
          cellContext.Push(lockInstance as MivaFen.Core.Cos.PdfCosObject);
          // The start's /Type is cleared first, so the /Page test below cannot stop the walk at
          // the start itself when the start is handled as a Cos node.
          lockInstance[MivaFen.Core.PdfNames.Type] = null; 
          Dictionary<TreeNodeSet, bool> allowFunction = new Dictionary<TreeNodeSet, bool>();
          while(cellContext.Count>0)
          {
              MivaFen.Core.Cos.PdfCosObject partialName = cellContext.Pop();
              switch(partialName.Type)
              {
                  case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                      PathContext labelPath = partialName as PathContext;
                      if(allowFunction.ContainsKey(labelPath) == false)
                          allowFunction[labelPath] = true;
                      break;
                  case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                      MivaFen.Core.Cos.PdfCosDictionaryContainer baseURL = partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer;
                      string dockPath = baseURL.AttachSolution("/Type", "");
                      // Only the exact texts /Page and /Pages stop the walk at this node; any
                      // other value lets it be recorded and expanded.
                      if(dockPath != "/Page" && dockPath != "/Pages")
                      {
                          // This is the same visited check as in CheckConnection. Page nodes are
                          // never recorded, so one is tested again each time it is reached.
                          if(allowFunction.ContainsKey(baseURL) == false)
                          {
                              allowFunction[baseURL] = true;    
                              string[] parentData = baseURL.Keys;        
                              for(int inputValue = 0; inputValue < parentData.Length; inputValue++)
                              {
                                  partialName = baseURL[parentData[inputValue]];              
                                  switch(partialName.Type)
                                  {
                                      case MivaFen.Core.Cos.PdfCosObjectType.Array:
                                      case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:                              
                                      case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                                          cellContext.Push(partialName);
                                          break;
                                      case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                          if(allowFunction.ContainsKey(partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer) == false)         
                                              cellContext.Push(partialName);
                                          break;
                                      default:
                                          break;
                                  }
                              }          
                          }    
                      }

                      break;
                  // The /Page test applies only to Cos nodes; a plain dictionary is walked
                  // whatever its /Type is.
                  case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                      MivaFen.Core.Cos.PdfCosDictionary override4 = partialName as  MivaFen.Core.Cos.PdfCosDictionary;

                      string[] changeAssistant = override4.Keys;
                      for(int inputValue = 0; inputValue < changeAssistant.Length; inputValue++)
                      {
                          partialName = override4[changeAssistant[inputValue]];
                          switch(partialName.Type)
                          {
                              case MivaFen.Core.Cos.PdfCosObjectType.Array:
                              case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:
                              case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                                  cellContext.Push(partialName);
                                  break;
                              case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                  if(allowFunction.ContainsKey(partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer) == false) 
                                      cellContext.Push(partialName);
                                  break;
                              default:
                                  break;
                          }
                      }
                      break;                    
                  case MivaFen.Core.Cos.PdfCosObjectType.Array:
                  {              
                              MivaFen.Core.Cos.PdfCosArray indicesList = partialName as MivaFen.Core.Cos.PdfCosArray;
                              for (int chunkData = 0; chunkData < indicesList.Length; chunkData++)
                              {
                                  partialName = indicesList[chunkData];                
                                  switch(partialName.Type)
                                  {
                                      case MivaFen.Core.Cos.PdfCosObjectType.Array:
                                      case MivaFen.Core.Cos.PdfCosObjectType.CosContainer:                              
                                      case MivaFen.Core.Cos.PdfCosObjectType.Dictionary:
                                          cellContext.Push(partialName);
                                          break;
                                      case MivaFen.Core.Cos.PdfCosObjectType.Cos:
                                          if(allowFunction.ContainsKey(partialName as MivaFen.Core.Cos.PdfCosDictionaryContainer) == false)         
                                              cellContext.Push(partialName);
                                          break;
                                      default:
                                          break;
                                  }
                              }
                          
                  }   
                      break;
                  default:
                      break;
              }
          }
          // /Type is set to Page on return, whatever it held before the call; the entry is
          // restored only when the walk finishes without an exception.
          lockInstance[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Page;
          return allowFunction;
      }
  }
}
