using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Implements functionality for glyph ligature substitution.
	/// </summary>
	internal class ConfigProvider : EmulatorAttribute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigProvider"/> class.
		/// </summary>
		public ConfigProvider()
		{
		}

		private ProcessOptions lockMap;
		private DeploymentToken[][] captionList;

		/// <summary>
		/// Gets or sets the <see cref="ProcessOptions"/> instance for which coverage table was
		/// designed.
		/// </summary>
		internal ProcessOptions ConnectConnection
		{
			get
			{
				return lockMap;
			}
			set
			{
				lockMap = value;
			}
		}

		/// <summary>
		/// Gets or sets the array of tables each containing the set of glyph ligatures for the
		/// initial glyph in the <see cref="ConfigProvider"/> object.
		/// </summary>
		internal DeploymentToken[][] HideProcess
		{
			get
			{
				return captionList;
			}
			set
			{
				captionList = value;
			}
		}

		/// <summary>
		/// Reads information from the table at specified stream.
		/// </summary>
		/// <param name="stream">The stream to read from.</param>
		/// <returns>
		/// Returns a <see cref="ConfigProvider"/> instance.
		/// </returns>
		internal static ConfigProvider UncheckXmlFile( Stream stream )
		{
			// Offsets are measured from this subtable start. Every OtfTable read shares the
			// isValid flag, and the stream is left after the last ligature read. With a zero
			// coverage offset, lockMap stays null and PublishOptions returns its input unchanged.
			long position = stream.Position;
			var mechanismType = new ConfigProvider();
			ushort format = OtfTable.DetachEditor( stream, ref mechanismType.isValid );
			int mechanismOffset = OtfTable.DetachEditor( stream, ref mechanismType.isValid );
			ushort ligatureSetCount = OtfTable.DetachEditor( stream, ref mechanismType.isValid );
			ushort[] ligatureSetOffsets = new ushort[ligatureSetCount];
			OtfTable.OrderVector( stream, ligatureSetOffsets, ref mechanismType.isValid );

			// Read the coverage...
			if ( mechanismOffset > 0 )
			{
				long messageHandlerPosition = stream.Seek( position + mechanismOffset, SeekOrigin.Begin );
				mechanismType.lockMap = ProcessOptions.UncheckXmlFile( stream );
			}

			// Reades ligature tables
			mechanismType.captionList = new DeploymentToken[ligatureSetCount][];
			for ( int i = 0; i < ligatureSetCount; i++ )
			{
				long streamPosition = stream.Seek( position + ligatureSetOffsets[i], SeekOrigin.Begin );
				ushort ligatureCount = OtfTable.DetachEditor( stream, ref mechanismType.isValid );
				ushort[] outlineDesigner = new ushort[ligatureCount];
				OtfTable.OrderVector( stream, outlineDesigner, ref mechanismType.isValid );
				mechanismType.captionList[i] = new DeploymentToken[ligatureCount];
				for ( int g = 0; g < ligatureCount; g++ )
				{
					// A ligature offset is added to its set offset, and both are measured from the
					// subtable start.
					long ligPosition = stream.Seek( position + ligatureSetOffsets[i] + outlineDesigner[g], SeekOrigin.Begin );
					mechanismType.captionList[i][g] = DeploymentToken.UncheckXmlFile( stream );
				}
			}
			return mechanismType;
		}

		/// <summary>
		/// Checks whether the given glyph code is listed in the coverage table.
		/// </summary>
		/// <param name="glyph">The glyph code.</param>
		/// <returns>True if the glyph code is listed, otherwise false.</returns>
		internal override bool BuildAspect( int glyph )
		{
			return lockMap.BuildAspect( glyph );
		}

		/// <summary>
		/// Substitutes the sequence of glyph codes or glyph feature indexes in array with alternate
		/// glyph codes or glyph feature indexes.
		/// </summary>
		/// <param name="sequence">A sequence of glyph codes or glyph feature indexes.</param>
		/// <returns>The sequence of glyph codes or glyph feature indexes with alternated.</returns>
		internal override ushort[] PublishOptions( params ushort[] sequence )
		{
			// Scans left to right. At each covered glyph, the ligatures of its set are tried in
			// stored order, and the first whose components all follow in the sequence wins and
			// consumes them. If glyph 10 has a set holding components {10, 20} mapped to ligature
			// 50, and 30 is not covered, {10, 10, 20, 30} becomes {50, 30}.
			var result = new List<ushort>();

			if ( lockMap != null )
			{
				bool subMatched;
				for ( int i = 0; i < sequence.Length; i++ )
				{
					// Get ligature table for the current glyph code or coefficient.
					int coverageIndex = lockMap.BuildPane( sequence[i] );
					// A coverage index outside captionList leaves the glyph as it is.
					if ( coverageIndex >= 0 && coverageIndex < captionList.Length )
					{
						DeploymentToken[] ligatures = captionList[coverageIndex];
						subMatched = false;
						for ( int l = 0; l < ligatures.Length; l++ )
						{
							// Try to match ligature glyphs...
							int g = 0;
							int index = i + 1;
							// A match must lie wholly inside the sequence, so a ligature cut off
							// by the end is not applied. A ligature with no components matches at
							// once and replaces the single glyph.
							while ( index < sequence.Length && g < ligatures[l].SortDockingPane.Length )
							{
								if ( sequence[index] != ligatures[l].SortDockingPane[g] )
								{
									break;
								}

								index++;
								g++;
							}

							// Ligature is matching.
							if ( g == ligatures[l].SortDockingPane.Length )
							{
								subMatched = true;
								result.Add( ( ushort )ligatures[l].PublishTeltanex );
								// Skips the g components just consumed; the loop's own increment
								// then moves past the first glyph.
								i = i + g;
								break;
							}
						}

						// Sequence is not ligature.
						if ( !subMatched )
						{
							result.Add( sequence[i] );
						}
					}
					else
					{
						// code is not presented in collection.
						result.Add( sequence[i] );
					}
				}

				sequence = result.ToArray();
			}

			return sequence;
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			return NetworkTable.AddConnection( 130493 );
		}
	}
}
