using System;
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Core.Cos
{
	/// <summary>
	/// Represents Cos binary string
	/// </summary>
	public class PdfCosBinaryString : PdfCosObject
	{
		#region Private fields

		/// <summary>
		/// The array is held by reference, not copied, so outside changes to it show here.
		/// </summary>
		private byte[] mValue;

		#endregion // Private fields

		#region Constructors

		/// <summary>
		/// Create a new instance of binary string
		/// </summary>
		public PdfCosBinaryString()
		{
			queryPosition = PdfCosObjectType.String;
		}

		/// <summary>
		/// Creates a instance of binary string from bytes
		/// </summary>
		/// <param name="value">Binary value</param>
		public PdfCosBinaryString(byte[] value)
			: this()
		{
			mValue = value;
		}

		#endregion // Constructors

		#region Public properties

		/// <summary>
		/// Binary value
		/// </summary>
		public byte[] Value { get { return mValue; } set { mValue = value; } }

		#endregion // Properties

		#region Public methods

		/// <summary>
		/// Returns value formatted for PDF document
		/// </summary>
		/// <returns>Formatted value</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (mValue != null)
				for (int i = 0; i < mValue.Length; i++)
					sb.AppendFormat(SelectionResolver.NavigateProcess(68866), mValue[i]);

			return SelectionResolver.NavigateProcess(26327) + sb.ToString() + SelectionResolver.NavigateProcess(26330);
		}

		#endregion

		internal override void ExtractDockingPane(NodeInvoker core, long pos)
		{
			string dictionary = SelectionResolver.NavigateProcess(449352);
			int num = 0;
			// The bytes pass through HideTextFile with the position as an argument before hex
			// encoding, so the written text can differ from ToString.
			byte[] array = core.UpdateOptions.HideTextFile(mValue, (int)pos, 0);
			core.BatchBuildTreeNode.WriteByte(60);
			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					// Each byte becomes two hex digits, high nibble first.
					num = (array[i] >> 4 & 15);
					core.BatchBuildTreeNode.WriteByte((byte)dictionary[num]);
					num = (array[i] & 15);
					core.BatchBuildTreeNode.WriteByte((byte)dictionary[num]);
				}
			}
			core.BatchBuildTreeNode.WriteByte((byte)62);
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			// Binary strings never match, not even themselves.
			return false;
		}

		internal override PdfCosObject DisconnectSolution()
		{
			// The copy shares the same byte array with the original.
			return new PdfCosBinaryString(mValue);
		}
	}
}
