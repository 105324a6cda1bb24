using MivaFen.Core;
using MivaFen.Core.Cos;


namespace MivaFen.Annotations
{
	/// <summary>
	/// Represents PDF 3D lighting scheme.
	/// </summary>
	public class Pdf3DLightingScheme
	{
		/// <summary>
		/// Backing dictionary; every property reads and writes it directly, so the object holds no
		/// other state.
		/// </summary>
		private PdfCosDictionary syncObjectHandle;

		/// <summary>
		/// Initializes new instance of Pdf3DLightingScheme class.
		/// </summary>
		public Pdf3DLightingScheme()
		{
			syncObjectHandle = new PdfCosDictionary();
			// Writes the Subtype entry at once, so a new scheme always carries an explicit style.
			this.Style = Pdf3DLightingStyle.Artwork;
		}

		internal Pdf3DLightingScheme(PdfCosDictionary syncObjectHandle)
		{
			this.syncObjectHandle = syncObjectHandle;
		}

		internal PdfCosDictionary CloneDirectory
		{
			get { return syncObjectHandle; }
			set { syncObjectHandle = value; }
		}

		/// <summary>
		/// Gets or sets PDF 3D lighting style.
		/// </summary>
		public Pdf3DLightingStyle Style
		{
			get
			{
				Pdf3DLightingStyle style = Pdf3DLightingStyle.Artwork;
				// A missing Subtype entry reads as "Artwork", so an empty dictionary reports
				// Artwork.
				string styleString = syncObjectHandle.ViewCommand("Subtype", "Artwork");

				if (styleString == "Artwork")
				{
					style = Pdf3DLightingStyle.Artwork;
				}
				else
				{
					if (styleString == "None")
					{
						style = Pdf3DLightingStyle.None;
					}
					else
					{
						if (styleString == "White")
						{
							style = Pdf3DLightingStyle.White;
						}
						else
						{
							if (styleString == "Day")
							{
								style = Pdf3DLightingStyle.Day;
							}
							else
							{
								if (styleString == "Night")
								{
									style = Pdf3DLightingStyle.Night;
								}
								else
								{
									if (styleString == "Hard")
									{
										style = Pdf3DLightingStyle.Hard;
									}
									else
									{
										if (styleString == "Primary")
										{
											style = Pdf3DLightingStyle.Primary;
										}
										else
										{
											if (styleString == "Blue")
											{
												style = Pdf3DLightingStyle.Blue;
											}
											else
											{
												if (styleString == "Red")
												{
													style = Pdf3DLightingStyle.Red;
												}
												else
												{
													if (styleString == "Cube")
													{
														style = Pdf3DLightingStyle.Cube;
													}
													else
													{
														// Matching is case-sensitive, by the enum names.
														if (styleString == "CAD")
														{
															style = Pdf3DLightingStyle.CAD;
														}
														else
														{
															if (styleString == "Headlamp")
															{
																style = Pdf3DLightingStyle.Headlamp;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}

				// Any string not matched above falls through to Artwork.
				return style;
			}
			set
			{
				// The enum name is written verbatim, for example "Day", which the getter matches.
				syncObjectHandle[PdfNames.Subtype] = new PdfCosName(value.ToString());
			}
		}
	}
}
