namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Plain field holder. The constructor sets nothing, so the ints start at 0.
	/// </summary>
	internal class RegistryLayout
    {
        internal int firstWindow;
        internal IconStack[] currentSession;
        internal int valuesMap;
        internal int valuesToken;

        ///<summary>
        ///Constructs RegistryLayout.
        ///</summary>
        public RegistryLayout()
        {
        }
    }
}
