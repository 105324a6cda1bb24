namespace MivaFen.Render.Win
{
	/// <summary>
	/// Its four members match ConnectionSet's first four in name and value, 0 to 3.
	/// </summary>
	internal enum NetworkCollection
	{
		dataSet,
		keywordsList,
		lineList,
		valuesHandle,
	}

}
