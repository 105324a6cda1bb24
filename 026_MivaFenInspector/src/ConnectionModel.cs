/*
 * Holds data only: ConditionHelper keeps two strings, a string array, six long values and one
 * QueueOptions behind read/write properties with no checks, and ComponentDesigner is a list of
 * them. The longs start from constants and the other fields start as null.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector {
	internal class ConditionHelper {

		private string firstContainer;
		private string activeAddress = null;
		private string[] userDataDisposed = null;
		/// <summary>
		/// Each long starts from its own OrderPackage constant instead of the field default.
		/// </summary>
		private long currentNode = PaneScopeAspectDesigner.OrderPackage(1633419);
		private long addressSet = PaneScopeAspectDesigner.OrderPackage(1633427);
		private long queryHeader = PaneScopeAspectDesigner.OrderPackage(1633435);
		private long addressMap = PaneScopeAspectDesigner.OrderPackage(1633443);
		private long timer = PaneScopeAspectDesigner.OrderPackage(1633451);
		private long managerInstance = PaneScopeAspectDesigner.OrderPackage(1633459);
		private QueueOptions previousContainer = null;

		//Конструктор
		internal ConditionHelper() {
		}

		internal string FormatPackage {
			get { return firstContainer; }
			set { firstContainer = value; }
		}
		/// <summary>
		/// Starts as null; ConfigList.SearchConnection reads its Length, so it must be set before
		/// that call.
		/// </summary>
		internal string CleanEditor {
			get { return activeAddress; }
			set { activeAddress = value; }
		}

		internal string[] UncheckEmulator {
			get { return userDataDisposed; }
			set { userDataDisposed = value; }
		}

		internal long IncreaseDatabase {
			get { return currentNode; }
			set { currentNode = value; }
		}
		internal long DeployProject {
			get { return addressSet; }
			set { addressSet = value; }
		}
		internal long InsertBookmark {
			get { return queryHeader; }
			set { queryHeader = value; }
		}
		internal long BuildFile {
			get { return addressMap; }
			set { addressMap = value; }
		}
		internal long GenerateForm {
			get { return timer; }
			set { timer = value; }
		}
		internal long QuoteReference {
			get { return managerInstance; }
			set { managerInstance = value; }
		}

		internal QueueOptions EnablePage { get { return previousContainer; } set { previousContainer = value; } }
	}

	/// <summary>
	/// Adds nothing to List&lt;ConditionHelper&gt; except a named type with an internal
	/// constructor.
	/// </summary>
	internal class ComponentDesigner : System.Collections.Generic.List<ConditionHelper> {
		//Конструктор
		internal ComponentDesigner() {
		}
	}
}
