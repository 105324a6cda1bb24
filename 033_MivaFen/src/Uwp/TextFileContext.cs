/*
 * Exposes a LineConverter read-only; only derived code can set it, and it is null until that code
 * does.
 */
namespace MivaFen.Uwp
{
	internal class TextFileContext
	{
		protected LineConverter currentHandler;

		public TextFileContext()
		{
		}

		internal LineConverter JoinComponent
		{
			get
			{
				return this.currentHandler;
			}
		}
	}
}
