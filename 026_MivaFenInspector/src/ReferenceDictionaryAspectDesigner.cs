/*
 * Turns an image's components into a byte stream with a signature, a header and pixel rows. The
 * public entry firstContainer checks the first component, then picks a writer. If there are enough
 * components and the first three agree on Join, ToggleResource and ReduceAspect, WriteColorBitmap
 * interleaves all three. Otherwise WriteGrayscaleBitmap writes the first component alone. Both
 * writers call WriteSignature first, then write size fields built from width and height, fixed
 * bytes, a per-component shift, and rows of clamped samples with padding after each row. The only
 * shared state is the static log, used to report components whose ReduceAspect exceeds a
 * threshold.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
    static class ReferenceDictionaryAspectDesigner
    {

        /// <summary>
        /// Created once when the class is first used, from a BuildDomain string, and shared by
        /// every call to both writers.
        /// </summary>
        static readonly AddinAspectDesigner log = new AddinAspectDesigner(ImageOptionsAspectDesigner.BuildDomain(794790));


        /// <summary>
        /// Validates first, then picks exactly one writer, so each call produces one complete
        /// stream or throws before writing anything.
        /// </summary>
        public static void firstContainer(
            ActivatorOptionsAspectDesigner image, Stream output)
        {

            // Index access into this ReadOnlyCollection throws ArgumentOutOfRangeException if the
            // requested index is past the end, before anything reaches output.
            ReadOnlyCollection<NetworkInfoAspectDesigner> components = image.ToggleResource;
            NetworkInfoAspectDesigner first = components[PaneScopeAspectDesigner.HideSolution(2974237)];

            // Rejecting a first component whose ReduceAspect is below the threshold happens before
            // WriteSignature, so a J2kException leaves the output stream untouched.
            if (first.ReduceAspect < PaneScopeAspectDesigner.HideSolution(2974241))
            {
                throw new BitMiracle.Jpeg2k.J2kException(
                    string.Format(ImageOptionsAspectDesigner.BuildDomain(794349),
                    first.ReduceAspect));
            }


            // The colour path needs at least the HideSolution count of components. If any of the
            // three equality tests fails, control falls through to the grayscale writer, and
            // components beyond the first are ignored.
            if (components.Count >= PaneScopeAspectDesigner.HideSolution(2974245))
            {
                NetworkInfoAspectDesigner second = components[PaneScopeAspectDesigner.HideSolution(2974249)];
                NetworkInfoAspectDesigner third = components[PaneScopeAspectDesigner.HideSolution(2974253)];
                // All three components must match pairwise in Join, then ToggleResource, then
                // ReduceAspect; equality between first and third follows by chaining through
                // second.
                if ((first.Join == second.Join) && (second.Join == third.Join))
                {
                    if ((first.ToggleResource == second.ToggleResource) &&
                        (second.ToggleResource == third.ToggleResource))
                    {
                        if ((first.ReduceAspect == second.ReduceAspect) &&
                            (second.ReduceAspect == third.ReduceAspect))
                        {
                            // Returning here keeps the grayscale writer below from also appending
                            // to the same stream.
                            WriteColorBitmap(output, first, second, third);
                            return;
                        }
                    }
                }
            }

            WriteGrayscaleBitmap(output, first);

        }

        /// <summary>
        /// Writes one component as single-byte samples. After the signature, all header bytes are
        /// derived from width, height and HideSolution values, then a table of level entries, then
        /// the rows; the order of the WriteByte calls is the file layout, so moving any call shifts
        /// every later field.
        /// </summary>
        static void WriteGrayscaleBitmap(Stream output, NetworkInfoAspectDesigner component)
        {
            // Every size and offset calculation below uses only these two values; for example,
            // width 10 and height 3 give a product term of 30.
            int width = component.OrderPackage;
            int height = component.Publish;

            // The signature must come before every header byte, because each later field is
            // positioned by the bytes written before it.
            WriteSignature(output);


            // This and the following calls split one total across four bytes by shifting and
            // masking it. The total is height*width plus two fixed terms plus height*(width %
            // divisor), the per-row remainder term; with width 10 and height 3 that is 30 plus the
            // fixed terms plus 3*(10 % divisor).
            output.WriteByte
                ((byte)((height * width + PaneScopeAspectDesigner.HideSolution(2974257) + PaneScopeAspectDesigner.HideSolution(2974261) + height * (width % PaneScopeAspectDesigner.HideSolution(2974265))) &
                        PaneScopeAspectDesigner.HideSolution(2974269)));

            output.WriteByte
                ((byte)((height * width + PaneScopeAspectDesigner.HideSolution(2974273) + PaneScopeAspectDesigner.HideSolution(2974277) + height * (width % PaneScopeAspectDesigner.HideSolution(2974281))) >>
                        PaneScopeAspectDesigner.HideSolution(2974285) & PaneScopeAspectDesigner.HideSolution(2974289)));

            output.WriteByte
                ((byte)((height * width + PaneScopeAspectDesigner.HideSolution(2974293) + PaneScopeAspectDesigner.HideSolution(2974297) + height * (width % PaneScopeAspectDesigner.HideSolution(2974301))) >>
                        PaneScopeAspectDesigner.HideSolution(2974305) & PaneScopeAspectDesigner.HideSolution(2974309)));

            output.WriteByte
                ((byte)((height * width + PaneScopeAspectDesigner.HideSolution(2974313) + PaneScopeAspectDesigner.HideSolution(2974317) + width * (width % PaneScopeAspectDesigner.HideSolution(2974321))) >>
                        PaneScopeAspectDesigner.HideSolution(2974325) & PaneScopeAspectDesigner.HideSolution(2974329)));

            // Twelve fixed bytes follow. Each HideSolution result is cast to byte, which keeps
            // only the low eight bits in the default unchecked context.
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974333));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974337));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974341));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974345));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974349));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974353));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974357));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974361));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974365));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974369));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974373));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974377));


            // The width is spread over four bytes by masking the low part and then shifting right
            // before masking the higher parts, so any int width is carried whole.
            output.WriteByte((byte)(width & PaneScopeAspectDesigner.HideSolution(2974381)));
            output.WriteByte((byte)((width >> PaneScopeAspectDesigner.HideSolution(2974385)) & PaneScopeAspectDesigner.HideSolution(2974389)));
            output.WriteByte((byte)((width >> PaneScopeAspectDesigner.HideSolution(2974393)) & PaneScopeAspectDesigner.HideSolution(2974397)));
            output.WriteByte((byte)((width >> PaneScopeAspectDesigner.HideSolution(2974401)) & PaneScopeAspectDesigner.HideSolution(2974405)));

            // The height uses the same four-byte shift-and-mask layout as the width just above.
            output.WriteByte((byte)(height & PaneScopeAspectDesigner.HideSolution(2974409)));
            output.WriteByte((byte)((height >> PaneScopeAspectDesigner.HideSolution(2974413)) & PaneScopeAspectDesigner.HideSolution(2974417)));
            output.WriteByte((byte)((height >> PaneScopeAspectDesigner.HideSolution(2974421)) & PaneScopeAspectDesigner.HideSolution(2974425)));
            output.WriteByte((byte)((height >> PaneScopeAspectDesigner.HideSolution(2974429)) & PaneScopeAspectDesigner.HideSolution(2974433)));

            // Eight fixed bytes sit between the dimensions and the next size field.
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974437));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974441));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974445));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974449));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974453));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974457));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974461));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974465));


            // This total is height*width + height*(width % divisor), the same as the first size
            // field without its two fixed terms, so the earlier field exceeds this one by exactly
            // those terms.
            output.WriteByte
                ((byte)((height * width + height * (width % PaneScopeAspectDesigner.HideSolution(2974469))) & PaneScopeAspectDesigner.HideSolution(2974473)));

            output.WriteByte
                ((byte)((height * width + height * (width % PaneScopeAspectDesigner.HideSolution(2974477))) >> PaneScopeAspectDesigner.HideSolution(2974481) &
                        PaneScopeAspectDesigner.HideSolution(2974485)));

            output.WriteByte
                ((byte)((height * width + height * (width % PaneScopeAspectDesigner.HideSolution(2974489))) >> PaneScopeAspectDesigner.HideSolution(2974493) &
                        PaneScopeAspectDesigner.HideSolution(2974497)));

            output.WriteByte
                ((byte)((height * width + height * (width % PaneScopeAspectDesigner.HideSolution(2974501))) >> PaneScopeAspectDesigner.HideSolution(2974505) &
                        PaneScopeAspectDesigner.HideSolution(2974509)));

            // Sixteen fixed bytes complete the header before the level table.
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974513));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974517));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974521));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974525));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974529));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974533));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974537));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974541));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974545));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974549));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974553));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974557));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974561));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974565));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974569));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974573));

            // shift starts at a default. Only a ReduceAspect above the threshold replaces it with
            // ReduceAspect minus a constant and logs the original ReduceAspect as the single
            // argument, so higher values are reduced by right-shifting each sample.
            int shift = PaneScopeAspectDesigner.HideSolution(2974577);
            if (component.ReduceAspect > PaneScopeAspectDesigner.HideSolution(2974581))
            {
                shift = component.ReduceAspect - PaneScopeAspectDesigner.HideSolution(2974585);
                object[] args = new object[PaneScopeAspectDesigner.HideSolution(2974589)];
                args[PaneScopeAspectDesigner.HideSolution(2974593)] = component.ReduceAspect;
                log.activeAddress(ImageOptionsAspectDesigner.BuildDomain(794476), args);
            }


            // Each pass writes four bytes: the current level three times and one fixed byte. The
            // number of entries is set by the loop's start, bound and step.
            int level;
            for (level = PaneScopeAspectDesigner.HideSolution(2974597);
                level < PaneScopeAspectDesigner.HideSolution(2974609);
                level += PaneScopeAspectDesigner.HideSolution(2974605))
            {
                output.WriteByte((byte)level);
                output.WriteByte((byte)level);
                output.WriteByte((byte)level);
                output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974601));
            }


            // The sample accessor is fetched once and then read by flat index as row * width +
            // column.
            AddinSettingsAspectDesigner samples = component.ReplaceConnection();


            // Rows are visited from height minus an offset downward, so the last rows of the
            // component are written first.
            for (int row = height - PaneScopeAspectDesigner.HideSolution(2974613);
                row >= PaneScopeAspectDesigner.HideSolution(2974693);
                row -= PaneScopeAspectDesigner.HideSolution(2974689))
            {

                // Row 2 of a 640-wide component starts at index 1280, so column 5 reads sample
                // 1285.
                int rowOffset = row * width;

                for (int column = PaneScopeAspectDesigner.HideSolution(2974617); column < width;
                    column += PaneScopeAspectDesigner.HideSolution(2974685))
                {

                    int value = samples.firstContainer(rowOffset + column);

                    // Because % binds tighter than +, only the second shifted term is reduced by
                    // the divisor before it is added to the first shifted value.
                    value = (value >> (shift & PaneScopeAspectDesigner.HideSolution(2974621))) +
                        (value >> ((shift - PaneScopeAspectDesigner.HideSolution(2974625)) & PaneScopeAspectDesigner.HideSolution(2974629))) %
                        PaneScopeAspectDesigner.HideSolution(2974633);

                    // The result is compared with two bounds and replaced by fixed values when
                    // outside them, so the byte cast below does not receive an out-of-range value
                    // from this path.
                    if (value > PaneScopeAspectDesigner.HideSolution(2974637))
                        value = PaneScopeAspectDesigner.HideSolution(2974641);
                    else if (value < PaneScopeAspectDesigner.HideSolution(2974645))
                        value = PaneScopeAspectDesigner.HideSolution(2974649);

                    output.WriteByte((byte)value);

                    // Padding is written when (column + offset) is a multiple of width, which is
                    // once per row at a fixed column. The count is one fixed value when width
                    // divides evenly by the divisor, and otherwise a constant minus width %
                    // divisor.
                    if (((column + PaneScopeAspectDesigner.HideSolution(2974653)) % width) == 0)
                    {
                        for (int padding = width % PaneScopeAspectDesigner.HideSolution(2974657) == 0 ? (PaneScopeAspectDesigner.HideSolution(2974661)) : (PaneScopeAspectDesigner.HideSolution(2974665) - width % PaneScopeAspectDesigner.HideSolution(2974669));
                            padding > PaneScopeAspectDesigner.HideSolution(2974681);
                            padding -= PaneScopeAspectDesigner.HideSolution(2974677))
                        {
                            output.WriteByte
                                ((byte)PaneScopeAspectDesigner.HideSolution(2974673));
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Same layout as the grayscale writer, but with three samples per pixel and no level
        /// table. Width and height come from red alone, and each component gets its own shift, log
        /// check and clamp.
        /// </summary>
        static void WriteColorBitmap(Stream output, NetworkInfoAspectDesigner red,
            NetworkInfoAspectDesigner green,
            NetworkInfoAspectDesigner blue)
        {

            // Dimensions are taken only from red; the caller's equality checks cover Join,
            // ToggleResource and ReduceAspect, not OrderPackage or Publish.
            int width = red.OrderPackage;
            int height = red.Publish;

            WriteSignature(output);

            // The four bytes of this total scale the pixel count and the per-row remainder term by
            // multipliers, then add a fixed term before being split by shifting and masking.
            output.WriteByte((byte)((height * width * PaneScopeAspectDesigner.HideSolution(2974697) +
                            PaneScopeAspectDesigner.HideSolution(2974701) * height * (width % PaneScopeAspectDesigner.HideSolution(2974705)) +
                            PaneScopeAspectDesigner.HideSolution(2974709)) & PaneScopeAspectDesigner.HideSolution(2974713)));

            output.WriteByte((byte)((height * width * PaneScopeAspectDesigner.HideSolution(2974717) +
                            PaneScopeAspectDesigner.HideSolution(2974721) * height * (width % PaneScopeAspectDesigner.HideSolution(2974725)) +
                            PaneScopeAspectDesigner.HideSolution(2974729)) >> PaneScopeAspectDesigner.HideSolution(2974733) & PaneScopeAspectDesigner.HideSolution(2974737)));

            output.WriteByte((byte)((height * width * PaneScopeAspectDesigner.HideSolution(2974741) +
                            PaneScopeAspectDesigner.HideSolution(2974745) * height * (width % PaneScopeAspectDesigner.HideSolution(2974749)) +
                            PaneScopeAspectDesigner.HideSolution(2974753)) >> PaneScopeAspectDesigner.HideSolution(2974757) & PaneScopeAspectDesigner.HideSolution(2974761)));

            output.WriteByte((byte)((height * width * PaneScopeAspectDesigner.HideSolution(2974765) +
                            PaneScopeAspectDesigner.HideSolution(2974769) * height * (width % PaneScopeAspectDesigner.HideSolution(2974773)) +
                            PaneScopeAspectDesigner.HideSolution(2974777)) >> PaneScopeAspectDesigner.HideSolution(2974781) & PaneScopeAspectDesigner.HideSolution(2974785)));

            // Twelve fixed bytes follow, matching the count in the grayscale header.
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974789));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974793));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974797));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974801));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974805));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974809));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974813));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974817));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974821));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974825));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974829));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974833));

            // Width and height are each written as four shifted and masked bytes, as in the
            // grayscale writer.
            output.WriteByte((byte)(width & PaneScopeAspectDesigner.HideSolution(2974837)));
            output.WriteByte((byte)((width >> PaneScopeAspectDesigner.HideSolution(2974841)) & PaneScopeAspectDesigner.HideSolution(2974845)));
            output.WriteByte((byte)((width >> PaneScopeAspectDesigner.HideSolution(2974849)) & PaneScopeAspectDesigner.HideSolution(2974853)));
            output.WriteByte((byte)((width >> PaneScopeAspectDesigner.HideSolution(2974857)) & PaneScopeAspectDesigner.HideSolution(2974861)));

            output.WriteByte((byte)(height & PaneScopeAspectDesigner.HideSolution(2974865)));
            output.WriteByte((byte)((height >> PaneScopeAspectDesigner.HideSolution(2974869)) & PaneScopeAspectDesigner.HideSolution(2974873)));
            output.WriteByte((byte)((height >> PaneScopeAspectDesigner.HideSolution(2974877)) & PaneScopeAspectDesigner.HideSolution(2974881)));
            output.WriteByte((byte)((height >> PaneScopeAspectDesigner.HideSolution(2974885)) & PaneScopeAspectDesigner.HideSolution(2974889)));

            // Eight fixed bytes separate the dimensions from the data-size field.
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974893));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974897));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974901));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974905));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974909));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974913));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974917));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2974921));

            // This total uses the same multiplied pixel and row-remainder terms as the first size
            // field, without its fixed addend.
            output.WriteByte((byte)((PaneScopeAspectDesigner.HideSolution(2974925) * height * width + PaneScopeAspectDesigner.HideSolution(2974929) * height * (width % PaneScopeAspectDesigner.HideSolution(2974933))) & PaneScopeAspectDesigner.HideSolution(2974937)));
            output.WriteByte((byte)((height * width * PaneScopeAspectDesigner.HideSolution(2974941) + PaneScopeAspectDesigner.HideSolution(2974945) * height * (width % PaneScopeAspectDesigner.HideSolution(2974949))) >> PaneScopeAspectDesigner.HideSolution(2974953) & PaneScopeAspectDesigner.HideSolution(2974957)));
            output.WriteByte((byte)((height * width * PaneScopeAspectDesigner.HideSolution(2974961) + PaneScopeAspectDesigner.HideSolution(2974965) * height * (width % PaneScopeAspectDesigner.HideSolution(2974969))) >> PaneScopeAspectDesigner.HideSolution(2974973) & PaneScopeAspectDesigner.HideSolution(2974977)));
            output.WriteByte((byte)((height * width * PaneScopeAspectDesigner.HideSolution(2974981) + PaneScopeAspectDesigner.HideSolution(2974985) * height * (width % PaneScopeAspectDesigner.HideSolution(2974989))) >> PaneScopeAspectDesigner.HideSolution(2974993) & PaneScopeAspectDesigner.HideSolution(2974997)));

            // Sixteen fixed bytes end the header; unlike the grayscale path, pixel rows follow
            // directly.
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975001));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975005));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975009));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975013));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975017));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975021));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975025));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975029));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975033));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975037));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975041));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975045));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975049));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975053));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975057));
            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975061));

            // Each channel keeps its own shift, so components above the threshold are reduced
            // independently, and each one that exceeds it produces a separate log call.
            int redShift = PaneScopeAspectDesigner.HideSolution(2975065);
            if (red.ReduceAspect > PaneScopeAspectDesigner.HideSolution(2975069))
            {
                redShift = red.ReduceAspect - PaneScopeAspectDesigner.HideSolution(2975073);
                object[] redArgs = new object[PaneScopeAspectDesigner.HideSolution(2975077)];
                redArgs[PaneScopeAspectDesigner.HideSolution(2975081)] = red.ReduceAspect;
                log.activeAddress(ImageOptionsAspectDesigner.BuildDomain(794476), redArgs);
            }

            int greenShift = PaneScopeAspectDesigner.HideSolution(2975085);
            if (green.ReduceAspect > PaneScopeAspectDesigner.HideSolution(2975089))
            {
                greenShift = green.ReduceAspect - PaneScopeAspectDesigner.HideSolution(2975093);
                object[] greenArgs = new object[PaneScopeAspectDesigner.HideSolution(2975097)];
                greenArgs[PaneScopeAspectDesigner.HideSolution(2975101)] = green.ReduceAspect;
                log.activeAddress(ImageOptionsAspectDesigner.BuildDomain(794579), greenArgs);
            }

            int blueShift = PaneScopeAspectDesigner.HideSolution(2975105);
            if (blue.ReduceAspect > PaneScopeAspectDesigner.HideSolution(2975109))
            {
                blueShift = blue.ReduceAspect - PaneScopeAspectDesigner.HideSolution(2975113);
                object[] blueArgs = new object[PaneScopeAspectDesigner.HideSolution(2975117)];
                blueArgs[PaneScopeAspectDesigner.HideSolution(2975121)] = blue.ReduceAspect;
                log.activeAddress(ImageOptionsAspectDesigner.BuildDomain(794682), blueArgs);
            }

            // All three accessors are fetched before the loop, so each pixel does three indexed
            // reads and no further setup.
            AddinSettingsAspectDesigner redSamples = red.ReplaceConnection();
            AddinSettingsAspectDesigner greenSamples = green.ReplaceConnection();
            AddinSettingsAspectDesigner blueSamples = blue.ReplaceConnection();

            for (int row = height - PaneScopeAspectDesigner.HideSolution(2975125);
                row >= PaneScopeAspectDesigner.HideSolution(2975277);
                row -= PaneScopeAspectDesigner.HideSolution(2975273))
            {

                int rowOffset = row * width;

                for (
                    int column = PaneScopeAspectDesigner.HideSolution(2975129);
                    column < width;
                    column += PaneScopeAspectDesigner.HideSolution(2975269))
                {

                    // Red, green and blue all read the same flat index and go through the same
                    // shift, remainder and clamp steps, each with its own shift value.
                    int redValue = redSamples.firstContainer(rowOffset + column);
                    redValue = (redValue >> (redShift & PaneScopeAspectDesigner.HideSolution(2975133))) +
                        (redValue >> ((redShift - PaneScopeAspectDesigner.HideSolution(2975137)) & PaneScopeAspectDesigner.HideSolution(2975141))) % PaneScopeAspectDesigner.HideSolution(2975145);

                    if (redValue > PaneScopeAspectDesigner.HideSolution(2975149))
                        redValue = PaneScopeAspectDesigner.HideSolution(2975153);
                    else if (redValue < PaneScopeAspectDesigner.HideSolution(2975157))
                        redValue = PaneScopeAspectDesigner.HideSolution(2975161);

                    byte redByte = (byte)redValue;


                    int greenValue = greenSamples.firstContainer(rowOffset + column);
                    greenValue = (greenValue >> (greenShift & PaneScopeAspectDesigner.HideSolution(2975165))) +
                        (greenValue >> ((greenShift - PaneScopeAspectDesigner.HideSolution(2975169)) & PaneScopeAspectDesigner.HideSolution(2975173))) % PaneScopeAspectDesigner.HideSolution(2975177);

                    if (greenValue > PaneScopeAspectDesigner.HideSolution(2975181))
                        greenValue = PaneScopeAspectDesigner.HideSolution(2975185);
                    else if (greenValue < PaneScopeAspectDesigner.HideSolution(2975189))
                        greenValue = PaneScopeAspectDesigner.HideSolution(2975193);

                    byte greenByte = (byte)greenValue;

                    int blueValue = blueSamples.firstContainer(rowOffset + column);
                    blueValue = (blueValue >> (blueShift & PaneScopeAspectDesigner.HideSolution(2975197))) +
                        (blueValue >> ((blueShift - PaneScopeAspectDesigner.HideSolution(2975201)) & PaneScopeAspectDesigner.HideSolution(2975205))) % PaneScopeAspectDesigner.HideSolution(2975209);

                    if (blueValue > PaneScopeAspectDesigner.HideSolution(2975213))
                        blueValue = PaneScopeAspectDesigner.HideSolution(2975217);
                    else if (blueValue < PaneScopeAspectDesigner.HideSolution(2975221))
                        blueValue = PaneScopeAspectDesigner.HideSolution(2975225);

                    byte blueByte = (byte)blueValue;


                    // Bytes go out in blue, green, red order, the reverse of the parameter order,
                    // so swapping these calls swaps the channels in the output.
                    output.WriteByte(blueByte);
                    output.WriteByte(greenByte);
                    output.WriteByte(redByte);

                    // Row padding here is based on width multiplied by a factor, because each
                    // pixel takes three bytes instead of one.
                    if (((column + PaneScopeAspectDesigner.HideSolution(2975229)) % width) == 0)
                    {
                        for (int padding = (PaneScopeAspectDesigner.HideSolution(2975233) * width) % PaneScopeAspectDesigner.HideSolution(2975237) == 0 ? (PaneScopeAspectDesigner.HideSolution(2975241)) : (PaneScopeAspectDesigner.HideSolution(2975245) - (PaneScopeAspectDesigner.HideSolution(2975249) * width) % PaneScopeAspectDesigner.HideSolution(2975253));
                            padding > PaneScopeAspectDesigner.HideSolution(2975265);
                            padding -= PaneScopeAspectDesigner.HideSolution(2975261))
                        {

                            output.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(2975257));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts a BuildDomain string with Encoding.ASCII, which replaces any non-ASCII
        /// character with '?'. It then writes the resulting bytes from the given offset to the end
        /// of the array.
        /// </summary>
        static void WriteSignature(Stream output)
        {
            byte[] signature = Encoding.ASCII.GetBytes(ImageOptionsAspectDesigner.BuildDomain(794785));
            output.Write(signature, PaneScopeAspectDesigner.HideSolution(2975281), signature.Length);
        }
    }
}
