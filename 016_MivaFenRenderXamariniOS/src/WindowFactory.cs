/*
 * Holds three ushort values, set together by the constructor and each readable and replaceable on
 * its own through a property.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Text;

namespace MivaFen.Render.Xamarin.iOS {

	#region WindowFactory Class

	internal class WindowFactory
	{
		private ushort firstValue;
		private ushort secondValue;
		private ushort thirdValue;

		/// <summary>
		/// The arguments map in order to CheckTextFile, DeployPath and ExitDirectory.
		/// </summary>
		internal WindowFactory(ushort firstValue, ushort secondValue, ushort thirdValue)
		{
			this.firstValue = firstValue;
			this.secondValue = secondValue;
			this.thirdValue = thirdValue;
		}

		#region Internal Properties

		internal ushort CheckTextFile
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

		internal ushort DeployPath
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

		internal ushort ExitDirectory
		{
			get
			{
				return thirdValue;
			}

			set
			{
				thirdValue = value;
			}
		}

		#endregion
	}

	#endregion
}
