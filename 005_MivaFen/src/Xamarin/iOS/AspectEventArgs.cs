namespace MivaFen.Xamarin.iOS
{
    internal class AspectEventArgs : ProcessTable
    {
        internal AspectEventArgs()
        {
            // The constructor fills optionsMap with an identity table, so each byte value maps to
            // itself.
            session = DomainQueue.UpdateCommand(619524);

            for (int i = 0; i < optionsMap.Length; i++)
            {
                optionsMap[i] = (byte)i;
            }
        }

        /// <summary>
        /// One shared instance, created when the type is first used and exposed through
        /// SaveTeltanex.
        /// </summary>
        private static AspectEventArgs childCaption = new AspectEventArgs();

        internal static AspectEventArgs SaveTeltanex
        {
            get
            {
                return childCaption;
            }
        }
    }
}
