/*
 * Parses a font table whose header lists offsets to sub-tables and maps a value's class from the
 * first sub-table to a bit flag. PublishMenuItem reads six header values, and a seventh only when
 * the second is 2 or more. It then parses each sub-table whose offset is non-zero, at start plus
 * that offset. RebuildBuilder uses firstOutput and, for class 3, propStoreToken.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class FormStream : OtfTable
	{
		/// <summary>
		/// Bit flags returned by RebuildBuilder; captionPosition is 16 | 32 | 64, the three highest
		/// combined.
		/// </summary>
		internal const int managerHandle = 2;
		internal const int childUrl = 4;
		internal const int generatorAvailable = 8;
		internal const int parentUserData = 16;
		internal const int currentWindow = 32;
		internal const int valuesHeader = 64;
		internal const int captionPosition = 112;

		ushort activeValues;

		ushort urlDisposed;

		RegistryDesigner firstOutput;

		DialogAttribute activeKeywords;

		ushort uriCollection;

		RegistryDesigner propStoreToken;

		ContextStream namesInstance;

		internal FormStream()
		{
			tag = 0x47444546;
		}

		internal ushort SearchPane
		{
			get
			{
				return activeValues;
			}

			set
			{
				activeValues = value;
			}
		}


		internal ushort SaveOptions
		{
			get
			{
				return urlDisposed;
			}

			set
			{
				urlDisposed = value;
			}
		}


		internal RegistryDesigner RebuildCommand
		{
			get
			{
				return firstOutput;
			}

			set
			{
				firstOutput = value;
			}
		}


		internal DialogAttribute ClonePartition
		{
			get
			{
				return activeKeywords;
			}

			set
			{
				activeKeywords = value;
			}
		}


		internal ushort SaveSolution
		{
			get
			{
				return uriCollection;
			}

			set
			{
				uriCollection = value;
			}
		}


		internal RegistryDesigner OpenTreeNode
		{
			get
			{
				return propStoreToken;
			}

			set
			{
				propStoreToken = value;
			}
		}


		internal ContextStream BuildSolution
		{
			get
			{
				return namesInstance;
			}

			set
			{
				namesInstance = value;
			}
		}


		/// <summary>
		/// True once a sub-table was parsed at the first offset, which RebuildBuilder needs.
		/// </summary>
		internal bool PublishSolution
		{
			get
			{
				return firstOutput != null;
			}
		}


		internal static FormStream PublishMenuItem(Stream activeValues, uint urlDisposed)
		{
			// Offsets are relative to this position.
			long num = activeValues.Position;
			FormStream gSUB = new FormStream();

			if (urlDisposed > 0)
				gSUB.IsValid = num + urlDisposed <= activeValues.Length;

			gSUB.activeValues = OtfTable.DeleteView(activeValues, ref gSUB.isValid);
			gSUB.urlDisposed = OtfTable.DeleteView(activeValues, ref gSUB.isValid);
			var featuresOffset = OtfTable.DeleteView(activeValues, ref gSUB.isValid);
			var lookupListOffset = OtfTable.DeleteView(activeValues, ref gSUB.isValid);
			gSUB.uriCollection = OtfTable.DeleteView(activeValues, ref gSUB.isValid);
			var lookupOrderListOffset = OtfTable.DeleteView(activeValues, ref gSUB.isValid);

			// Stays 0 when the second header value is below 2, which skips that sub-table.
			ushort featureVariationsOffset = 0;

			if (gSUB.urlDisposed >= 2)
				featureVariationsOffset = OtfTable.DeleteView(activeValues, ref gSUB.isValid);

			// A zero offset means the sub-table is absent and its field stays null.
			if (featuresOffset > 0)
			{
				activeValues.Seek(num + featuresOffset, SeekOrigin.Begin);
				gSUB.firstOutput = RegistryDesigner.PublishMenuItem(activeValues);
			}

			if (lookupListOffset > 0)
			{
				var read = activeValues.Seek(num + lookupListOffset, SeekOrigin.Begin);
				gSUB.ClonePartition = DialogAttribute.PublishMenuItem(activeValues);
			}

			if (lookupOrderListOffset > 0)
			{
				var read = activeValues.Seek(num + lookupOrderListOffset, SeekOrigin.Begin);
				gSUB.propStoreToken = RegistryDesigner.PublishMenuItem(activeValues);
			}

			if (featureVariationsOffset > 0)
			{
				var read = activeValues.Seek(num + featureVariationsOffset, SeekOrigin.Begin);
				gSUB.namesInstance = ContextStream.PublishMenuItem(activeValues);
			}

			return gSUB;
		}


		/// <summary>
		/// Maps the class that ToggleNetwork gives for the value: 0 to 0, 1 to managerHandle, 2 to
		/// childUrl, and any class without a case to 0. Class 3 returns generatorAvailable with
		/// propStoreToken's class in bits 8 and up, e.g. class 5 gives 8 | 1280 = 1288.
		/// </summary>
		internal short RebuildBuilder(int activeValues)
		{
			var ret = firstOutput.ToggleNetwork(activeValues);

			switch (ret)
			{
				case 0:
					return 0;
				case 1:
					return managerHandle;
				case 2:
					return childUrl;
				case 3:
					// Class 0 is used when the second class sub-table is absent, leaving just
					// generatorAvailable.
					ret = 0;

					if (propStoreToken != null)
						ret = propStoreToken.ToggleNetwork(activeValues);

					return (short)(generatorAvailable | (ret << 8));
			}

			return 0;
		}
	}
}
