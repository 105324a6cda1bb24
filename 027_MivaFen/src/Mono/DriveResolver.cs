/*
 * Keeps the state of one level in a walk over a shared RegistryFactory array: LevelRel and
 * LevelAbs index into that array to give NodeObject and ParentNodeObject, and Prev chains
 * resolvers together. Two DriveDictionary references, the current text content and a backup, both
 * begin at DriveDictionary.firstNode.
 */
using System;

namespace MivaFen.Mono
{
  internal class DriveResolver
  {
    private DriveResolver _prev;
    private RegistryFactory[] _localTime;
    private int _levelRel;
    private int _levelAbs;
    private int _currentNodeId;
    private int _type;
    private int _nodeObjectsCount;
    private int _lastNewNodeId;
    private DriveDictionary _textContent;
    private DriveDictionary _textContentBackup;
    private RegistryFactory[] _arrayLocalTime;

    /// <summary>
    /// The array is stored by reference, not copied, so writes made through any other holder of it
    /// are seen here; prevNode becomes LastNewNodeId, nextNode the current node id, and the object
    /// count starts at zero.
    /// </summary>
    internal DriveResolver(int type, RegistryFactory[] localTime, int levelRel, int levelAbs, int prevNode, int nextNode)
    {
      _type = type;
      _localTime = localTime;
      _levelRel = levelRel;
      _levelAbs = levelAbs;
      _lastNewNodeId = prevNode;
      _currentNodeId = nextNode;
      _nodeObjectsCount = 0;
      _textContent = DriveDictionary.firstNode;
      _textContentBackup = DriveDictionary.firstNode;
      _arrayLocalTime = null;
      _prev = null;
    }

    internal DriveResolver Prev
    {
      get { return _prev; }
      set { _prev = value; }
    }

    internal RegistryFactory[] LocalTime
    {
      get { return _localTime; }
      set { _localTime = value; }
    }

    internal int LevelRel
    {
      get { return _levelRel; }
    }

    internal RegistryFactory NodeObject
    {
      get 
      {
        // A null array yields null rather than an exception, but an index outside the array's
        // bounds still throws IndexOutOfRangeException.
        if (_localTime == null)
        {
          return null;
        }
        return _localTime[_levelRel];
      }
    }

    internal int LevelAbs
    {
      get { return _levelAbs; }
    }

    internal RegistryFactory ParentNodeObject
    {
      get
      {
        if (_localTime == null)
        {
          return null;
        }
        return _localTime[_levelAbs];
      }
    }

    internal int Depth
    {
      // Number of levels from LevelRel to LevelAbs inclusive, for example LevelRel 2 and LevelAbs
      // 4 give 3.
      get { return (_levelAbs - _levelRel) + 1; }
    }

    internal int Type
    {
      get { return _type; }
      set { _type = value; }
    }

    internal int LastNewNodeId
    {
      get { return _lastNewNodeId; }
      set { _lastNewNodeId = value; }
    }

    internal int NodeObjectsCount
    {
      get { return _nodeObjectsCount; }
      set { _nodeObjectsCount = value; }
    }

    internal DriveDictionary TextContent
    {
      get { return _textContent; }
      set { _textContent = value; }
    }

    internal DriveDictionary TextContentBackup
    {
      get { return _textContentBackup; }
      set { _textContentBackup = value; }
    }

    internal RegistryFactory[] ArrayLocalTime
    {
      get { return _arrayLocalTime; }
      set { _arrayLocalTime = value; }
    }
  }
}
