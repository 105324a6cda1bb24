/*
 * Mutable record of an integer, a ConditionContext and a flag with plain get and set properties,
 * which NetworkInfo creates and stacks.
 */
using MivaFen.Xamarin.Mac;
 
 namespace MivaFen.Xamarin.Mac {
	internal class RegistryToken {
		int firstGenerator;
		ConditionContext childData;
		bool addressDisposed;
		
		public  RegistryToken(){ }
		internal int PrintBookmark { get { return firstGenerator; } set { firstGenerator = value; } }

		internal ConditionContext RebuildRegistry { get { return childData; } set { childData = value; } }
		
		internal bool RemoveEditor { get { return addressDisposed; } set { addressDisposed = value; } }
	}
}
