/*
 * Integer stepper that spreads a distance over count equal steps without dividing on each step, in
 * the style of Bresenham. lift is the whole quotient, remainder the leftover, and error a running
 * accumulator that adds one extra unit whenever it turns positive. UpdateTreeNode steps forward
 * and LoadPath steps back, both changing and returning the same instance.
 */
namespace MivaFen.Render.Mono
{
    internal class ResourceToken
    {
        int steps, lift, remainder, error, current;

        internal ResourceToken()
        {
        } //Constructor

        /// <summary>
        /// C# division truncates toward zero, so a non-positive remainder is raised by count and
        /// lift lowered by one, keeping remainder positive. Example with start 0, end 10 and count
        /// 4: lift 2, remainder 2, error ends at −2, and the steps then give 2, 5, 7, 10.
        /// </summary>
        internal ResourceToken(int start, int end, int count)
        {
            this.steps = count <= 0 ? 1 : count;
            this.lift = (end - start) / this.steps;
            this.remainder = (end - start) % this.steps;
            this.error = this.remainder;
            this.current = start;
            if (this.error <= 0)
            {
                this.error += count;
                this.remainder += count;
                this.lift--;
            } //end if 
            this.error -= count;
        } //Constructor

        /// <summary>
        /// Starts current at 0 and, unlike the other constructor, leaves error without the final
        /// subtraction of count.
        /// </summary>
        internal ResourceToken(int value, int count)
        {
            this.steps = count <= 0 ? 1 : count;
            this.lift = value / this.steps;
            this.remainder = value % this.steps;
            this.error = this.remainder;
            this.current = 0;
            if (this.error <= 0)
            {
                this.error += count;
                this.remainder += count;
                this.lift--;
            } //end if 
        } //Constructor

        internal int SearchTemplate
        {
            get
            {
                return this.lift;
            } //end method 
        } //end method 

        internal int ClearBitmap
        {
            get
            {
                return this.remainder;
            } //end method 
        } //end method 

        internal int FindContext
        {
            get
            {
                return this.error;
            } //end method 
        } //end method 

        internal int EnablePath
        {
            get
            {
                return this.current;
            } //end method 
        } //end method 

        /// <summary>
        /// Adds remainder to error on each step; when error becomes positive, one extra unit is
        /// added to current and steps is taken back off error.
        /// </summary>
        public static ResourceToken UpdateTreeNode(ResourceToken token)
        {
            token.error += token.remainder;
            token.current += token.lift;
            if (token.error > 0)
            {
                token.error -= token.steps;
                token.current++;
            } //end if 
            return token;
        } //end method 

        /// <summary>
        /// Steps current back by lift, taking one extra unit back when error plus steps is at most
        /// remainder.
        /// </summary>
        public static ResourceToken LoadPath(ResourceToken token)
        {
            if (token.error + token.steps <= token.remainder)
            {
                token.error += token.steps;
                token.current--;
            } //end if 
            token.error -= token.remainder;
            token.current -= token.lift;
            return token;
        } //end method 

        internal void ListOutline()
        {
            this.error -= steps;
        } //end method 

        internal void RemoveFunction()
        {
            this.error += steps;
        } //end method 
    } //Class
}
