/*
 * Turns a page dictionary into a form XObject so that the whole page can be drawn as one object.
 * The constructor gives the stream a fresh name and then calls InitializeFromPage. That method
 * gathers the page's one or more content streams, copies the page's Group and Resources, and
 * derives BBox, Matrix and two size entries from the crop box and the page rotation. Width and
 * Height read those size entries back, so they describe the page as it looks after rotation.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Graphics;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents PDF content object.
	/// </summary>
	public class PdfPageContent : PdfFormXObject
	{       
		private PdfSeparationInfo separationInfo;
		
        internal PdfPageContent(PdfCosDictionary pageDictionary) :
            base(new PdfCosStream())
        {
            // A new GUID, formatted and upper-cased, makes the Name unique for each instance built
            // from a page.
            var guid = Guid.NewGuid().ToString(FileCollection.DetachQueue(71931)).ToUpper();
            ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            ContentStreamContainer[PdfNames.Name] = new PdfCosName(FileCollection.DetachQueue(72038) + guid);
            InitializeFromPage(pageDictionary);
        }

        private void InitializeFromPage(PdfCosDictionary pageDictionary)
        {
            PdfCosArray contentArray = null;

            // Contents may be a single stream or an array of streams, so both shapes are put into
            // one array before they are handled.
            PdfCosStream cosContent = pageDictionary[PdfNames.Contents] as PdfCosStream;

            if (cosContent == null)
            {
                contentArray = pageDictionary[PdfNames.Contents] as PdfCosArray;

                // A page with neither shape gets one empty stream, so the code below always has at
                // least one element.
                if (contentArray == null)
                {
                    // create empty content stream if it is not present
                    PdfCosStream contentStreamTemp = new PdfCosStream();
                    contentStreamTemp.InternalStream = new PdfBlockStream();

                    contentArray = new PdfCosArray();
                    contentArray.Add(contentStreamTemp);
                }
            }
            else
            {
                contentArray = new PdfCosArray();
                contentArray.Add(cosContent);
            }

            PdfCosArray mediaBoxArray = pageDictionary[PdfNames.MediaBox] as PdfCosArray;

            PdfCosArray cropBoxArray = pageDictionary[PdfNames.CropBox] as PdfCosArray;

            // Without a CropBox the MediaBox is used, so the crop box values below come from
            // whichever box the page has.
            if (cropBoxArray == null)
            {
                cropBoxArray = mediaBoxArray;
            }

            PdfCosStream contentStream = ContentStreamContainer as PdfCosStream;

            contentStream[PdfNames.Type] = PdfNames.XObject;
            contentStream[PdfNames.Subtype] = PdfNames.Form;
            contentStream[PdfNames.BBox] = cropBoxArray;

            // Group is copied as found, even when the page has none. Resources are copied below
            // only when they are a dictionary.
            contentStream[PdfNames.Group] = pageDictionary[PdfNames.Group];

            // When there are several streams, the decoded data of each is joined into a new stream
            // with a space between them, so that the last token of one stream and the first of the
            // next stay apart. Elements that are not streams are skipped.
            if (contentArray.Length > 1)
            {
                contentStream.InternalStream = new PdfBlockStream();

                for (int i = 0; i < contentArray.Length; i++)
                {
                    cosContent = contentArray[i] as PdfCosStream;

                    if (cosContent != null)
                    {
                        cosContent.DecodedStream.WriteTo(contentStream.InternalStream);
                        contentStream.InternalStream.WriteByte((byte)' ');
                    }
                }

                // Because the joined data was decoded, it is passed through BuildActivity and the
                // stream is then marked FlateDecode.
                contentStream.InternalStream =  MivaFen.Core.Filters.Filter.BuildActivity(contentStream.InternalStream);
                contentStream[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                // A single stream's raw data is reused without decoding, so its own Filter entry
                // must go with it.
                contentStream.InternalStream = (contentArray[0] as PdfCosStream).InternalStream;
                contentStream[PdfNames.Filter] = (contentArray[0] as PdfCosStream)[PdfNames.Filter];
            }

            PdfCosDictionary cosResources = pageDictionary[PdfNames.Resources] as PdfCosDictionary;

            if (cosResources != null)
            {
                contentStream[PdfNames.Resources] = cosResources;
            }

            double x1 = cropBoxArray.GetElementAsNumber(0);
            double y1 = cropBoxArray.GetElementAsNumber(1);
            double x2 = cropBoxArray.GetElementAsNumber(2);
            double y2 = cropBoxArray.GetElementAsNumber(3);

            double[] bboxArray = new double[4];

            double[] matrix = null;

            bboxArray[0] = x1;
            bboxArray[1] = y1;
            bboxArray[2] = x2;
            bboxArray[3] = y2;

            // The rotation is read with 0 as the second argument and then brought into 0–359. For
            // example, -90 % 360 is -90, and adding 360 gives 270. Likewise 450 becomes 90.
            int rotateAngle = pageDictionary.OrderStub(FileCollection.DetachQueue(71943), 0);

            rotateAngle %= 360;

            if (rotateAngle < 0)
            {
                rotateAngle += 360;
            }

            // Each case maps the crop box onto a box that starts at the origin. For example, with
            // crop box [0 0 612 792] and a 90 degree rotation, width is 792, height is 612 and
            // matrix is [0 -1 1 0 0 612]. Since x' = y - y1 and y' = x2 - x, corner (0,0) goes to
            // (0,612) and corner (612,792) goes to (792,0). Angles other than these four set no
            // size entries and leave matrix null.
            switch (rotateAngle)
            {
                // 90 page rotation transformation
                case 90:
                    contentStream[FileCollection.DetachQueue(71958)] = new Core.Cos.PdfCosNumber(Math.Abs(y2 - y1));
                    contentStream[FileCollection.DetachQueue(71997)] = new Core.Cos.PdfCosNumber(Math.Abs(x2 - x1));
                    matrix = new double[] { 0, -1, 1, 0, -y1, x2 };
                    break;

                // 180 page rotation transformation
                case 180:
                    contentStream[FileCollection.DetachQueue(71958)] = new Core.Cos.PdfCosNumber(Math.Abs(x2 - x1));
                    contentStream[FileCollection.DetachQueue(71997)] = new Core.Cos.PdfCosNumber(Math.Abs(y2 - y1));
                    matrix = new double[] { -1, 0, 0, -1, x2, y2 };
                    break;

                // 270 page rotation transformation
                case 270:
                    contentStream[FileCollection.DetachQueue(71958)] = new Core.Cos.PdfCosNumber(Math.Abs(y2 - y1));
                    contentStream[FileCollection.DetachQueue(71997)] = new Core.Cos.PdfCosNumber(Math.Abs(x2 - x1));
                    matrix = new double[] { 0, 1, -1, 0, y2, -x1 };
                    break;

                // identical transformation
                case 0:
                    // set new dimensions
                    contentStream[FileCollection.DetachQueue(71958)] = new Core.Cos.PdfCosNumber(Math.Abs(x2 - x1));
                    contentStream[FileCollection.DetachQueue(71997)] = new Core.Cos.PdfCosNumber(Math.Abs(y2 - y1));
                    // For example, crop box [10 20 110 220] gives width 100, height 200 and a
                    // shift of (-10,-20), so its lower-left corner lands on the origin.
                    matrix = new double[] { 1, 0, 0, 1, -x1, -y1 };
                    break;
            }

            // This replaces the BBox set earlier with a new array built from the crop box numbers.
            contentStream[PdfNames.BBox] = new PdfCosArray(bboxArray);
            contentStream[PdfNames.Matrix] = new PdfCosArray(matrix);
        }

		/// <summary>
		/// Reads the width entry that InitializeFromPage writes for the handled rotations, with 0.0
		/// as the second argument.
		/// </summary>
		public override double Width
		{
			get
			{
                return contentStreamContainer.UnregisterAddin(FileCollection.DetachQueue(71958), 0.0);
			}
		}
		
		/// <summary>
		/// Reads the height entry in the same way. For 90 and 270 degrees it holds the crop box
		/// width.
		/// </summary>
		public override double Height
        {
			get
			{
                return contentStreamContainer.UnregisterAddin(FileCollection.DetachQueue(71997), 0.0);
			}
		}
		
		/// <summary>
		/// The constructor does not set this value; only code in this assembly can assign it.
		/// </summary>
		public PdfSeparationInfo SeparationInfo
		{
			get
			{
				return separationInfo;
			}
			internal set
			{
				separationInfo = value;
			}
		}
    }
}
