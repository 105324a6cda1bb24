/*
 * Provides static conversions between four inputs, held in variables named cyan, magenta, yellow
 * and black, and three red, green and blue outputs. The byte overload inverts each input byte
 * against a constant and evaluates a per-channel polynomial with cross terms. It then scales by
 * the inverted fourth input, clamps and writes three bytes. The double overload sums weighted
 * products of the inputs and their inverses. NavigateXmlFile goes the other way, from three
 * doubles to four. No state is shared, and every coefficient and offset is read from the
 * PaneManagerContextEditor tables.
 */
using System.ComponentModel;
using System;
namespace MivaFen.Inspector
{
    /// <summary>
    /// Hidden from editor completion lists; every member is static, so the public constructor
    /// produces an object that holds nothing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class BitmapEditor
    {
        public BitmapEditor()
        {
        }

        /// <summary>
        /// Reads four bytes at offset and at three table offsets after it, and writes three bytes
        /// at destinationOffset and two table offsets after it. The caller must size both arrays
        /// for those positions.
        /// </summary>
        public static void OrderPartition(byte[] source, int offset, byte[] destination, int destinationOffset)
        {
            // Each input byte is subtracted from a constant, so a larger input byte gives a
            // smaller inverse term.
            double inverseCyan = PaneManagerContextEditor.SaveLine(1299161) - source[offset];
            double inverseMagenta = PaneManagerContextEditor.SaveLine(1299165) - source[offset + PaneManagerContextEditor.SaveLine(1299169)];
            double inverseYellow = PaneManagerContextEditor.SaveLine(1299173) - source[offset + PaneManagerContextEditor.SaveLine(1299177)];
            double inverseBlack = PaneManagerContextEditor.SaveLine(1299181) - source[offset + PaneManagerContextEditor.SaveLine(1299185)];
            // Each channel is a constant plus linear terms in the inverses plus products of pairs
            // of them. Red uses two such pair products, and green and blue use three each.
            double red = PaneManagerContextEditor.AttachDrive(1299189) + PaneManagerContextEditor.AttachDrive(1299197) * inverseCyan - PaneManagerContextEditor.AttachDrive(1299205) * inverseMagenta - PaneManagerContextEditor.AttachDrive(1299213) * inverseYellow + PaneManagerContextEditor.AttachDrive(1299221) * inverseCyan * inverseMagenta + PaneManagerContextEditor.AttachDrive(1299229) * inverseYellow * inverseCyan;
            double green = PaneManagerContextEditor.AttachDrive(1299237) - PaneManagerContextEditor.AttachDrive(1299245) * inverseCyan + PaneManagerContextEditor.AttachDrive(1299253) * inverseMagenta - PaneManagerContextEditor.AttachDrive(1299261) * inverseYellow + PaneManagerContextEditor.AttachDrive(1299269) * inverseCyan * inverseMagenta + PaneManagerContextEditor.AttachDrive(1299277) * inverseYellow * inverseCyan + PaneManagerContextEditor.AttachDrive(1299285) * inverseYellow * inverseMagenta;
            double blue = PaneManagerContextEditor.AttachDrive(1299293) - PaneManagerContextEditor.AttachDrive(1299301) * inverseCyan - PaneManagerContextEditor.AttachDrive(1299309) * inverseMagenta + PaneManagerContextEditor.AttachDrive(1299317) * inverseYellow + PaneManagerContextEditor.AttachDrive(1299325) * inverseCyan * inverseMagenta + PaneManagerContextEditor.AttachDrive(1299333) * inverseYellow * inverseCyan + PaneManagerContextEditor.AttachDrive(1299341) * inverseYellow * inverseMagenta;
            // The inverted fourth input scales the channel, which is then divided by one constant
            // and shifted by another before clamping; green and blue follow the same steps.
            red = red * inverseBlack / PaneManagerContextEditor.AttachDrive(1299349) + PaneManagerContextEditor.AttachDrive(1299357);
            // The upper and lower bounds are tested separately, so a value inside both passes
            // unchanged; the clamps keep the value within what the later byte cast is meant to
            // hold.
            if (red > PaneManagerContextEditor.AttachDrive(1299365))
            {
                red = PaneManagerContextEditor.AttachDrive(1299373);
            }
            if (red < PaneManagerContextEditor.AttachDrive(1299381))
            {
                red = PaneManagerContextEditor.AttachDrive(1299389);
            }
            green = green * inverseBlack / PaneManagerContextEditor.AttachDrive(1299397) + PaneManagerContextEditor.AttachDrive(1299405);
            if (green > PaneManagerContextEditor.AttachDrive(1299413))
            {
                green = PaneManagerContextEditor.AttachDrive(1299421);
            }
            if (green < PaneManagerContextEditor.AttachDrive(1299429))
            {
                green = PaneManagerContextEditor.AttachDrive(1299437);
            }
            blue = blue * inverseBlack / PaneManagerContextEditor.AttachDrive(1299445) + PaneManagerContextEditor.AttachDrive(1299453);
            if (blue > PaneManagerContextEditor.AttachDrive(1299461))
            {
                blue = PaneManagerContextEditor.AttachDrive(1299469);
            }
            if (blue < PaneManagerContextEditor.AttachDrive(1299477))
            {
                blue = PaneManagerContextEditor.AttachDrive(1299485);
            }
            // The cast truncates the fraction instead of rounding, so a channel of 200.9 is stored
            // as 200.
            destination[destinationOffset] = (byte)red;
            destination[destinationOffset + PaneManagerContextEditor.SaveLine(1299493)] = (byte)green;
            destination[destinationOffset + PaneManagerContextEditor.SaveLine(1299497)] = (byte)blue;
        }

        /// <summary>
        /// Whatever red, green and blue hold on entry is discarded by the first assignment below.
        /// Each later step forms a weight from the four inputs read at table offsets and adds
        /// constant multiples of it to some of the channels.
        /// </summary>
        public static void OrderPartition(double[] source, int offset, ref double red, ref double green, ref double blue)
        {
            double inverseCyan = PaneManagerContextEditor.AttachDrive(1299501) - source[offset];
            double inverseMagenta = PaneManagerContextEditor.AttachDrive(1299509) - source[offset + PaneManagerContextEditor.SaveLine(1299517)];
            double inverseYellow = PaneManagerContextEditor.AttachDrive(1299521) - source[offset + PaneManagerContextEditor.SaveLine(1299529)];
            double inverseBlack = PaneManagerContextEditor.AttachDrive(1299533) - source[offset + PaneManagerContextEditor.SaveLine(1299541)];
            // This weight is the product of all four inverses, and it seeds all three channels
            // with a coefficient of one.
            double weight = inverseCyan * inverseMagenta * inverseYellow * inverseBlack;
            blue = red = green = weight;
            // Each following weight replaces one or more inverse factors with the raw input at the
            // same position; a channel left out of a step gets nothing from that combination.
            weight = inverseCyan * inverseMagenta * inverseYellow * source[offset + PaneManagerContextEditor.SaveLine(1299545)];
            red = red + PaneManagerContextEditor.AttachDrive(1299549) * weight;
            green = green + PaneManagerContextEditor.AttachDrive(1299557) * weight;
            blue = blue + PaneManagerContextEditor.AttachDrive(1299565) * weight;
            weight = inverseCyan * inverseMagenta * source[offset + PaneManagerContextEditor.SaveLine(1299573)] * inverseBlack;
            // Red takes this weight with a coefficient of one, green takes a table multiple of it,
            // and blue takes none of it.
            red = red + weight;
            green = green + PaneManagerContextEditor.AttachDrive(1299577) * weight;
            weight = inverseCyan * inverseMagenta * source[offset + PaneManagerContextEditor.SaveLine(1299585)] * source[offset + PaneManagerContextEditor.SaveLine(1299589)];
            red = red + PaneManagerContextEditor.AttachDrive(1299593) * weight;
            green = green + PaneManagerContextEditor.AttachDrive(1299601) * weight;
            weight = inverseCyan * source[offset + PaneManagerContextEditor.SaveLine(1299609)] * inverseYellow * inverseBlack;
            red = red + PaneManagerContextEditor.AttachDrive(1299613) * weight;
            blue = blue + PaneManagerContextEditor.AttachDrive(1299621) * weight;
            weight = inverseCyan * source[offset + PaneManagerContextEditor.SaveLine(1299629)] * inverseYellow * source[offset + PaneManagerContextEditor.SaveLine(1299633)];
            red = red + PaneManagerContextEditor.AttachDrive(1299637) * weight;
            weight = inverseCyan * source[offset + PaneManagerContextEditor.SaveLine(1299645)] * source[offset + PaneManagerContextEditor.SaveLine(1299649)] * inverseBlack;
            red = red + PaneManagerContextEditor.AttachDrive(1299653) * weight;
            green = green + PaneManagerContextEditor.AttachDrive(1299661) * weight;
            blue = blue + PaneManagerContextEditor.AttachDrive(1299669) * weight;
            weight = inverseCyan * source[offset + PaneManagerContextEditor.SaveLine(1299677)] * source[offset + PaneManagerContextEditor.SaveLine(1299681)] * source[offset + PaneManagerContextEditor.SaveLine(1299685)];
            red = red + PaneManagerContextEditor.AttachDrive(1299689) * weight;
            weight = source[offset] * inverseMagenta * inverseYellow * inverseBlack;
            green = green + PaneManagerContextEditor.AttachDrive(1299697) * weight;
            blue = blue + PaneManagerContextEditor.AttachDrive(1299705) * weight;
            weight = source[offset] * inverseMagenta * inverseYellow * source[offset + PaneManagerContextEditor.SaveLine(1299713)];
            green = green + PaneManagerContextEditor.AttachDrive(1299717) * weight;
            blue = blue + PaneManagerContextEditor.AttachDrive(1299725) * weight;
            weight = source[offset] * inverseMagenta * source[offset + PaneManagerContextEditor.SaveLine(1299733)] * inverseBlack;
            green = green + PaneManagerContextEditor.AttachDrive(1299737) * weight;
            blue = blue + PaneManagerContextEditor.AttachDrive(1299745) * weight;
            weight = source[offset] * inverseMagenta * source[offset + PaneManagerContextEditor.SaveLine(1299753)] * source[offset + PaneManagerContextEditor.SaveLine(1299757)];
            green = green + PaneManagerContextEditor.AttachDrive(1299761) * weight;
            weight = source[offset] * source[offset + PaneManagerContextEditor.SaveLine(1299769)] * inverseYellow * inverseBlack;
            red = red + PaneManagerContextEditor.AttachDrive(1299773) * weight;
            green = green + PaneManagerContextEditor.AttachDrive(1299781) * weight;
            blue = blue + PaneManagerContextEditor.AttachDrive(1299789) * weight;
            weight = source[offset] * source[offset + PaneManagerContextEditor.SaveLine(1299797)] * inverseYellow * source[offset + PaneManagerContextEditor.SaveLine(1299801)];
            blue = blue + PaneManagerContextEditor.AttachDrive(1299805) * weight;
            weight = source[offset] * source[offset + PaneManagerContextEditor.SaveLine(1299813)] * source[offset + PaneManagerContextEditor.SaveLine(1299817)] * inverseBlack;
            red = red + PaneManagerContextEditor.AttachDrive(1299821) * weight;
            green = green + PaneManagerContextEditor.AttachDrive(1299829) * weight;
            blue = blue + PaneManagerContextEditor.AttachDrive(1299837) * weight;
        }

        /// <summary>
        /// Derives four outputs from three inputs. When all three inputs equal their table
        /// constants, fixed values are used; otherwise black comes from the largest input and each
        /// of the other three is rescaled against it.
        /// </summary>
        internal static void NavigateXmlFile(double red, double green, double blue, out double cyan, out double magenta, out double yellow, out double black)
        {
            // The flag is an int so that the else branch can take a value from the table; it is
            // tested through a byte cast below.
            int isBlack;
            if (red == PaneManagerContextEditor.AttachDrive(1299845) && green == PaneManagerContextEditor.AttachDrive(1299853))
                isBlack = blue == PaneManagerContextEditor.AttachDrive(1299861) ? 1 : 0;
            else
                isBlack = PaneManagerContextEditor.SaveLine(1299869);
            if ((byte)isBlack != 0)
            {
                double shared;
                // The chained assignment gives cyan, magenta and yellow the same constant and sets
                // black separately, so this case never reaches the divisions below.
                yellow = shared = PaneManagerContextEditor.AttachDrive(1299873);
                magenta = shared = shared;
                cyan = shared;
                black = PaneManagerContextEditor.AttachDrive(1299881);
            }
            else
            {
                // Only the largest input sets black, as the constant minus that maximum; for
                // inputs 0.2, 0.5 and 0.4, the 0.5 decides it.
                black = PaneManagerContextEditor.AttachDrive(1299889) - Math.Max(red, Math.Max(green, blue));
                // Each output removes black from its own channel and divides by the constant minus
                // black; magenta and yellow use the same form with green and blue.
                cyan = (PaneManagerContextEditor.AttachDrive(1299897) - red - black) / (PaneManagerContextEditor.AttachDrive(1299905) - black);
                magenta = (PaneManagerContextEditor.AttachDrive(1299913) - green - black) / (PaneManagerContextEditor.AttachDrive(1299921) - black);
                yellow = (PaneManagerContextEditor.AttachDrive(1299929) - blue - black) / (PaneManagerContextEditor.AttachDrive(1299937) - black);
            }
        }
    }
}
