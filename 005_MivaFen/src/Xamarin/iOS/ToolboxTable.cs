/*
 * Plain holder for one directory entry as read by ControlInvoker.AttachServer.
 */
namespace MivaFen.Xamarin.iOS
{
	class ToolboxTable
	{
		CommanselneNoer tag;
		DialogType fieldType;
		/// <summary>
		/// Holds an offset, or the inline value for a single activePath entry.
		/// </summary>
		uint valueOffset;
		/// <summary>
		/// Set only for parentQuery entries with a nonzero denominator; otherwise it stays 0.
		/// </summary>
		double rationalValue;
		int count;
		internal ToolboxTable()
		{
		}
		internal CommanselneNoer DisposeDialog {
			get {
				return tag;
			}
			set {
				tag = value;
			}
		}
		internal DialogType BatchBuildAction {
			get {
				return fieldType;
			}
			set {
				fieldType = value;
			}
		}
		internal uint LoadDialog {
			get {
				return valueOffset;
			}
			set {
				valueOffset = value;
			}
		}
		internal double FindClient {
			get {
				return rationalValue;
			}
			set {
				rationalValue = value;
			}
		}
		internal int OpenAddin {
			get {
				return count;
			}
			set {
				count = value;
			}
		}
	}
}
