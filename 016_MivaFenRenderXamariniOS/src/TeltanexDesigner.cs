/*
 * Spreads an integer span over a number of steps using only integer arithmetic, carrying the
 * division's leftover in an error term. AttachControl moves one step forward and UncheckImage
 * undoes it. HideView and ReduceOptions shift the error by one denominator.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS;

internal class TeltanexDesigner
{
    private int denominator;
    private int step;
    private int remainder;

    private int error;

    private int current;

    internal TeltanexDesigner()
    {
    }

    internal TeltanexDesigner(int start, int end, int count)
    {
        // Calculate integer fractional values
        this.denominator = count > 0 ? count : 1;
        this.step = (end - start)/this.denominator;
        this.remainder = (end - start)%this.denominator;

        // Calculate initial error
        error = this.remainder;
        current = start;

        // A remainder of zero or less becomes positive by borrowing one from step, so 0 to 8 in 4
        // steps gives step 1 and remainder 4.
        if (error <= 0)
        {
            error += count;
            this.remainder += count;
            this.step--;
        }

        // Only this constructor lowers the error by count, so 0 to 10 in 4 steps starts at -2
        // instead of 2.
        error -= count;
    }

    internal TeltanexDesigner(int total, int count)
    {
        // Calculate integer fractional values
        this.denominator = count <= 0 ? 1 : count;
        this.step = total/this.denominator;
        remainder = total%this.denominator;

        // Calculate initial error
        error = remainder;
        current = 0;

        if (error <= 0)
        {
            error += count;
            remainder += count;
            this.step--;
        }
    }

    internal int ShowAssembly
    {
        get { return step; }
    }

    internal int BatchBuildActivator
    {
        get { return remainder; }
    }

    internal int EnableComponent
    {
        get { return error; }
    }

    internal int ChangeIcon
    {
        get { return current; }
    }

    /// <summary>
    /// Adds step, plus one more whenever the error turns positive, so 0 to 10 in 4 steps visits 2,
    /// 5, 7 and 10. The given instance is changed and returned.
    /// </summary>
    public static TeltanexDesigner AttachControl(TeltanexDesigner designer)
    {
        designer.error += designer.remainder;
        designer.current += designer.step;

        if (designer.error > 0)
        {
            designer.error -= designer.denominator;
            designer.current++;
        }

        return designer;
    }

    public static TeltanexDesigner UncheckImage(TeltanexDesigner designer)
    {
        // Reverses the extra unit if the matching forward step took one. Example: from 5 with
        // error -2, this returns to 2 with error 0.
        if (designer.error <= designer.remainder - designer.denominator)
        {
            designer.error += designer.denominator;
            designer.current--;
        }

        designer.error -= designer.remainder;
        designer.current -= designer.step;

        return designer;
    }

    internal void HideView()
    {
        error -= denominator;
    }


    internal void ReduceOptions()
    {
        error += denominator;
    }
}
