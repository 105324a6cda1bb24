/*
 * Builds a two-part configuration from a font and parameters, then applies it to a buffer.
 * OpenBookmark sets up the DeviceAttribute first and then the ProcessCollection, which is given
 * that attribute. EditForm wraps the collection, font and buffer in a TeltanexFactory and runs a
 * fixed sequence of ReferenceType steps on it and the buffer.
 */
using MivaFen.Graphics.Fonts;

namespace MivaFen.Win
{
    internal class ImageOptions
    {
        private ProcessCollection _lookupCollection;
        private DeviceAttribute _planAttribute;

        internal ImageOptions()
        {
            _planAttribute = new DeviceAttribute();
            _lookupCollection = new ProcessCollection();
        }

        internal static ImageOptions OpenBookmark(Graphics.Fonts.Otf.OtfFont font, ConfigDesigner parameters)
        {
            var plan = new ImageOptions();

            // When dataInstance is zero, neither setup step runs, and the freshly constructed,
            // empty instance is returned.
            if (parameters.dataInstance != 0)
            {
                // If ViewMethod fails, DisposeAspect is skipped. Either failure throws away the
                // partly set-up plan and returns a new, empty one.
                if (!plan._planAttribute.ViewMethod(font, parameters) || !plan._lookupCollection.DisposeAspect(font, plan._planAttribute))
                {
                    plan = new ImageOptions();
                }
            }

            return plan;
        }

	    internal delegate void LineSerializer(ImageOptions shapingPlan, Graphics.Fonts.Otf.OtfFont font, BookmarkSerializer shapingBuffer);

	    internal void EditForm(Graphics.Fonts.Otf.OtfFont font, BookmarkSerializer shapingBuffer)
	    {
		    var teltanexFactory = new TeltanexFactory(_lookupCollection, font, shapingBuffer);

			ReferenceType.JoinMethod(teltanexFactory);
			ReferenceType.OpenBookmark(shapingBuffer);
			ReferenceType.EditForm(shapingBuffer, font);
			ReferenceType.OrderOptions(shapingBuffer);
			ReferenceType.ViewMethod(shapingBuffer);

		    // The TestStub step runs only when its DeployActivator flag is set, and it sits
		    // between the two groups of ReferenceType calls.
		    if (_lookupCollection.TestStub.DeployActivator)
		    {
				_lookupCollection.TestStub.SearchStream(_lookupCollection, shapingBuffer, font);
		    }

		    ReferenceType.ConnectResource(teltanexFactory);
		    ReferenceType.DisconnectAssistant(teltanexFactory);
		    ReferenceType.DeployView(teltanexFactory);
		    ReferenceType.ReplaceMemory(shapingBuffer);

		    // This writes the factory's RegisterImage into the ImageOptions reached through
		    // JoinTemplate.AttachPlugin, which the code shown here does not tie to this instance.
		    teltanexFactory.JoinTemplate.AttachPlugin._planAttribute = teltanexFactory.RegisterImage;
	    }
    }
}
