/*
 * Holds a CommandSite, a SolutionConverter, a uint, a double and an int. Each is exposed through a
 * get/set property that reads or writes its backing field directly, with no checks.
 */
namespace MivaFen.Mono
{
	internal class Node
	{
		private CommandSite categoryList;
		private SolutionConverter parentValues;
		private uint nodeCache;
		private double variableID;
		private int syncObjectEnabled;

		/// <summary>
		/// Leaves both reference fields null and the numeric fields zero until their properties are
		/// set.
		/// </summary>
		internal Node()
		{
		}

		internal CommandSite DisconnectConnection
		{
			get
			{
				return this.categoryList;
			}
			set
			{
				this.categoryList = value;
			}
		}

		internal SolutionConverter EnableXmlFile
		{
			get
			{
				return this.parentValues;
			}
			set
			{
				this.parentValues = value;
			}
		}

		internal uint IncreaseLine
		{
			get
			{
				return this.nodeCache;
			}
			set
			{
				this.nodeCache = value;
			}
		}

		internal double UncheckQueue
		{
			get
			{
				return this.variableID;
			}
			set
			{
				this.variableID = value;
			}
		}

		internal int ResolveSymbol
		{
			get
			{
				return this.syncObjectEnabled;
			}
			set
			{
				this.syncObjectEnabled = value;
			}
		}
	}
}
