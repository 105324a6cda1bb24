/*
 * Stores three ushort values, each readable and writable through its own property.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class StubConverter
	{
		ushort resolveServer;
		ushort editAspect;
		ushort deleteAddin;

		/// <summary>
		/// Each argument is stored in the field of the same name, and there is no parameterless
		/// constructor, so all three values must be supplied.
		/// </summary>
		internal StubConverter(ushort resolveServer, ushort editAspect, ushort deleteAddin)
		{
			this.resolveServer = resolveServer;

			this.editAspect = editAspect;

			this.deleteAddin = deleteAddin;
		}

		internal ushort ResolveServer
		{
			get { return resolveServer; }

			set { resolveServer = value; }
		}

		internal ushort EditAspect
		{
			get { return editAspect; }

			set { editAspect = value; }
		}

		internal ushort DeleteAddin
		{
			get { return deleteAddin; }

			set { deleteAddin = value; }
		}
	}
}
