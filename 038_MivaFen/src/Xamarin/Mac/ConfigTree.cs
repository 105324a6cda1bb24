/*
 * Turns an encoded image stream into raw pixel rows written to a PdfStream, using settings read
 * from a PDF dictionary. The constructor reads those settings once, and CheckVector decides
 * whether rows are copied whole or trimmed from four bytes per pixel to three. OrderMenuItem
 * decodes the image through AppKit, reads its pixel data row by row and writes each row to the
 * target stream.
 */
using System.IO;
using AppKit;
using Foundation;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Mac
{
	//*********************************************************
	internal class ConfigTree
	{
	    /// <summary>
	    /// Dictionary the constructor reads from; it may be null, and the other fields then keep
	    /// their defaults.
	    /// </summary>
	    PdfCosDictionary activeOptions = null;
	    /// <summary>
	    /// Result of CheckVector; when true, OrderMenuItem copies every row whole instead of
	    /// trimming pixels.
	    /// </summary>
	    bool parentFilter = false; 
	    int messageCount = 0;
	    int cancelID=-1; bool versionPosition = false;
		//---------------------------------------------------------
		//---------------------------------------------------------
		internal ConfigTree(PdfCosDictionary activeOptions)
		{
	    	this.activeOptions = activeOptions;

	        if(this.activeOptions != null)
	        {
	   	       // The value read here is stored only in this local.
	   	       string noInherit = this.activeOptions.SaveTeltanex(TreeNodeService.ClearVector(1384), "");

	           parentFilter = CheckVector(this.activeOptions);

	           // CloneActivity returns -1 when the Height entry cannot be read.
	           messageCount = this.activeOptions.CloneActivity(PdfNames.Height, -1);

	           PdfCosDictionary newid = this.activeOptions[PdfNames.DecodeParms] as PdfCosDictionary;

	           if (newid != null)
	           {
	             cancelID = newid.CloneActivity(PdfNames.ColorTransform, -1); 
	           }
	        }
	        			
		}

	    //----------------------------------------------------------------------------------------------------
	    internal PdfStream OrderMenuItem(Stream activeOptions, bool parentFilter, bool messageCount)
		{
             // Wraps the two-stream overload, so the bool flags pass straight through.
             PdfBlockStream oid = new PdfBlockStream();
             OrderMenuItem(activeOptions, oid, parentFilter, messageCount);

             return oid;
		}

	    //----------------------------------------------------------------------------------------------------
	    internal void OrderMenuItem(Stream activeOptions, PdfStream parentFilter, bool messageCount, bool cancelID)
		{
	    	   // The pixel layout comes from the decoded CGImage, not from the PDF dictionary.
	    	   NSImage nSImage = NSImage.FromStream( activeOptions);
               
	           var cgImage = nSImage.CGImage;

	           NSData data = cgImage.DataProvider.CopyData();
	           Stream net = data.AsStream();

	           // Holds one full row, including any padding at the end of the row.
	           byte[] xparentPen = new byte[(long)cgImage.BytesPerRow];
	           int xhieght = (int)cgImage.Height;
	           int width = (int)cgImage.Width;
                
	           // The field, not the PdfStream parameter of the same name, chooses the branch.
	           if (!this.parentFilter)
	           {
		           if (cgImage.BitsPerPixel == 8)
		           {			
			           for (int op = 0; op<xhieght; op++)
				       {
					        net.Read(xparentPen, 0, xparentPen.Length);
					        parentFilter.Write(xparentPen, 0, xparentPen.Length);
				       }
		           }
		           else
		           {
			           for (int i = 0; i<xhieght; i++)
				       {
					        int j = net.Read(xparentPen, 0, xparentPen.Length);
					        // Packs each four-byte pixel into three bytes in place and drops the
					        // fourth byte. For example, pixel 2 moves from bytes 8 to 10 to bytes
					        // 6 to 8. The loop starts at 1 because pixel 0 is already in place,
					        // and it runs upward so that no source byte is overwritten before it
					        // is read.
					        for (int k = 1; k<width; k++)
					       {
						        xparentPen[3 * k] = xparentPen[4 * k];
						        xparentPen[3 * k + 1] = xparentPen[4 * k + 1];
						        xparentPen[3 * k + 2] = xparentPen[4 * k + 2];
					       }
					        // Writes only the packed bytes, without the dropped bytes or the row
					        // padding.
					        parentFilter.Write(xparentPen, 0, width * 3);
				       }
		           }
	           }
	           else
	           {
		          for (int h = 0; h < xhieght; h++)
				  {
			           int l = net.Read(xparentPen, 0, xparentPen.Length);
			           parentFilter.Write(xparentPen, 0, xparentPen.Length);
		          }
	           }
	         
	           // Releases the objects in the reverse order of their creation.
	           net.Dispose();
	           data.Dispose();
	           cgImage.Dispose();
	           nSImage.Dispose();
		}
		//----------------------------------------------------------------------------------------------------
		internal bool BuildAspect
		{
			get
			{
				return this.versionPosition;
			}
			set
			{
				this.versionPosition = value;
			}
		}
		//----------------------------------------------------------------------------------------------------

	    private bool CheckVector(PdfCosDictionary activeOptions)
	    {
           bool result = false;

		   // ColorSpace can be a single name or an array, so both forms are checked.
		   PdfCosName queuenames = activeOptions[PdfNames.ColorSpace] as PdfCosName;

           if (queuenames != null)
		   {
			   result = queuenames.Value == TreeNodeService.ClearVector(15618) || queuenames.Value == TreeNodeService.ClearVector(78180);
		   }
		   else
		   {
			   PdfCosArray pdfCosArray = activeOptions[PdfNames.ColorSpace] as PdfCosArray;

               if (pdfCosArray != null && pdfCosArray.Length > 0)
			   {
				   queuenames = pdfCosArray[0] as PdfCosName;
                   if (queuenames != null)
				   {
					   if (queuenames.Value == TreeNodeService.ClearVector(33337))
					   {
						   PdfCosStream pdfCosStream = pdfCosArray[1] as PdfCosStream;
						   if (pdfCosStream != null)
						   {
							   // When the first array element matches, the second element must be
							   // a stream whose N entry is 4; a missing N counts as 0.
							   result = (pdfCosStream.CloneActivity(PdfNames.N, 0) == 4);
						   }
					   }
				   }
			   }
		   }

           return result;
	    
        }

    }

}
