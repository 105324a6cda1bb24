/*
 * Maintains a PDF name tree rooted at headerScope. Key/value pairs sit flat in Names arrays, and
 * Kids nodes above the leaves carry Limits holding their lowest and highest key. When the root
 * itself has a Names array, insert, remove and lookup work on it directly; otherwise they walk
 * down the Kids, comparing keys ordinally against Limits. Rebuilding runs in order:
 * GenerateMenuItem gathers every pair into the root's Names, OpenDevice sorts them, and
 * OpenToolbar splits them into a new tree with at most nodeLimit entries per node. OpenDevice,
 * OpenToolbar and DeletePath all read the root's Names array, so it must be present.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;


namespace MivaFen.Wpf {
  internal class ClientToken {
    #region constructors

    
    /// <summary>
    /// Starts with one leaf under Kids, carrying an empty Names array and a Limits pair, so
    /// GenerateIcon has a node to insert into and widen.
    /// </summary>
    internal ClientToken() {
      PdfCosDictionaryContainer temp = new PdfCosDictionaryContainer();
      temp[PdfNames.Names] = new PdfCosArray();
      temp[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });
      PdfCosArray array = new PdfCosArray();
      array.Add(temp);
      headerScope = new PdfCosDictionaryContainer();
      headerScope[PdfNames.Kids] = array;
    }
    
    internal ClientToken(PdfCosDictionary header) {
      this.headerScope = header;
    }

    #endregion

    #region properties

    internal PdfCosDictionary BatchBuildMethod { 
      get { return headerScope; } 
    }

    #endregion

    #region internal

    /// <summary>
    /// On a Kids tree, SelectAssistant picks a path, ReplaceFile widens Limits along it, and the
    /// pair goes into the deepest node's Names, created if missing.
    /// </summary>
    internal void GenerateIcon(string handle, PdfCosObject childItem) {
      if (headerScope[PdfNames.Names] != null) {
        SelectActivator(headerScope[PdfNames.Names] as PdfCosArray, handle, childItem);
        return;
      }
      PdfCosArray kids = headerScope[PdfNames.Kids] as PdfCosArray;
      List<PdfCosDictionary> list = SelectAssistant(kids, handle);
      ReplaceFile(list, handle);

      PdfCosDictionary node = list[list.Count - 1];
      PdfCosArray nameList = node[PdfNames.Names] as PdfCosArray;
      if (nameList == null) {
        nameList = new PdfCosArray();
        node[PdfNames.Names] = nameList;
      }
      SelectActivator(nameList, handle, childItem);
    }

    internal void AttachEmulator(string handle) {
      if (headerScope[PdfNames.Names] != null) {
        CheckBuilder(headerScope[PdfNames.Names] as PdfCosArray, handle);
        return;
      }
      PdfCosArray kids = headerScope[PdfNames.Kids] as PdfCosArray;

      // The path ends in null when no node covers the handle, so a missing key removes nothing.
      List<PdfCosDictionary> list = ShowDockingPane(kids, handle);
      PdfCosDictionary node = list[list.Count - 1];

      if (node != null) {
        PdfCosArray nameList = node[PdfNames.Names] as PdfCosArray;

        CheckBuilder(nameList, handle);
      }
    }

    internal PdfCosObject LoadDisk(string handle) {
      PdfCosObject value = null;
      if (headerScope[PdfNames.Names] != null) {
        value = CloseConnection(headerScope[PdfNames.Names] as PdfCosArray, handle);
      } else {
        PdfCosArray kids = headerScope[PdfNames.Kids] as PdfCosArray;

        List<PdfCosDictionary> list = ShowDockingPane(kids, handle);
        PdfCosDictionary node = list[list.Count - 1];

        if (node != null) {
          PdfCosArray nameList = node[PdfNames.Names] as PdfCosArray;

          value = CloseConnection(nameList, handle);
        }
      }
      return value;
    }

    
    /// <summary>
    /// Only root Names arrays are merged, and appended pairs may leave the result unsorted. If this
    /// tree has no root Names, it takes the other tree's array object itself, which both trees then
    /// share.
    /// </summary>
    internal void ConnectPath(ClientToken otherTree) {
      PdfCosArray nameList = headerScope[PdfNames.Names] as PdfCosArray;
      PdfCosArray otherNameList = otherTree.BatchBuildMethod[PdfNames.Names] as PdfCosArray;
      if (otherNameList != null) {
        if (nameList == null) {
          headerScope[PdfNames.Names] = otherNameList;
        } else {
          nameList.AddRange(otherNameList);
        }
      }
    }
    
    /// <summary>
    /// Inserts before the first key that sorts ordinally after handle, keeping ascending order. An
    /// equal key does not stop the scan, so a duplicate goes after the existing entry instead of
    /// replacing it. With keys a and c, the handle b stops the scan at index 2, giving a, b, c.
    /// </summary>
    private void SelectActivator(PdfCosArray namesList, string handle, PdfCosObject value) {
      int i = 0;
      for (i = 0; i < namesList.Length; i += 2) {
        if (string.CompareOrdinal((namesList[i] as PdfCosString).Value, handle) > 0) {
          break;
        }
      }
      namesList.Insert(i, new PdfCosString(handle));
      namesList.Insert(i + 1, value);
    }

    private void CheckBuilder(PdfCosArray namesList, string handle) {
      for (int i = 0; i < namesList.Length; i += 2) {
        if (string.CompareOrdinal((namesList[i] as PdfCosString).Value, handle) == 0) {
          // The value is removed before its key so that index i still points at the key.
          namesList.RemoveAt(i + 1);
          namesList.RemoveAt(i);
          break;
        }
      }
    }

    private PdfCosObject CloseConnection(PdfCosArray namesList, string handle) {
      PdfCosObject result = null;
      // Linear scan over the even indices; returns the value after the first equal key, or null if
      // none matches.
      for (int i = 0; i < namesList.Length; i += 2) {
        if (string.CompareOrdinal((namesList[i] as PdfCosString).Value, handle) == 0) {
          result = namesList[i + 1];
          break;
        }
      }
      return result;
    }

    private List<PdfCosDictionary> SelectAssistant(PdfCosArray kids, string handle) {
      List<PdfCosDictionary> searchList = new List<PdfCosDictionary>();
      SelectAssistant(kids, handle, searchList);
      return searchList;
    }

    /// <summary>
    /// At each level, takes the first kid whose high limit is at or above handle, or the last kid
    /// when handle is above them all. It then descends into that kid's Kids until a node without
    /// Kids ends the path. With kids limited a–f and k–p, handle h lands in the second kid, and so
    /// does z, whose range ReplaceFile then stretches.
    /// </summary>
    private void SelectAssistant(PdfCosArray kids, string handle, List<PdfCosDictionary> searchList) {
      for (int i = 0; i < kids.Length; i++) {
        PdfCosDictionary kidsIt = null;

        PdfCosDictionary node = kids[i] as PdfCosDictionary;
        PdfCosArray limits = node[PdfNames.Limits] as PdfCosArray;

        string low = (limits[0] as PdfCosString).Value;
        string high = (limits[1] as PdfCosString).Value;

        if (string.CompareOrdinal(handle, high) <= 0) {
          kidsIt = node;
        } else {
          if (i != kids.Length - 1) continue;
          kidsIt = node;
        }
        searchList.Add(kidsIt);

        PdfCosArray nKids = kidsIt[PdfNames.Kids] as PdfCosArray;

        if (nKids == null) {
          break;
        }
        SelectAssistant(nKids, handle, searchList);
        return;
      }
    }

    /// <summary>
    /// Stretches each Limits pair on the path to include handle, and sets BatchBuildDomain on any
    /// Limits array it changes.
    /// </summary>
    private void ReplaceFile(List<PdfCosDictionary> nodes, string handle) {
      for (int i = 0; i < nodes.Count; i++) {
        PdfCosArray limits = nodes[i][PdfNames.Limits] as PdfCosArray;

        string low = (limits[0] as PdfCosString).Value;
        string high = (limits[1] as PdfCosString).Value;

        if (string.CompareOrdinal(handle, low) < 0) {
          limits[0] = new PdfCosString(handle);
          limits.BatchBuildDomain = true;
        }
        if (string.CompareOrdinal(handle, high) > 0) {
          limits[1] = new PdfCosString(handle);
          limits.BatchBuildDomain = true;
        }
      }
    }

    private List<PdfCosDictionary> ShowDockingPane(PdfCosArray kids, string handle) {
      List<PdfCosDictionary> searchList = new List<PdfCosDictionary>();
      ShowDockingPane(kids, handle, searchList);
      return searchList;
    }

    /// <summary>
    /// Descends only into a kid whose range contains handle. When a level has no such kid, null is
    /// appended, so with ranges a–f and k–p the handle h yields a path ending in null.
    /// </summary>
    private void ShowDockingPane(PdfCosArray kids, string handle, List<PdfCosDictionary> searchList) {
      bool isFound = false;
      for (int i = 0; i < kids.Length; i++) {
        PdfCosDictionary node = kids[i] as PdfCosDictionary;
        PdfCosArray limits = node[PdfNames.Limits] as PdfCosArray;

        string low = (limits[0] as PdfCosString).Value;
        string high = (limits[1] as PdfCosString).Value;

        if (string.CompareOrdinal(handle, low) < 0) continue;
        if (string.CompareOrdinal(handle, high) > 0) continue;

        searchList.Add(node);

        PdfCosArray nKids = node[PdfNames.Kids] as PdfCosArray;
        if (nKids != null) {
          ShowDockingPane(nKids, handle, searchList);
        }
        isFound = true;
        break;
      }
      if (!isFound) {
        searchList.Add(null);
      }
    }

    internal void GenerateMenuItem() {
      PdfCosArray newList = new PdfCosArray();
      EditToolbar(newList, headerScope);
      
      // The root gains the flat array while keeping its Kids, so GenerateIcon, AttachEmulator and
      // LoadDisk use the flat array from then on.
      headerScope[PdfNames.Names] = newList;
    }

    /// <summary>
    /// Depth-first, taking this node's pairs before its kids'. Only pairs whose key is a
    /// PdfCosString and whose value is a PdfCosDictionary are kept; other pairs are dropped.
    /// </summary>
    private void EditToolbar(PdfCosArray names, PdfCosDictionary node) {

      PdfCosArray namesList = node[PdfNames.Names] as PdfCosArray;
      if (namesList != null) {
        int nameCount = namesList.Length / 2;
        for (int i = 0; i < nameCount; i++) {
          PdfCosString key = namesList[2 * i] as PdfCosString;
          PdfCosDictionary value = namesList[2 * i + 1] as PdfCosDictionary;
          if (key != null && value != null) {
            names.Add(key);
            names.Add(value);
          }
        }
      }
      PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
      if (kids != null) {
        for (int i = 0; i < kids.Length; i++) {
          PdfCosDictionary kidsNode = kids[i] as PdfCosDictionary;
          EditToolbar(names, kidsNode);
        }
      }
    }

    internal bool DeletePath() {
      // True when the root Names array holds no pairs.
      return ((headerScope[PdfNames.Names] as PdfCosArray).Length == 0);
    }

    /// <summary>
    /// Bubble sort over pairs by ordinal key, moving each value with its key; passes repeat until
    /// one makes no swap.
    /// </summary>
    internal void OpenDevice() {
      PdfCosArray namePairs = headerScope[PdfNames.Names] as PdfCosArray;
      bool isSorted = false;
      while (!isSorted) {
        isSorted = true;
        for (int i = 2; i < namePairs.Length; i += 2) {
          if (string.CompareOrdinal((namePairs[i - 2] as PdfCosString).Value, (namePairs[i] as PdfCosString).Value) > 0) {

            PdfCosObject temp = namePairs[i - 2];
            namePairs[i - 2] = namePairs[i];
            namePairs[i] = temp;
            temp = namePairs[i - 1];
            namePairs[i - 1] = namePairs[i + 1];
            namePairs[i + 1] = temp;
            isSorted = false;
          }
        }
      }
    }

    /// <summary>
    /// Packs the pairs into leaves of nodeLimit pairs, each leaf's Limits being its first and last
    /// key. It then groups nodes nodeLimit at a time under parents whose Limits span their first
    /// and last child, until one node remains as the root. Five pairs with nodeLimit 2 give leaves
    /// of 2, 2 and 1, then parents over 2 and 1 leaves, then a root over both. A nodeLimit of zero
    /// throws on the modulo once there are two pairs.
    /// </summary>
    internal void OpenToolbar(int nodeLimit) {
      PdfCosArray namePairs = headerScope[PdfNames.Names] as PdfCosArray;

      int pairsCount = namePairs.Length / 2;

      List<PdfCosDictionaryContainer> prevLeafsList = new List<PdfCosDictionaryContainer>();
      List<PdfCosDictionaryContainer> leafsList = new List<PdfCosDictionaryContainer>();

      PdfCosArray namesList = new PdfCosArray();
      PdfCosDictionaryContainer leafNode = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, namesList });

      for (int i = 0; i < pairsCount; i++) {
        if (i != 0 && (i % nodeLimit) == 0) { //close current Leaf
          // namesList[Length - 2] is the last key, since each value follows its key.
          leafNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { namesList[0], namesList[namesList.Length - 2] });
          prevLeafsList.Add(leafNode);
          namesList = new PdfCosArray();
          leafNode = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, namesList });
        }
        namesList.Add(namePairs[2 * i]);
        namesList.Add(namePairs[2 * i + 1]);
      }
      leafNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { namesList[0], namesList[namesList.Length - 2] });
      prevLeafsList.Add(leafNode);

      while (prevLeafsList.Count > 1) {
        PdfCosArray kidsArray = new PdfCosArray();
        PdfCosDictionaryContainer intermediateNode = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kidsArray });
        for (int i = 0; i < prevLeafsList.Count; i++) {
          if (i != 0 && (i % nodeLimit) == 0) { //close current node
            PdfCosString low = ((((kidsArray[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0]) as PdfCosString);
            PdfCosString high = ((((kidsArray[kidsArray.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1]) as PdfCosString);
            intermediateNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { low, high });
            leafsList.Add(intermediateNode);
            intermediateNode = null;
            if (i < prevLeafsList.Count) {
              kidsArray = new PdfCosArray();
              intermediateNode = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, kidsArray });
            }
          }
          kidsArray.Add(prevLeafsList[i]);
        }
        if (intermediateNode != null) {
          PdfCosString low = ((((kidsArray[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0]) as PdfCosString);
          PdfCosString high = ((((kidsArray[kidsArray.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1]) as PdfCosString);
          intermediateNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { low, high });
          leafsList.Add(intermediateNode);
        }
        prevLeafsList = leafsList;
        leafsList = new List<PdfCosDictionaryContainer>();
      }
      headerScope = prevLeafsList[0];

      // A single leaf becomes the root by itself, and its Limits entry is set to null.
      if (headerScope[PdfNames.Kids] == null) {
        headerScope[PdfNames.Limits] = null;
      }
    }

    #endregion

    #region fields

    private PdfCosDictionary headerScope;

    #endregion
  }
}
