namespace MivaFen.Render.Xamarin.iOS
{
	// Purpose: generate units bearing the provided data

	internal class ToolbarResolver
    {
		/// <summary>
		/// startRegistry is a sentinel never handed out. Units hang off it through reasonPosition
		/// and are reused after CloseBookmark, so a returned unit keeps its values only until the
		/// pool is rewound.
		/// </summary>
		private StubSerializer startRegistry,        // the beginning of the list
			lastRegistry;         // the last extracted unit

		// Purpose:  provide default values with the constructor

		internal ToolbarResolver()
        {
            DisableOptions();
        }


		// Purpose: generate a unit bearing the provided values and maintain it within the list

		internal StubSerializer GenerateRegistry(double x, double y, int command)
		{
			StubSerializer variable = lastRegistry.reasonPosition;

			if (variable == null)      // first time construction
            {
				variable = new StubSerializer(x, y, command);
				lastRegistry.reasonPosition = variable;
			}
			else              // update with new values
            {
				variable.variableHandle = x;
				variable.nodeSet = y;
				variable.optionsToken = command;
			}

			lastRegistry = lastRegistry.reasonPosition;
			return variable;
		}


		// Purpose: ship the object back to the pool of units.

		internal void CloseBookmark()
		{
			lastRegistry = startRegistry;
		}

		internal void DisableOptions()
        {
            // GenerateRegistry dereferences lastRegistry, so the sentinel must exist; this also
            // drops the whole chain of units.
            startRegistry  = lastRegistry = new StubSerializer(0, 0, 0);  // must not be null
		}
	}
}
