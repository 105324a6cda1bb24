/*
 * Sealed exception type, constructed with or without a message.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
	internal sealed class QueueProvider : Exception
	{
		internal QueueProvider()
		{
		}

		internal QueueProvider(string rootSyncObject)
			: base(rootSyncObject)
		{
		}

	}
}
