/*
 * Encoding with an identity byte table, so byte b decodes to handlerSet[b]. LoadConnection returns
 * one shared instance, whose constructor also sets the encoding name.
 */
using MivaFen.Core.Encodings;



namespace MivaFen.Mono
{
	internal class ComponentLayout : BuilderSite
	{

		internal ComponentLayout()
		{
			handlerSet = EmulatorEventArgs.EditComponent(620848);

			for (int i = 0; i < pathID.Length; ++i)
			{
				pathID[i] = (byte)i;

			}



			name = EmulatorEventArgs.EditComponent(70290);

		}



		private static ComponentLayout rootVersion = new ComponentLayout();



		internal static ComponentLayout LoadConnection

		{
			get

			{
				return rootVersion;

			}

		}

	}

}
