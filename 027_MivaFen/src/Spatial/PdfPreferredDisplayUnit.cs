namespace MivaFen.Spatial
{
	/// <summary>
	/// Specifies preferred display units (linear, area and angle units).
	/// </summary>
	public enum PdfPreferredDisplayUnit
	{
		#region Linear units

		/// <summary>
		/// Metres (linear unit)
		/// </summary>
		Metre = 1,

		/// <summary>
		/// Kilometres (linear unit)
		/// </summary>
		Kilometre = 2,

		/// <summary>
		/// Feet (linear unit)
		/// </summary>
		Foot = 3,

		/// <summary>
		/// US feet (linear unit)
		/// </summary>
		USFoot = 4,

		/// <summary>
		/// Miles (linear unit)
		/// </summary>
		Mile = 5,

		/// <summary>
		/// Nautical miles (linear unit)
		/// </summary>
		NauticalMile = 6,

		#endregion

		#region Area units

		/// <summary>
		/// Square metres (area unit)
		/// </summary>
		SquareMetre = 101,

		/// <summary>
		/// Hectares (area unit)
		/// </summary>
		Hectare = 102,

		/// <summary>
		/// Square kilometres (area unit)
		/// </summary>
		SquareKilometre = 103,

		/// <summary>
		/// Square US feet (area unit)
		/// </summary>
		SquareUSFoot = 104,

		/// <summary>
		/// Acres (area unit)
		/// </summary>
		Acre = 105,

		/// <summary>
		/// Square miles (area unit)
		/// </summary>
		SquareMile = 106,

		#endregion

		#region Angle units

		/// <summary>
		/// Degrees (angle unit)
		/// </summary>
		Degree = 201,

		/// <summary>
		/// Grads (angle unit)
		/// </summary>
		Grad = 202

		#endregion
	}
}
