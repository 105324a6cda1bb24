/*
 * ProjectList subclass that RemoveXmlFile chooses for the valuesToken kind. It rescales integer
 * samples after the wrapped ClientType produces them. Construction runs the base setup and then
 * rejects any component count other than 1 or 3. Register and ReplaceConfig both end in the same
 * transform, so values go through it whichever entry point the caller uses.
 */
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
	internal class RegistryLoader : ProjectList
    {
        /// <summary>
        /// Constructs RegistryLoader.
        /// </summary>
		protected internal RegistryLoader(ClientType firstWindow, AspectDictionary currentSession)
            : base(firstWindow, currentSession)
        {
            DetachTextFile();
        }

        /// <summary>
        /// Creates RegistryLoader.
        /// </summary>
		internal static ClientType RemoveXmlFile(ClientType firstWindow, AspectDictionary currentSession)
        {
            return new RegistryLoader(firstWindow, currentSession);
        }

        internal override FormToken Register(FormToken firstWindow, int currentSession)
        {
            int kind = firstWindow.EnablePackage;

            // range is 2^b for the component's bit depth b, and offset is 3/8 of range. Both are
            // truncated to int below; for example, b = 1 gives range 2 and offset 0.
            double range = System.Math.Pow(2, containerAvailable.CheckXmlFile(currentSession));
            double offset = range * 0.375;

            switch (kind)
            {
                // Integer samples are mapped v → (v + range/2 − offset) × 2 − range/2. For b = 8
                // (range 256, offset 96) this is 2v − 64, so 0 becomes −64 and 96 becomes 128. The
                // ViewTree is changed in place and returned.
                case 3:
                    {
                        ViewTree values = (ViewTree)containerAvailable.ReplaceConfig(firstWindow, currentSession);
                        for (int i = 0; i < values.activeAddress.Length; i++)
                        {
                            int value = values.activeAddress[i];
                            value += (int)(range / 2);
                            value -= (int)offset;
                            value *= 2;
                            value -= (int)(range / 2);
                            values.activeAddress[i] = value;
                        }
                        firstWindow = values;
                        break;
                    }
                // Double samples come back from the wrapped ClientType unchanged. Any other kind
                // returns the input FormToken untouched.
                case 4:
                    {
                        BookmarkConverter values = (BookmarkConverter)containerAvailable.ReplaceConfig(firstWindow, currentSession);
                        firstWindow = values;
                        break;
                    }
            }

            return firstWindow;
        }

        internal override FormToken ReplaceConfig(FormToken firstWindow, int currentSession)
        {
            return Register(firstWindow, currentSession);
        }

		/// <summary>
		/// Only one or three components are accepted. Any other count from FreeSymbol makes
		/// construction throw.
		/// </summary>
		private void DetachTextFile()
        {
            switch (dataEnabled)
            {
                case 1:
                    {
                        break;
                    }
                case 3:
                    {
                        break;
                    }
                default:
                    {
                        throw new System.Exception();
                    }
            }
        }
    }
}
