/*
 * Represents a boolean value object with shared True and False instances; ToString and
 * OpenMenuItem choose between the same two fixed strings, and OpenMenuItem writes its choice to
 * context.SelectTreeNode.
 */
namespace MivaFen.Core.Cos
{
	using System.IO;
	using MivaFen.Mono;
	public class PdfCosBoolean : PdfCosObject
	{

		private bool value;
		public PdfCosBoolean()
		{
			nodeHandle = PdfCosObjectType.Bool;
		}

		public PdfCosBoolean(bool value) : this()
		{ 
			this.value = value;
		}

		/// <summary>
		/// True and False hand out these single instances, so setting Value on one of them changes
		/// it for every holder.
		/// </summary>
		private static PdfCosBoolean trueInstance = new PdfCosBoolean(true);
		private static PdfCosBoolean falseInstance = new PdfCosBoolean(false);
		public static PdfCosBoolean True
		{
			get 
			{
				if (PdfCosBoolean.trueInstance != null) return PdfCosBoolean.trueInstance;
				PdfCosBoolean.trueInstance = new PdfCosBoolean(true);
				return PdfCosBoolean.trueInstance;
			}
		}

		public static PdfCosBoolean False
		{
			get 
			{
				if (PdfCosBoolean.falseInstance != null) return PdfCosBoolean.falseInstance;
				PdfCosBoolean.falseInstance = new PdfCosBoolean(false);
				return PdfCosBoolean.falseInstance;
			}
		}

		public bool Value
		{
			get { return this.value; }

			set
			{
				this.value = value;
				AllocateDialog();
			}
		}

		public override string ToString()
		{
			if (this.value == false) return ClientSettings.CloneDirectory(14750);
			else return ClientSettings.CloneDirectory(69539);
		}

		internal override void OpenMenuItem(FunctionContext context, long objectNumber)
		{
			Stream output = context.SelectTreeNode;
			string s;
			// The test is value == false, so case true picks the false text, matching ToString.
			switch (this.value == false)
			{
				case true:
					s = ClientSettings.CloneDirectory(14750);
					break;
				default:
					s = ClientSettings.CloneDirectory(69539);
					break;
			}
			BookmarkInvoker.CloneDirectory(output, s);
		}

		protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
		{
			PdfCosBoolean m = objectToMatch as PdfCosBoolean;
			if (m == null) return false;
			// Any non-boolean object does not match.
			return m.Value == this.Value;
		}

		internal override PdfCosObject ResolveDisk()
		{
			// A new instance is returned, so a copy of True or False is not the shared one.
			return new PdfCosBoolean(this.value);
		}
	}
}
