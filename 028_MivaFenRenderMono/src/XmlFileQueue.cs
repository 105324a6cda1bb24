namespace MivaFen.Render.Mono
{
    internal class XmlFileQueue : DatabaseDictionary
	{
		#region Constructors

		internal XmlFileQueue()
		{
			lastKeywords = 1;
		}

        #endregion

		#region Methods

		/// <summary>
		/// Returns the complement, for example 0.25 becomes 0.75.
		/// </summary>
		internal override double TestAddin(double value)
		{
			return 1 - value;
		}

        #endregion
	}
}
