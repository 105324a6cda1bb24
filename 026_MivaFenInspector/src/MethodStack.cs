/*
 * Converts three-component color values to RGB, either as bytes or as doubles, and keeps three
 * optional parameter arrays in a nested list structure held by the base class. The parameterless
 * constructor builds that structure. It adds a header entry and a fresh AddinHelper to the
 * underlying SolutionList, then stores a default array through EditBuilder. The three parameter
 * properties then read and write keyed slots in that AddinHelper container. AddAssembly and
 * CopyMethod share one formula and differ only in how the final value of each channel is written.
 * DisposeGroup wraps three components in a StoreScope bound to this instance.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Represents color.
    /// </summary>
    public class MethodStack : SolutionOptions
    {
        /// <summary>
        /// Creates instance from an existing array.
        /// </summary>
        /// <param name="cache">Underlying array.</param>
        internal MethodStack(SolutionList cache)
            : base(cache)
        {
            // This constructor takes the given list as it is and only sets addressAvailable. It
            // adds no entries, so the list must already hold the container that the parameter
            // properties index into.
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1301816);
        }

        /// <summary>
        /// Creates new instance.
        /// </summary>
        public MethodStack()
            : base(new SolutionList())
        {
            // Order matters here. The accessors fetch the container from this list by a looked-up
            // index, so both entries must be added before EditBuilder is assigned below, because
            // its setter reads the container back out of the list.
            OpenQueue.ExtractOutline(SelectionLoader.propStoreHeader);
            OpenQueue.ExtractOutline(new AddinHelper());
            // Both the array length and its contents come from PaneManagerContextEditor lookups.
            // ToggleDatabase fills the array in place before it goes to the setter, and the setter
            // checks that length again.
            double[] default_colors = new double[PaneManagerContextEditor.SaveLine(1301820)];
            PaneManagerContextEditor.ToggleDatabase(default_colors, 1301824);
            EditBuilder = default_colors;
            // Each constructor sets addressAvailable last, using its own looked-up value cast to
            // PaneLoader.
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1301849);
        }

        /// <summary>
        /// Provides access to color parts.
        /// </summary>
        internal SolutionList OpenQueue
        {
            get
            {
                // The as cast yields null instead of throwing when the base holds something other
                // than a SolutionList.
                return CloneMenuItem as SolutionList;
            }
        }

        /// <summary>
        /// Gets or sets the first parameter array.
        /// </summary>
        public double[] EditBuilder
        {
            get
            {
                double[] val = null;
                // The getter returns null when the childWindow slot is empty or holds something
                // other than a SolutionList. Otherwise the array comes from SavePage on the stored
                // list.
                AddinHelper col_container = OpenQueue[PaneManagerContextEditor.SaveLine(1301056)] as AddinHelper;
                SolutionList clr_space = col_container[SelectionLoader.childWindow] as SolutionList;
                if (clr_space != null)
                    val = clr_space.SavePage();
                return val;
            }
            set
            {
                // For a null value, the setter throws only if the looked-up value for the null
                // case is nonzero. For a non-null value, it compares the length against one
                // looked-up number, turns the result into 1 or 0, and throws when that equals a
                // second looked-up number. Nothing is stored when it throws.
                if ((value == null ? PaneManagerContextEditor.SaveLine(1301068) : ((value.Length == PaneManagerContextEditor.SaveLine(1301060) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1301064) ? 1 : 0)) != 0)
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(55343), IconConverterContextEditor.NavigateXmlFile(55364));

                AddinHelper col_container = OpenQueue[PaneManagerContextEditor.SaveLine(1301072)] as AddinHelper;
                // This setter wraps the value in a new SolutionList on every call and has no
                // separate null branch, unlike FreeView and FormatTeltanex.
                col_container[SelectionLoader.childWindow] = new SolutionList(value);
            }
        }

        /// <summary>
        /// Gets or sets the second parameter array.
        /// </summary>
        public double[] FreeView
        {
            get
            {
                double[] val = null;
                AddinHelper col_container = OpenQueue[PaneManagerContextEditor.SaveLine(1301076)] as AddinHelper;
                // This getter works like EditBuilder's, but it reads the pathCollection slot and
                // returns null when that slot was cleared.
                SolutionList clr_space = col_container[SelectionLoader.pathCollection] as SolutionList;
                if (clr_space != null)
                    val = clr_space.SavePage();
                return val;
            }
            set
            {
                if ((value == null ? PaneManagerContextEditor.SaveLine(1301088) : ((value.Length == PaneManagerContextEditor.SaveLine(1301080) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1301084) ? 1 : 0)) != 0)
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(55441), IconConverterContextEditor.NavigateXmlFile(55462));

                AddinHelper col_container = OpenQueue[PaneManagerContextEditor.SaveLine(1301092)] as AddinHelper;
                // When the value is null, the setter stores null in the slot, so the getter then
                // returns null instead of an empty array.
                if (value != null)
                    col_container[SelectionLoader.pathCollection] = new SolutionList(value);
                else
                    col_container[SelectionLoader.pathCollection] = null;
            }
        }

        /// <summary>
        /// Gets or sets the third parameter array.
        /// </summary>
        public double[] FormatTeltanex
        {
            get
            {
                double[] val = null;
                AddinHelper col_container = OpenQueue[PaneManagerContextEditor.SaveLine(1301096)] as AddinHelper;
                // This getter works like EditBuilder's, but it reads the lastOutput slot.
                SolutionList clr_space = col_container[SelectionLoader.lastOutput] as SolutionList;
                if (clr_space != null)
                    val = clr_space.SavePage();
                return val;
            }
            set
            {
                if ((value == null ? PaneManagerContextEditor.SaveLine(1301108) : ((value.Length == PaneManagerContextEditor.SaveLine(1301100) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1301104) ? 1 : 0)) != 0)
                    throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(57919), IconConverterContextEditor.NavigateXmlFile(57930));

                AddinHelper col_container = OpenQueue[PaneManagerContextEditor.SaveLine(1301112)] as AddinHelper;
                // A null value clears the lastOutput slot, the same way FreeView clears
                // pathCollection.
                if (value != null)
                    col_container[SelectionLoader.lastOutput] = new SolutionList(value);
                else
                    col_container[SelectionLoader.lastOutput] = null;
            }
        }

        /// <summary>
        /// Gets color model.
        /// </summary>
        public override int SelectMenuItem
        {
            get
            {
                // The model number is a fixed lookup on each call, not state stored on the
                // instance.
                return PaneManagerContextEditor.SaveLine(1301116);
            }
        }

        /// <summary>
        /// Gets backend.
        /// </summary>
        internal override PaneLoader DisableAssistant
        {
            get
            {
                // Each call returns a fresh lookup cast to PaneLoader. It is separate from the
                // addressAvailable field set in the constructors.
                return (PaneLoader)PaneManagerContextEditor.SaveLine(1301120);
            }
        }

        /// <summary>
        /// Converts a three-component value to RGB bytes.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void AddAssembly(double[] input, int inputOffset, byte[] output, int outputOffset, int extra)
        {
            // The three components are read at indices given by lookups.
            double first = input[PaneManagerContextEditor.SaveLine(1301124)];
            double second = input[PaneManagerContextEditor.SaveLine(1301128)];
            double third = input[PaneManagerContextEditor.SaveLine(1301132)];

            // fy comes from the first component by adding one constant and dividing by another. fx
            // and fz are fy shifted by the second and third components, each divided by a
            // constant. fx adds its shift and fz subtracts it, so a larger second component raises
            // fx and a larger third component lowers fz.
            double fy = (first + PaneManagerContextEditor.AttachDrive(1301136)) / PaneManagerContextEditor.AttachDrive(1301144);
            double fx = fy + second / PaneManagerContextEditor.AttachDrive(1301152);
            double fz = fy - third / PaneManagerContextEditor.AttachDrive(1301160);

            // At or above a looked-up threshold, each intermediate is cubed. Below the threshold,
            // it is mapped linearly with a looked-up slope and shift. For example, if fx = 0.5
            // meets the threshold, x = 0.125.
            double x = fx >= PaneManagerContextEditor.AttachDrive(1301168)
                ? fx * fx * fx
                : PaneManagerContextEditor.AttachDrive(1301176) * (fx - PaneManagerContextEditor.AttachDrive(1301184));
            double y = fy >= PaneManagerContextEditor.AttachDrive(1301192)
                ? fy * fy * fy
                : PaneManagerContextEditor.AttachDrive(1301200) * (fy - PaneManagerContextEditor.AttachDrive(1301208));
            double z = fz >= PaneManagerContextEditor.AttachDrive(1301216)
                ? fz * fz * fz
                : PaneManagerContextEditor.AttachDrive(1301224) * (fz - PaneManagerContextEditor.AttachDrive(1301232));

            // Each channel is a weighted sum of x, y and z times a scale factor, which amounts to
            // one row of a 3×3 matrix applied to the vector (x, y, z).
            double red = (PaneManagerContextEditor.AttachDrive(1301240) * x + PaneManagerContextEditor.AttachDrive(1301248) * y + PaneManagerContextEditor.AttachDrive(1301256) * z) * PaneManagerContextEditor.AttachDrive(1301264);
            double green = (PaneManagerContextEditor.AttachDrive(1301272) * x + PaneManagerContextEditor.AttachDrive(1301280) * y + PaneManagerContextEditor.AttachDrive(1301288) * z) * PaneManagerContextEditor.AttachDrive(1301296);
            double blue = (PaneManagerContextEditor.AttachDrive(1301304) * x + PaneManagerContextEditor.AttachDrive(1301312) * y + PaneManagerContextEditor.AttachDrive(1301320) * z) * PaneManagerContextEditor.AttachDrive(1301328);

            // Each channel is clamped. Below the lower bound it becomes one looked-up value, above
            // the upper bound it becomes another, and otherwise it stays unchanged. Math.Sqrt then
            // only sees values the clamp allows.
            double clampedRed = red < PaneManagerContextEditor.AttachDrive(1301336) ? PaneManagerContextEditor.AttachDrive(1301360) : red > PaneManagerContextEditor.AttachDrive(1301344) ? PaneManagerContextEditor.AttachDrive(1301352) : red;
            // The square root is scaled and offset, and then the cast to byte drops the fraction,
            // so 127.9 becomes 127.
            output[outputOffset] = (byte)(System.Math.Sqrt(clampedRed) * PaneManagerContextEditor.AttachDrive(1301368) + PaneManagerContextEditor.AttachDrive(1301376));

            double clampedGreen = green < PaneManagerContextEditor.AttachDrive(1301388) ? PaneManagerContextEditor.AttachDrive(1301412) : green > PaneManagerContextEditor.AttachDrive(1301396) ? PaneManagerContextEditor.AttachDrive(1301404) : green;
            // The green and blue bytes go at outputOffset plus looked-up offsets, so output needs
            // room past outputOffset for them. Otherwise the write throws
            // IndexOutOfRangeException.
            output[outputOffset + PaneManagerContextEditor.SaveLine(1301384)] = (byte)(System.Math.Sqrt(clampedGreen) * PaneManagerContextEditor.AttachDrive(1301420) + PaneManagerContextEditor.AttachDrive(1301428));

            double clampedBlue = blue < PaneManagerContextEditor.AttachDrive(1301440) ? PaneManagerContextEditor.AttachDrive(1301464) : blue > PaneManagerContextEditor.AttachDrive(1301448) ? PaneManagerContextEditor.AttachDrive(1301456) : blue;
            output[outputOffset + PaneManagerContextEditor.SaveLine(1301436)] = (byte)(System.Math.Sqrt(clampedBlue) * PaneManagerContextEditor.AttachDrive(1301472) + PaneManagerContextEditor.AttachDrive(1301480));
        }

        /// <summary>
        /// Converts a three-component value to RGB doubles.
        /// </summary>
        internal override void CopyMethod(double[] input, int inputOffset, double[] output, int outputOffset)
        {
            // CopyMethod repeats the steps of AddAssembly with its own lookup keys, so a change to
            // the formula in one method has to be mirrored in the other.
            double first = input[PaneManagerContextEditor.SaveLine(1301488)];
            double second = input[PaneManagerContextEditor.SaveLine(1301492)];
            double third = input[PaneManagerContextEditor.SaveLine(1301496)];

            double fy = (first + PaneManagerContextEditor.AttachDrive(1301500)) / PaneManagerContextEditor.AttachDrive(1301508);
            double fx = fy + second / PaneManagerContextEditor.AttachDrive(1301516);
            double fz = fy - third / PaneManagerContextEditor.AttachDrive(1301524);

            double x = fx >= PaneManagerContextEditor.AttachDrive(1301532)
                ? fx * fx * fx
                : PaneManagerContextEditor.AttachDrive(1301540) * (fx - PaneManagerContextEditor.AttachDrive(1301548));
            double y = fy >= PaneManagerContextEditor.AttachDrive(1301556)
                ? fy * fy * fy
                : PaneManagerContextEditor.AttachDrive(1301564) * (fy - PaneManagerContextEditor.AttachDrive(1301572));
            double z = fz >= PaneManagerContextEditor.AttachDrive(1301580)
                ? fz * fz * fz
                : PaneManagerContextEditor.AttachDrive(1301588) * (fz - PaneManagerContextEditor.AttachDrive(1301596));

            double red = (PaneManagerContextEditor.AttachDrive(1301604) * x + PaneManagerContextEditor.AttachDrive(1301612) * y + PaneManagerContextEditor.AttachDrive(1301620) * z) * PaneManagerContextEditor.AttachDrive(1301628);
            double green = (PaneManagerContextEditor.AttachDrive(1301636) * x + PaneManagerContextEditor.AttachDrive(1301644) * y + PaneManagerContextEditor.AttachDrive(1301652) * z) * PaneManagerContextEditor.AttachDrive(1301660);
            double blue = (PaneManagerContextEditor.AttachDrive(1301668) * x + PaneManagerContextEditor.AttachDrive(1301676) * y + PaneManagerContextEditor.AttachDrive(1301684) * z) * PaneManagerContextEditor.AttachDrive(1301692);

            double clampedRed = red < PaneManagerContextEditor.AttachDrive(1301700) ? PaneManagerContextEditor.AttachDrive(1301724) : red > PaneManagerContextEditor.AttachDrive(1301708) ? PaneManagerContextEditor.AttachDrive(1301716) : red;
            // In this method the square root of the clamped channel is written as a double
            // directly, with no scale, offset or byte cast.
            output[outputOffset] = System.Math.Sqrt(clampedRed);

            double clampedGreen = green < PaneManagerContextEditor.AttachDrive(1301736) ? PaneManagerContextEditor.AttachDrive(1301760) : green > PaneManagerContextEditor.AttachDrive(1301744) ? PaneManagerContextEditor.AttachDrive(1301752) : green;
            // The green and blue values land at outputOffset plus looked-up offsets, the same way
            // as in AddAssembly.
            output[outputOffset + PaneManagerContextEditor.SaveLine(1301732)] = System.Math.Sqrt(clampedGreen);

            double clampedBlue = blue < PaneManagerContextEditor.AttachDrive(1301772) ? PaneManagerContextEditor.AttachDrive(1301796) : blue > PaneManagerContextEditor.AttachDrive(1301780) ? PaneManagerContextEditor.AttachDrive(1301788) : blue;
            output[outputOffset + PaneManagerContextEditor.SaveLine(1301768)] = System.Math.Sqrt(clampedBlue);
        }

        /// <summary>
        /// Creates a color value of this color space from its components.
        /// </summary>
        internal override MenuType DisposeGroup(double[] components)
        {
            // The new StoreScope is tied to this instance, and its three properties take
            // components at looked-up indices. If components is too short, the read throws
            // IndexOutOfRangeException before anything is returned.
            StoreScope color = new StoreScope(this);
            color.DetachVector = components[PaneManagerContextEditor.SaveLine(1301804)];
            color.BuildBitmap = components[PaneManagerContextEditor.SaveLine(1301808)];
            color.CloneMenuItem = components[PaneManagerContextEditor.SaveLine(1301812)];
            return color;
        }
    }
}
