/*
 * Holds a string, an ActionQueue and a PdfBlendMode. The copy constructor builds a new ActionQueue
 * from the source's queue and copies the blend mode, leaving the string null.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
	class QueueHelper
	{
		#region Constructors

		internal QueueHelper()
		{
			sessionSet = PdfBlendMode.Normal;
		}

		internal QueueHelper(QueueHelper wrapper)
		{
			pathEnabled = new ActionQueue(wrapper.pathEnabled);
			sessionSet = wrapper.sessionSet;
		}

		#endregion

		#region Internal Fields

		internal String wrapper;
		internal ActionQueue pathEnabled;
		internal PdfBlendMode sessionSet;

		#endregion
	}
}
