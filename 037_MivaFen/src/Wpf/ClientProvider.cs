/*
 * Parses a small record: a format ushort, then two signed 16-bit values exposed as DisableServer
 * and DeployQueue. Format 2 adds one more ushort and format 3 adds two more. SearchStream returns
 * the two signed values as doubles for formats 1 to 3. For any other format it throws
 * NotImplementedException, so it must only be called on records whose format is one of those
 * three.
 */
using System;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Wpf
{
	internal class ClientProvider : OtfTable
	{
		public ClientProvider()
		{
		}

		internal short DisableServer
		{
			get
			{
				return this.previousCategory;
			}
		}

		internal short DeployQueue
		{
			get
			{
				return this.captionDisposed;
			}
		}

		internal static ClientProvider BatchBuildDatabase(System.IO.Stream userDataAvailable)
		{
			ClientProvider clientProvider = new ClientProvider();
			clientProvider.filterDisposed = OtfTable.ExtractAssembly(userDataAvailable, ref clientProvider.isValid);
			clientProvider.previousCategory = OtfTable.ProcessMenuItem(userDataAvailable, ref clientProvider.isValid);
			clientProvider.captionDisposed = OtfTable.ProcessMenuItem(userDataAvailable, ref clientProvider.isValid);
			// Formats other than 2 and 3 read nothing beyond the first three values.
			if (clientProvider.filterDisposed == 2)
			{
				clientProvider.nextTimer = OtfTable.ExtractAssembly(userDataAvailable, ref clientProvider.isValid);
			}
			if (clientProvider.filterDisposed == 3)
			{
				ushort firstOffset = OtfTable.ExtractAssembly(userDataAvailable, ref clientProvider.isValid);
				ushort secondOffset = OtfTable.ExtractAssembly(userDataAvailable, ref clientProvider.isValid);
			}
			return clientProvider;
		}

		/// <summary>
		/// All three supported formats yield the same pair. For example, stored values -12 and 40
		/// give out values -12.0 and 40.0.
		/// </summary>
		internal void SearchStream(OtfFont userDataAvailable, out double userDataInitialized, out double valuesAvailable)
		{
			switch (this.filterDisposed)
			{
			case 1:
				userDataInitialized = (double)this.previousCategory;
				valuesAvailable = (double)this.captionDisposed;
				return;
			case 2:
				userDataInitialized = (double)this.previousCategory;
				valuesAvailable = (double)this.captionDisposed;
				return;
			case 3:
				userDataInitialized = (double)this.previousCategory;
				valuesAvailable = (double)this.captionDisposed;
				return;
			default:
				// Any other format, including 0, throws before either out value is assigned.
				throw new System.NotImplementedException();
			}
		}

		private ushort filterDisposed;

		private short previousCategory;

		private short captionDisposed;

		private ushort nextTimer;
	}
}
