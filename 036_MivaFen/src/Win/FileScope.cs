/*
 * Turns an array of integers into a FileScope that carries one DeploymentSet per integer, plus the
 * ToolbarSettings it was given. DetachMenu is the entry point. It calls DrawRow first, which
 * unpacks a byte for each integer through TreeNodeOptions.UncheckImage, and then fills the
 * remaining FileScope fields with start values. Every property is a plain get/set over its own
 * field, so later callers can change any of them freely.
 */
using System.Collections.Generic;

namespace MivaFen.Win
{
	internal class FileScope
	{
		private ConditionDesigner _edgeOperations;
		private int _headerFields;
		private long _newName;
		private ToolbarSettings _formatInfo;
		private int _columnForeignKeys;
		private int _currentVariable;
		private DeploymentSet[] _stoneBlock;
		private DriveLayout _nextType;
		private DriveLayout _appendFile;
		private QueueStack _languageID;
		private QueueStack _statusID;
		private int _defaultImage;
		private string _typeID;
		private int _successAction;

		public FileScope()
		{
		}

		internal ConditionDesigner ConnectStore
		{
			get
			{
				return _edgeOperations;
			}
			set
			{
				_edgeOperations = value;
			}
		}

		internal int DisableTextFile
		{
			get
			{
				return _headerFields;
			}
			set
			{
				_headerFields = value;
			}
		}

		internal long UncheckImage
		{
			get
			{
				return _newName;
			}
			set
			{
				_newName = value;
			}
		}

		internal ToolbarSettings HideRegistry
		{
			get
			{
				return _formatInfo;
			}
			set
			{
				_formatInfo = value;
			}
		}

		internal int ReduceTemplate
		{
			get
			{
				return _columnForeignKeys;
			}
			set
			{
				_columnForeignKeys = value;
			}
		}

		internal int ExtractOptions
		{
			get
			{
				return _currentVariable;
			}
			set
			{
				_currentVariable = value;
			}
		}

		internal DeploymentSet[] UpdateClient
		{
			get
			{
				return _stoneBlock;
			}
			set
			{
				_stoneBlock = value;
			}
		}

		internal DriveLayout HideConnection
		{
			get
			{
				return _nextType;
			}
			set
			{
				_nextType = value;
			}
		}

		internal DriveLayout HideBuilder
		{
			get
			{
				return _appendFile;
			}
			set
			{
				_appendFile = value;
			}
		}

		internal QueueStack ListDisk
		{
			get
			{
				return _languageID;
			}
			set
			{
				_languageID = value;
			}
		}

		internal QueueStack OrderSymbol
		{
			get
			{
				return _statusID;
			}
			set
			{
				_statusID = value;
			}
		}

		internal int RegisterNetwork
		{
			get
			{
				return _defaultImage;
			}
			set
			{
				_defaultImage = value;
			}
		}

		internal string RemoveIcon
		{
			get
			{
				return _typeID;
			}
			set
			{
				_typeID = value;
			}
		}

		internal int SelectPackage
		{
			get
			{
				return _successAction;
			}
			set
			{
				_successAction = value;
			}
		}

		/// <summary>
		/// The array length is stored in ExtractOptions, and the built entries go in UpdateClient,
		/// so the two stay in step. The numeric fields start at zero and the references at null,
		/// except RegisterNetwork, which starts at -1. A null array fails inside DrawRow before any
		/// field is set. An empty array gives an empty entry array and ExtractOptions of 0.
		/// </summary>
		internal static FileScope DetachMenu(int[] ruleAction, ToolbarSettings ruleStore)
		{
			FileScope drop_ref = new FileScope();
			DeploymentSet[] storeErrors_ref = DrawRow(ruleAction);
			drop_ref.ConnectStore = ConditionDesigner.lockList;
			drop_ref.UncheckImage = 0;
			drop_ref.DisableTextFile = 0;
			drop_ref.HideRegistry = ruleStore;
			drop_ref.ReduceTemplate = 0;
			drop_ref.ExtractOptions = ruleAction.Length;
			drop_ref.UpdateClient = storeErrors_ref;
			drop_ref.HideConnection = null;
			drop_ref.HideBuilder = null;
			drop_ref.ListDisk = null;
			drop_ref.OrderSymbol = null;
			drop_ref.RegisterNetwork = -1;
			drop_ref.RemoveIcon = null;
			return drop_ref;
		}

		/// <summary>
		/// Entry i always matches ruleAction[i], and UpdateClient and HideConnection both start as
		/// i.
		/// </summary>
		private static DeploymentSet[] DrawRow(int[] ruleAction)
		{
			DeploymentSet[] keyWords = new DeploymentSet[ruleAction.Length];
			for (int i = 0; i < keyWords.Length; i++)
			{
				keyWords[i] = new DeploymentSet();
				keyWords[i].ExitIcon = ruleAction[i];
				// The byte splits into three parts: the low 5 bits are the kind (0 to 31), bits 5
				// and 6 are an offset size (0 to 3), and bit 7 is its sign. For example, 163 gives
				// kind 3, size 1 and sign bit 1, so the offset is -1.
				byte packedExitCode = TreeNodeOptions.UncheckImage(ruleAction[i]);
				keyWords[i].ResolveConfig = (QueueProvider)(packedExitCode & 31);
				int relativeRealIndex = ((packedExitCode >> 5) & 3);
				// When the offset size is zero, UncheckImage and HideRegistry on the entry are not
				// assigned here.
				if (relativeRealIndex != 0)
				{
					int realIndexSign = ((packedExitCode >> 7) & 1);
					int sign = 1;
					Queue baseArray = Queue.nextWrapper;
					if (realIndexSign == 1)
					{
						sign = -1;
						baseArray = Queue.lockList;
					}
					relativeRealIndex = sign * relativeRealIndex;
					// Continuing the example, the entry's UncheckImage becomes ruleAction[i] - 1
					// and its HideRegistry becomes Queue.lockList. A positive offset uses
					// Queue.nextWrapper instead.
					keyWords[i].UncheckImage = ruleAction[i] + relativeRealIndex;
					keyWords[i].HideRegistry = baseArray;
				}
				keyWords[i].RegisterStream = keyWords[i].ResolveConfig;
				keyWords[i].ConnectStore = false;
				keyWords[i].DisableTextFile = false;
				// The else-if means at most one of the two flags is set. Kinds outside both groups
				// leave both flags false.
				if (keyWords[i].ResolveConfig == QueueProvider.filterToken || keyWords[i].ResolveConfig == QueueProvider.keywordsCache)
				{
					keyWords[i].ConnectStore = true;
				}
				else if (keyWords[i].ResolveConfig == QueueProvider.wrapperList || keyWords[i].ResolveConfig == QueueProvider.previousFilter || keyWords[i].ResolveConfig == QueueProvider.query)
				{
					keyWords[i].DisableTextFile = true;
				}
				keyWords[i].ReduceTemplate = 0;
				keyWords[i].ExtractOptions = 0;
				keyWords[i].UpdateClient = i;
				keyWords[i].HideConnection = i;
			}
			return keyWords;
		}
	}
}
