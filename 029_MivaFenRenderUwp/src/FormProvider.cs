namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// One shading vertex: position in the first two fields, then red, green and blue as fractions
	/// from 0 to 1.
	/// </summary>
	internal class FormProvider
	{
		internal double childSession;

		internal double firstId;

		internal double query;

		internal double windowEnabled;

		internal double activeTimer;

		public FormProvider()
		{
		}
	}
}
