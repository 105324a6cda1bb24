/*
 * Turns a page dictionary into a form XObject that can be drawn elsewhere. The constructor names
 * the form and calls EditForm. EditForm collects the page's content streams into the form stream,
 * copies Group and Resources, and uses CropBox, or MediaBox when CropBox is missing, as BBox. It
 * also stores Width, Height and a Matrix that undo the page's Rotate value and move the box corner
 * to the origin. The Width and Height properties read those stored entries back.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfPageContent : PdfFormXObject
    {
		#region .ctor

        internal PdfPageContent(PdfCosDictionary cosPage)
            : base(new PdfCosStream())
        {
            // The "N" format gives 32 hex digits with no hyphens, so each form gets its own name,
            // prefixed with F below.
            string formName = Guid.NewGuid().ToString("N").ToUpper();

            this.ContentStreamContainer[PdfNames.Subtype] = PdfNames.Form;
            this.ContentStreamContainer[PdfNames.Name] = new PdfCosName("F" + formName);
            this.EditForm(cosPage);
        }

		#endregion .ctor

		#region methods

        private void EditForm(PdfCosDictionary cosPage)
        {
            PdfCosArray cosContentStreamArray = null;
            // Contents may be a single stream, an array of streams or absent, and each case
            // becomes an array so the merge step sees one shape.
            PdfCosStream cosContentStream = cosPage[PdfNames.Contents] as PdfCosStream;

            if (cosContentStream == null)
            {
                cosContentStreamArray = cosPage[PdfNames.Contents] as PdfCosArray;
                if (cosContentStreamArray == null)
                {
                    // When there are no usable Contents, an array with one new empty stream is
                    // built, so index 0 below exists.
                    cosContentStreamArray = new PdfCosArray();
                    var newcosContentStream = new PdfCosStream();
                    newcosContentStream.InternalStream = new PdfBlockStream();
                    cosContentStreamArray.Add(newcosContentStream);
                }
            }
            else
            {
                cosContentStreamArray = new PdfCosArray();
                cosContentStreamArray.Add(cosContentStream);
            }

            PdfCosArray mediaBox = cosPage[PdfNames.MediaBox] as PdfCosArray;
            PdfCosArray cropBox = cosPage[PdfNames.CropBox] as PdfCosArray;
            // A page without CropBox uses its MediaBox, as PDF defines.
            if (cropBox == null)
            {
                cropBox = mediaBox;
            }

            PdfCosStream resFormContainer = ContentStreamContainer as PdfCosStream;

            resFormContainer[PdfNames.Type] = PdfNames.XObject;
            resFormContainer[PdfNames.Subtype] = PdfNames.Form;
            resFormContainer[PdfNames.BBox] = cropBox;
            // Group is copied from the page, so the page's transparency group settings apply to
            // the form.
            resFormContainer[PdfNames.Group] = cosPage[PdfNames.Group];

            // With several streams, each decoded stream is appended followed by a space, so the
            // last token of one cannot run into the first of the next. Array elements that are not
            // streams are skipped. The buffer is then passed through Filter.BatchBuildTreeNode and
            // labelled FlateDecode.
            if (cosContentStreamArray.Length > 1)
            {
                resFormContainer.InternalStream = new PdfBlockStream();

                for (int i = 0; i < cosContentStreamArray.Length; i++)
                {
                    cosContentStream = cosContentStreamArray[i] as PdfCosStream;
                    if (cosContentStream != null)
                    {
                        cosContentStream.DecodedStream.WriteTo(resFormContainer.InternalStream);
                        resFormContainer.InternalStream.WriteByte((byte)' ');
                    }
                }

                resFormContainer.InternalStream = Core.Filters.Filter.BatchBuildTreeNode(resFormContainer.InternalStream);
                resFormContainer[PdfNames.Filter] = PdfNames.FlateDecode;
            }
            else
            {
                // A single stream's InternalStream is taken over without decoding, and its Filter
                // entry goes with it so readers decode it the same way.
                resFormContainer.InternalStream = (cosContentStreamArray[0] as PdfCosStream).InternalStream;
                resFormContainer[PdfNames.Filter] = (cosContentStreamArray[0] as PdfCosStream)[PdfNames.Filter];
            }

            // Resources are read only from the page dictionary itself.
            PdfCosDictionary cosWidgetResources = cosPage[PdfNames.Resources] as PdfCosDictionary;
            if (cosWidgetResources != null)
            {
                resFormContainer[PdfNames.Resources] = cosWidgetResources;
            }

            double cropBoxLowerLeftX = cropBox.GetElementAsNumber(0);
            double cropBoxLowerLeftY = cropBox.GetElementAsNumber(1);

            double cropBoxUpperRightX = cropBox.GetElementAsNumber(2);
            double cropBoxUpperRightY = cropBox.GetElementAsNumber(3);

            // BBox keeps the crop box coordinates unchanged, and the rotation and shift are
            // carried by Matrix instead.
            double[] bboxArray = new double[4];

            double[] array = null;

            bboxArray[0] = cropBoxLowerLeftX;
            bboxArray[1] = cropBoxLowerLeftY;
            bboxArray[2] = cropBoxUpperRightX;
            bboxArray[3] = cropBoxUpperRightY;

            // Rotate defaults to 0 and is reduced modulo 360. C# keeps the sign, so -90 stays -90
            // and 450 becomes 90, which is why each angle has two cases. A value that is not a
            // multiple of 90 matches no case, so Width and Height are not written.
            Int32 rotationAngle = cosPage.ListActivator(PdfNames.Rotate, 0) % 360;

            switch (rotationAngle)
            {
                // Width and height swap places. With crop [0 0 612 792], x' = y - 0 and y' = 612 -
                // x, so (0,0) maps to (0,612) and (612,792) maps to (792,0), filling 792 by 612.
                case 90:
                case -270:
                    resFormContainer["Width"] = new PdfCosNumber(Math.Abs(cropBoxUpperRightY - cropBoxLowerLeftY));
                    resFormContainer["Height"] = new PdfCosNumber(Math.Abs(cropBoxUpperRightX - cropBoxLowerLeftX));
                    array = new Double[] { 0, -1, 1, 0, -cropBoxLowerLeftY, cropBoxUpperRightX };
                    break;

                // With crop [0 0 612 792], x' = 612 - x and y' = 792 - y flip the box in place, so
                // (0,0) maps to (612,792).
                case 180:
                case -180:
                    resFormContainer["Width"] = new PdfCosNumber(Math.Abs(cropBoxUpperRightX - cropBoxLowerLeftX));
                    resFormContainer["Height"] = new PdfCosNumber(Math.Abs(cropBoxUpperRightY - cropBoxLowerLeftY));
                    array = new Double[] { -1, 0, 0, -1, cropBoxUpperRightX, cropBoxUpperRightY };
                    break;

                // With crop [0 0 612 792], x' = 792 - y and y' = x - 0, so (0,0) maps to (792,0)
                // and (612,792) maps to (0,612), filling 792 by 612.
                case 270:
                case -90:
                    resFormContainer["Width"] = new PdfCosNumber(Math.Abs(cropBoxUpperRightY - cropBoxLowerLeftY));
                    resFormContainer["Height"] = new PdfCosNumber(Math.Abs(cropBoxUpperRightX - cropBoxLowerLeftX));
                    array = new Double[] { 0, 1, -1, 0, cropBoxUpperRightY, -cropBoxLowerLeftX };
                    break;

                // Only a shift is needed: crop [10 20 110 220] moves to the origin and gives Width
                // 100 and Height 200.
                case 0:
                    resFormContainer["Width"] = new PdfCosNumber(Math.Abs(cropBoxUpperRightX - cropBoxLowerLeftX));
                    resFormContainer["Height"] = new PdfCosNumber(Math.Abs(cropBoxUpperRightY - cropBoxLowerLeftY));
                    array = new Double[] { 1, 0, 0, 1, -cropBoxLowerLeftX, -cropBoxLowerLeftY };
                    break;
            }

            resFormContainer[PdfNames.BBox] = new PdfCosArray(bboxArray);
            resFormContainer[PdfNames.Matrix] = new PdfCosArray(array);
        }

		#endregion methods

		#region properties

        /// <summary>
        /// Reports the rotated width written by EditForm, so a page with Rotate 90 reports its crop
        /// box height.
        /// </summary>
        public override double Width
        {
            get
            {
                return (contentStreamContainer.UpdateAssistant("Width", 0));
            }
        }

        public override double Height
        {
            get
            {
                return (contentStreamContainer.UpdateAssistant("Height", 0));
            }
        }

        private PdfSeparationInfo separationInfo;

        public PdfSeparationInfo SeparationInfo
        {
            get { return separationInfo; }
            internal set { separationInfo = value; }
        }

		#endregion properties
    }
}
