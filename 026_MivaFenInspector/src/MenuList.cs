/*
 * Holds a deployment context, a config factory, two double values and an integer, each behind a
 * get/set property that stores and returns its field unchanged. The properties do no validation
 * and raise no change notification. EditorBrowsable(Never) hides the class and every property from
 * editor member lists.
 */
using DevExpress.XtraBars;
using MivaFen.Inspector.Properties;
using DevExpress.XtraEditors;
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


#pragma warning disable RCS1036

namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class MenuList
	{


		private DeploymentContext context;
		private ConfigFactory factory;
		/// <summary>
		/// Join returns this field and ToggleResource returns secondValue. Both read 0.0 until set,
		/// and any double, including NaN or infinity, is stored as given.
		/// </summary>
		private double firstValue;
		private double secondValue;

		private int number;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public DeploymentContext ReduceAspect
		{
			get
			{
				return context;
			}
			set
			{
				context = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ConfigFactory SplitBookmark
		{
			get
			{
				return factory;
			}
			set
			{
				factory = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double Join
		{
			get
			{
				return firstValue;
			}
			set
			{
				firstValue = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public double ToggleResource
		{
			get
			{
				return secondValue;
			}
			set
			{
				secondValue = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public int ReplaceConnection
		{
			get
			{
				return number;
			}
			set
			{
				number = value;
			}
		}
	}
}
