/*
 * Reads a collection record from a stream and builds one child per offset in it. First
 * AssistantSet.BatchBuildFile reads the header, which fills rootCategory and userDataHandle. Then
 * the method seeks to each listed offset, counted from where the record began, and passes the
 * stream to the reader that matches rootCategory. Each child is stored in childHandler and tagged
 * through ChangeSelection. Category 9 is a wrapper: the BitmapDesigner reader reports the inner
 * category, and that becomes the tag. GenerateStore asks the children in order and stops at the
 * first one that answers true.
 */
using System;
using System.IO;

namespace MivaFen.Mono
{
  internal class AssemblyCollection : AssistantSet
  {
    #region Fields

    /// <summary>
    /// Parsed children, one slot per entry of userDataHandle. A slot stays null when rootCategory
    /// matches no case or when the chosen reader returns null.
    /// </summary>
    private TeltanexToken[] childHandler;
    #endregion

    #region Constructors

    internal AssemblyCollection()
    {

    }

    #endregion
    #region Properties

    internal TeltanexToken[] PublishRegistry
    {
      get
      {
        return childHandler;
      }
    }



    #endregion
    #region Methods

    /// <summary>
    /// Parses from the current stream position. When firstNode is positive it is treated as the
    /// record's byte length, and IsValid records whether the record fits inside the stream. For
    /// example, start 100, firstNode 50 and stream length 140 give 150 &gt; 140, so IsValid is
    /// false. A zero or negative firstNode skips this check. nodeInstance only reaches the category
    /// 9 reader.
    /// </summary>
    internal static AssemblyCollection AllocateMenu(Stream syncObjectHandle, int firstNode, PluginInfo nodeInstance)
    {
      Int64 startingOffset = syncObjectHandle.Position;

      AssemblyCollection assemblyCollection = new AssemblyCollection();

      if (firstNode > 0)
      {
        assemblyCollection.IsValid = startingOffset + firstNode <= syncObjectHandle.Length;
      }

      AssistantSet.BatchBuildFile(assemblyCollection, syncObjectHandle);

      // Declared outside the loop and written only by the category 9 case, so its value is only
      // read for that category.
      UInt16 subType = 0;
      assemblyCollection.childHandler = new TeltanexToken[assemblyCollection.userDataHandle.Length];
      for (int i = 0; i < assemblyCollection.userDataHandle.Length; i++)
      {
        // Each entry of userDataHandle is counted from the record start, not from the previous
        // child, so every seek is absolute. For example, start 1000 and entry 12 position the
        // stream at 1012.
        Int64 offset = syncObjectHandle.Seek(startingOffset + assemblyCollection.userDataHandle[i], SeekOrigin.Begin);
        switch (assemblyCollection.rootCategory)
        {
          case 1:
            assemblyCollection.childHandler[i] = PaneResolver.AllocateMenu(syncObjectHandle);
            break;
          case 2:
            assemblyCollection.childHandler[i] = DeviceProvider.AllocateMenu(syncObjectHandle);
            break;
          case 3:
            assemblyCollection.childHandler[i] = ProcessOptions.AllocateMenu(syncObjectHandle);
            break;
          case 4:
            assemblyCollection.childHandler[i] = DirectorySite.AllocateMenu(syncObjectHandle);
            break;
          case 5:
            assemblyCollection.childHandler[i] = IconTable.AllocateMenu(syncObjectHandle);
            break;
          case 6:
            assemblyCollection.childHandler[i] = ActionCollection.AllocateMenu(syncObjectHandle);
            break;
          case 7:
            assemblyCollection.childHandler[i] = NetworkResolver.AllocateMenu(syncObjectHandle, null);
            break;
          case 8:
            assemblyCollection.childHandler[i] = OptionsInfo.AllocateMenu(syncObjectHandle, null);
            break;
          case 9:
            assemblyCollection.childHandler[i] = BitmapDesigner.AllocateMenu(syncObjectHandle, nodeInstance, out subType);
            break;
        }

        // Tags each child with its category so callers can tell children apart. Category 9
        // children get the inner type that BitmapDesigner reported, never 9.
        if (assemblyCollection.childHandler[i] != null)
        {
          assemblyCollection.childHandler[i].ChangeSelection = assemblyCollection.rootCategory == 9 ? subType : assemblyCollection.rootCategory;
        }
      }

      return assemblyCollection;
    }

    internal override bool DetachWindow()
    {
      return false;
    }

    /// <summary>
    /// Null children are skipped. The loop returns true as soon as one child reports true, and an
    /// empty array gives false.
    /// </summary>
    internal override bool GenerateStore(int syncObjectHandle)
    {
      bool invalid = false;

      for (int i = 0; i < childHandler.Length; i++)
      {
        if (childHandler[i] == null)
        {
          continue;
        }

        invalid = childHandler[i].GenerateStore(syncObjectHandle);

        if (invalid)
        {
          break;
        }
      }

      return invalid;
    }

    #endregion

    #region Overriden methods

    public override string ToString()
    {
      return ClientSettings.CloneDirectory(131293);
    }

    #endregion
  }
}
