/*
 * Mutable holder of eleven values. Each is stored in a private field and exposed unchanged through
 * a get/set property of matching name, with no checks or side effects. Only the constructor gives
 * some of them non-default starting values.
 */
namespace MivaFen.Win
{
	internal class SymbolInvoker
	{
		private int cleanDeployment;

		private TextFileTree batchBuildTextFile;

		private TextFileTree printProject;

		private bool addRegistry;

		private bool attachPartition;

		/// <summary>
		/// Starts at -1 through the constructor rather than at 0.
		/// </summary>
		private int openTextFile;

		/// <summary>
		/// Starts as DeploymentDictionary.firstId through the constructor.
		/// </summary>
		private DeploymentDictionary publishSymbol;

		private int registerSymbol;

		private int clearMenuItem;

		private int orderDatabase;

		private int findAspect;

		internal int CleanDeployment
		{
			get
			{
				return this.cleanDeployment;
			}
			set
			{
				this.cleanDeployment = value;
			}
		}

		internal TextFileTree BatchBuildTextFile
		{
			get
			{
				return this.batchBuildTextFile;
			}
			set
			{
				this.batchBuildTextFile = value;
			}
		}

		internal TextFileTree PrintProject
		{
			get
			{
				return this.printProject;
			}
			set
			{
				this.printProject = value;
			}
		}

		internal bool AddRegistry
		{
			get
			{
				return this.addRegistry;
			}
			set
			{
				this.addRegistry = value;
			}
		}

		internal bool AttachPartition
		{
			get
			{
				return this.attachPartition;
			}
			set
			{
				this.attachPartition = value;
			}
		}

		internal int OpenTextFile
		{
			get
			{
				return this.openTextFile;
			}
			set
			{
				this.openTextFile = value;
			}
		}

		internal DeploymentDictionary PublishSymbol
		{
			get
			{
				return this.publishSymbol;
			}
			set
			{
				this.publishSymbol = value;
			}
		}

		internal int RegisterSymbol
		{
			get
			{
				return this.registerSymbol;
			}
			set
			{
				this.registerSymbol = value;
			}
		}

		internal int ClearMenuItem
		{
			get
			{
				return this.clearMenuItem;
			}
			set
			{
				this.clearMenuItem = value;
			}
		}

		internal int OrderDatabase
		{
			get
			{
				return this.orderDatabase;
			}
			set
			{
				this.orderDatabase = value;
			}
		}

		internal int FindAspect
		{
			get
			{
				return this.findAspect;
			}
			set
			{
				this.findAspect = value;
			}
		}

		/// <summary>
		/// Every other field keeps its default: 0 for the ints, false for the bools, and null for
		/// the two TextFileTree references.
		/// </summary>
		internal SymbolInvoker()
		{
			this.openTextFile = -1;
			this.publishSymbol = DeploymentDictionary.firstId;
		}
	}
}
