/*
 * Resamples the entries of a MethodStream into a fixed number of evenly spaced points, blending
 * linear neighbours, then scales each by an integer factor and rounds it into the inherited
 * sessionLength array.
 */
using System;

namespace MivaFen.Uwp {
	internal class BookmarkSet : BookmarkOptions {
	    internal BookmarkSet(MethodStream keywordsSet, int handlerInstance, int wrapperCollection) : base(keywordsSet, handlerInstance, wrapperCollection) {
	        int lower;
	        int upper;
	        double floorPosition;
	        double position;
	        double lowValue;
	        double highValue;
	        double value;
	        for (int i = 0;i < handlerInstance; i++)
	        {
	            // Maps output i onto the source range 0..lineMap-1; with lineMap 4 and 3 outputs,
	            // i = 1 gives position 1.5, so entries 1 and 2 are blended half and half.
	            position = (double)i * (keywordsSet.lineMap - 1) / (handlerInstance - 1);
	            floorPosition = Math.Floor(position);
	            lower = (int) floorPosition;
	            upper = (int) Math.Ceiling(position);
	            if (lower == upper)
	            {
	                value = MethodStream.AttachAction(keywordsSet.PublishNetwork(lower));
	            }
	            else
	            {
	                lowValue = MethodStream.AttachAction(keywordsSet.PublishNetwork(lower));
	                highValue = MethodStream.AttachAction(keywordsSet.PublishNetwork(upper));
	                value = lowValue + (highValue - lowValue) * (position - floorPosition);
	            }
	            sessionLength[i] = (int) Math.Floor(value * wrapperCollection + 0.5);
	        }
	    }
	}
}
