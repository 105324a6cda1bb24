/*
 * Builds a text item from a stream. The constructor is private, so the static ViewConnection is
 * the only way to create one; it reads bytes from the stream and decodes them as ASCII into Text.
 * TestRegistry always reports ActivatorSet.fontInstance for this type.
 */
namespace MivaFen.View.Wpf
{
	using System.Text;
	using System.IO;

    internal class PartitionCollection : AssistantResolver
    {
        internal const int firstFont = 254;

		private string text;

        private PartitionCollection()
        {
            
        }

        public string Text
        {
			get
			{
				return this.text;
			}
			private set
			{
				this.text = value;
			}
        }

        internal override ActivatorSet TestRegistry
        {
            get
            {
                return ActivatorSet.fontInstance;
            }
        }

        internal static PartitionCollection ViewConnection(Stream stream)
        {
            PartitionCollection result = new PartitionCollection();
            result.BatchBuildSymbol(stream);
            return result;
        }

        private void BatchBuildSymbol(Stream stream)
        {
            byte[] pattern = MethodEditor.DisconnectOutline(stream, false);

            // When no bytes come back, Text stays null rather than empty.
            if (pattern != null)
            {
				this.Text = Encoding.ASCII.GetString(pattern);
            }
        }
    }
}
