/*
 * A base class whose virtual hooks do nothing: RemoveCommand returns 0 and leaves both refs
 * unchanged.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class AspectToken
	{
		public AspectToken()
		{
		}

		internal virtual int RemoveCommand(ref double keywordsInstance, ref double valuesID)
		{
			return 0;
		}

		internal virtual void BuildPlugin(int keywordsInstance)
		{
		}
	}
}
