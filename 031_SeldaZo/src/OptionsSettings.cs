namespace SeldaZo {
  /// <summary>
  /// Смешивает пиксели источника с пикселями назначения в режиме умножения с учетом маски.
  /// </summary>
  internal class OptionsSettings: MenuItemContext {
    #region Конструктор.

    /// <summary>
    /// Инициализирует новый экземпляр класса <see cref="OptionsSettings" />.
    /// </summary>
    public OptionsSettings(): base() {}

    #endregion Конструктор.

    #region РАБОТА С ИЗОБРАЖЕНИЕМ.


    /// <summary>
    /// Накладывает массив пикселей источника (ARGB) на массив пикселей назначения (ARGB) через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="sourceBuffer">массив пикселей источника.</param>
    /// <param name="sourceOffset">смещение массива источника.</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void QuoteSymbol(int[] destinationBuffer, int offset, int quantity, int[] sourceBuffer, int sourceOffset, byte[] maskBuffer, int maskOffset) {
      {
        byte destinationAlpha, destination1, destination2, destination3, destinationPremultiplied1, destinationPremultiplied2, destinationPremultiplied3, sourceAlpha, source1, source2, source3, sourcePremultiplied1, sourcePremultiplied2, sourcePremultiplied3;
        int index = 0;
        for(; index < quantity; index++) {
          // A zero mask entry leaves the destination pixel untouched, and so does a source alpha
          // that becomes zero after masking. The mask holds one byte per pixel and is indexed by
          // pixel, whatever the pixel format. A quantity of zero or less writes nothing.
          if(maskBuffer[maskOffset + index] != 0) {
            // The int pixel holds alpha in bits 24-31, then the three channels from high to low
            // byte.
            sourceAlpha = (byte)((sourceBuffer[sourceOffset + index] >> 24)&0xFF);
            source1 = (byte)((sourceBuffer[sourceOffset + index] >> 16)&0xFF);
            source2 = (byte)((sourceBuffer[sourceOffset + index] >> 8)&0xFF);
            source3 = (byte)(sourceBuffer[sourceOffset + index]&0xFF);
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу.
              sourcePremultiplied1 = (byte)((source1 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied2 = (byte)((source2 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied3 = (byte)((source3 * sourceAlpha + 0xFF)>>8);

              //Получаем цвет фона.
              destinationAlpha = (byte)((destinationBuffer[offset + index] >> 24)&0xFF);
              destination1 = (byte)((destinationBuffer[offset + index] >> 16)&0xFF);
              destination2 = (byte)((destinationBuffer[offset + index] >> 8)&0xFF);
              destination3 = (byte)(destinationBuffer[offset + index]&0xFF);

              // When the destination is fully transparent, the blend is skipped. The pixel takes
              // the straight, non-premultiplied source channels and the masked source alpha.
              if(destinationAlpha != 0) {
                //Фон не прозрачный: умножаем цвет фона на его альфу.
                destinationPremultiplied1 = (byte)((destination1 * destinationAlpha + 0xFF) >> 8);
                destinationPremultiplied2 = (byte)((destination2 * destinationAlpha + 0xFF) >> 8);
                destinationPremultiplied3 = (byte)((destination3 * destinationAlpha + 0xFF) >> 8);

                //Смешиваем цвета в режиме умножения с учетом прозрачности.
                byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                // The multiply term is Sp * Dp + Sp * (255 - Da) + Dp * (255 - Sa), plus 255 for
                // rounding, shifted by 8. Each premultiplied value never exceeds its own alpha, so
                // the sum is at most 255 * Sa + 255 * Da - Sa * Da + 255, which is at most 65280.
                // That keeps the shifted result within a byte, so the cast does not wrap.
                destination1 = (byte)((sourcePremultiplied1 * destinationPremultiplied1
                  + sourcePremultiplied1 * inverseDestinationAlpha + destinationPremultiplied1 * inverseSourceAlpha + 0xFF)>> 8);
                destination2 = (byte)((sourcePremultiplied2 * destinationPremultiplied2
                  + sourcePremultiplied2 * inverseDestinationAlpha + destinationPremultiplied2 * inverseSourceAlpha + 0xFF)>> 8);
                destination3 = (byte)((sourcePremultiplied3 * destinationPremultiplied3
                  + sourcePremultiplied3 * inverseDestinationAlpha + destinationPremultiplied3 * inverseSourceAlpha + 0xFF)>> 8);
                //Вычисляем итоговую альфу.
                destinationAlpha = (byte)((sourceAlpha + destinationAlpha) - ((sourceAlpha * destinationAlpha + 0xFF)>> 8));
              } else {
                //Фон прозрачный: берем цвет источника.
                destination1 = source1;
                destination2 = source2;
                destination3 = source3;
                destinationAlpha = sourceAlpha;
              }
              // The alpha is packed into the top byte with a shift on int. An alpha of 128 or more
              // gives a negative int with the intended bit pattern.
              destinationBuffer[offset + index] = (destinationAlpha << 24) + (destination1 << 16) + (destination2 << 8) + destination3;
            }
          }
        }
      }
    }


    /// <summary>
    /// Накладывает одноцветную заливку на массив пикселей назначения (ARGB) через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="argbFill">цвет заливки (Alpha,Red,Green,Blue).</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void QuoteSymbol(int[] destinationBuffer, int offset, int quantity, int argbFill, byte[] maskBuffer, int maskOffset) {
      byte destinationAlpha, destination1, destination2, destination3, destinationPremultiplied1, destinationPremultiplied2, destinationPremultiplied3, sourceAlpha;
      // The fill channels do not depend on the pixel, so they are unpacked once before the loop.
      // Only the alpha is taken per pixel.
      byte source1 = (byte)((argbFill >> 16)&0xFF);
      byte source2 = (byte)((argbFill >> 8)&0xFF);
      byte source3 = (byte)(argbFill&0xFF);
      {
        byte sourcePremultiplied1, sourcePremultiplied2, sourcePremultiplied3;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            // The fill alpha is read again on each pixel because the mask scaling below overwrites
            // sourceAlpha. Hoisting it out of the loop would let one pixel's coverage carry over
            // to the next.
            sourceAlpha = (byte)((argbFill >> 24)&0xFF);
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу.
              sourcePremultiplied1 = (byte)((source1 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied2 = (byte)((source2 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied3 = (byte)((source3 * sourceAlpha + 0xFF)>>8);

              //Получаем цвет фона.
              destinationAlpha = (byte)((destinationBuffer[offset + index] >> 24)&0xFF);
              destination1 = (byte)((destinationBuffer[offset + index] >> 16)&0xFF);
              destination2 = (byte)((destinationBuffer[offset + index] >> 8)&0xFF);
              destination3 = (byte)(destinationBuffer[offset + index]&0xFF);

              // Same rule as in the array variant: a transparent destination takes the fill color
              // as is, with the masked alpha.
              if(destinationAlpha != 0) {
                //Фон не прозрачный: умножаем цвет фона на его альфу.
                destinationPremultiplied1 = (byte)((destination1 * destinationAlpha + 0xFF) >> 8);
                destinationPremultiplied2 = (byte)((destination2 * destinationAlpha + 0xFF) >> 8);
                destinationPremultiplied3 = (byte)((destination3 * destinationAlpha + 0xFF) >> 8);

                //Смешиваем цвета в режиме умножения с учетом прозрачности.
                byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                destination1 = (byte)((sourcePremultiplied1 * destinationPremultiplied1
                  + sourcePremultiplied1 * inverseDestinationAlpha + destinationPremultiplied1 * inverseSourceAlpha + 0xFF)>> 8);
                destination2 = (byte)((sourcePremultiplied2 * destinationPremultiplied2
                  + sourcePremultiplied2 * inverseDestinationAlpha + destinationPremultiplied2 * inverseSourceAlpha + 0xFF)>> 8);
                destination3 = (byte)((sourcePremultiplied3 * destinationPremultiplied3
                  + sourcePremultiplied3 * inverseDestinationAlpha + destinationPremultiplied3 * inverseSourceAlpha + 0xFF)>> 8);

                //Вычисляем итоговую альфу.
                destinationAlpha = (byte)((sourceAlpha + destinationAlpha) - ((sourceAlpha * destinationAlpha + 0xFF)>> 8));
              } else {
                //Фон прозрачный: берем цвет заливки.
                destination1 = source1;
                destination2 = source2;
                destination3 = source3;
                destinationAlpha = sourceAlpha;
              }
              // A destination alpha of 128 or more makes the packed int negative, with the same
              // bits.
              destinationBuffer[offset + index] = (destinationAlpha << 24) + (destination1 << 16) + (destination2 << 8) + destination3;
            }
          }
        }
      }
    }

    /// <summary>
    /// Накладывает массив пикселей источника (три канала и альфа) на массив пикселей назначения того же формата через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="sourceBuffer">массив пикселей источника.</param>
    /// <param name="sourceOffset">смещение массива источника.</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void QuoteSymbol(byte[] destinationBuffer, int offset, int quantity, byte[] sourceBuffer, int sourceOffset, byte[] maskBuffer, int maskOffset) {
      {
        byte destinationAlpha, destination1, destination2, destination3, destinationPremultiplied1, destinationPremultiplied2, destinationPremultiplied3, sourceAlpha, source1, source2, source3, sourcePremultiplied1, sourcePremultiplied2, sourcePremultiplied3;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            // The byte source uses 4 bytes per pixel in the order channel 1, channel 2, channel 3,
            // alpha. sourceOffset is a byte offset, and the pixel index is scaled by 4.
            source1 = sourceBuffer[sourceOffset + 4 * index];
            source2 = sourceBuffer[sourceOffset + 4 * index + 1];
            source3 = sourceBuffer[sourceOffset + 4 * index + 2];
            sourceAlpha = sourceBuffer[sourceOffset + 4 * index + 3];
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу.
              sourcePremultiplied1 = (byte)((source1 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied2 = (byte)((source2 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied3 = (byte)((source3 * sourceAlpha + 0xFF)>>8);

              //Получаем цвет фона.
              destination1 = destinationBuffer[offset + 4 * index];
              destination2 = destinationBuffer[offset + 4 * index + 1];
              destination3 = destinationBuffer[offset + 4 * index + 2];
              destinationAlpha = destinationBuffer[offset + 4 * index + 3];

              if(destinationAlpha != 0) {
                //Фон не прозрачный: умножаем цвет фона на его альфу.
                destinationPremultiplied1 = (byte)((destination1 * destinationAlpha + 0xFF) >> 8);
                destinationPremultiplied2 = (byte)((destination2 * destinationAlpha + 0xFF) >> 8);
                destinationPremultiplied3 = (byte)((destination3 * destinationAlpha + 0xFF) >> 8);

                //Смешиваем цвета в режиме умножения с учетом прозрачности.
                byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                // This uses the same blend as the int variant. The bound Sp <= Sa, Dp <= Da keeps
                // every channel within 0 to 255.
                destination1 = (byte)((sourcePremultiplied1 * destinationPremultiplied1
                  + sourcePremultiplied1 * inverseDestinationAlpha + destinationPremultiplied1 * inverseSourceAlpha + 0xFF)>> 8);
                destination2 = (byte)((sourcePremultiplied2 * destinationPremultiplied2
                  + sourcePremultiplied2 * inverseDestinationAlpha + destinationPremultiplied2 * inverseSourceAlpha + 0xFF)>> 8);
                destination3 = (byte)((sourcePremultiplied3 * destinationPremultiplied3
                  + sourcePremultiplied3 * inverseDestinationAlpha + destinationPremultiplied3 * inverseSourceAlpha + 0xFF)>> 8);

                //Вычисляем итоговую альфу.
                destinationAlpha = (byte)((sourceAlpha + destinationAlpha) - ((sourceAlpha * destinationAlpha + 0xFF)>> 8));
              } else {
                //Фон прозрачный: берем цвет источника.
                destination1 = source1;
                destination2 = source2;
                destination3 = source3;
                destinationAlpha = sourceAlpha;
              }
              // All four bytes are written back only after the whole pixel has been computed, so
              // the reads above always see the old values.
              destinationBuffer[offset + 4 * index] = destination1;
              destinationBuffer[offset + 4 * index + 1] = destination2;
              destinationBuffer[offset + 4 * index + 2] = destination3;
              destinationBuffer[offset + 4 * index + 3] = destinationAlpha;
            }
          }
        }
      }
    }

    /// <summary>
    /// Накладывает одноцветную заливку на массив пикселей назначения (три канала и альфа) через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="argbFill">цвет заливки (Alpha,Red,Green,Blue).</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void QuoteSymbol(byte[] destinationBuffer, int offset, int quantity, int argbFill, byte[] maskBuffer, int maskOffset) {
      byte destinationAlpha, destination1, destination2, destination3, destinationPremultiplied1, destinationPremultiplied2, destinationPremultiplied3, sourceAlpha;
      byte source1 = (byte)((argbFill >> 16)&0xFF);
      byte source2 = (byte)((argbFill >> 8)&0xFF);
      byte source3 = (byte)(argbFill&0xFF);
      {
        byte sourcePremultiplied1, sourcePremultiplied2, sourcePremultiplied3;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            // The fill alpha is re-read per pixel because mask scaling overwrites it.
            sourceAlpha = (byte)((argbFill >> 24)&0xFF);
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу.
              sourcePremultiplied1 = (byte)((source1 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied2 = (byte)((source2 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied3 = (byte)((source3 * sourceAlpha + 0xFF)>>8);

              //Получаем цвет фона.
              destination1 = destinationBuffer[offset + 4 * index];
              destination2 = destinationBuffer[offset + 4 * index + 1];
              destination3 = destinationBuffer[offset + 4 * index + 2];
              destinationAlpha = destinationBuffer[offset + 4 * index + 3];

              if(destinationAlpha != 0) {
                //Фон не прозрачный: умножаем цвет фона на его альфу.
                destinationPremultiplied1 = (byte)((destination1 * destinationAlpha + 0xFF) >> 8);
                destinationPremultiplied2 = (byte)((destination2 * destinationAlpha + 0xFF) >> 8);
                destinationPremultiplied3 = (byte)((destination3 * destinationAlpha + 0xFF) >> 8);

                //Смешиваем цвета в режиме умножения с учетом прозрачности.
                byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
                byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
                destination1 = (byte)((sourcePremultiplied1 * destinationPremultiplied1
                  + sourcePremultiplied1 * inverseDestinationAlpha + destinationPremultiplied1 * inverseSourceAlpha + 0xFF)>> 8);
                destination2 = (byte)((sourcePremultiplied2 * destinationPremultiplied2
                  + sourcePremultiplied2 * inverseDestinationAlpha + destinationPremultiplied2 * inverseSourceAlpha + 0xFF)>> 8);
                destination3 = (byte)((sourcePremultiplied3 * destinationPremultiplied3
                  + sourcePremultiplied3 * inverseDestinationAlpha + destinationPremultiplied3 * inverseSourceAlpha + 0xFF)>> 8);

                //Вычисляем итоговую альфу.
                destinationAlpha = (byte)((sourceAlpha + destinationAlpha) - ((sourceAlpha * destinationAlpha + 0xFF)>> 8));
              } else {
                //Фон прозрачный: берем цвет заливки.
                destination1 = source1;
                destination2 = source2;
                destination3 = source3;
                destinationAlpha = sourceAlpha;
              }
              destinationBuffer[offset + 4 * index] = destination1;
              destinationBuffer[offset + 4 * index + 1] = destination2;
              destinationBuffer[offset + 4 * index + 2] = destination3;
              destinationBuffer[offset + 4 * index + 3] = destinationAlpha;
            }
          }
        }
      }
    }


    /// <summary>
    /// Накладывает массив пикселей источника (три канала и альфа) на непрозрачный массив пикселей назначения (три канала) через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="sourceBuffer">массив пикселей источника.</param>
    /// <param name="sourceOffset">смещение массива источника.</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void SortOutline(byte[] destinationBuffer, int offset, int quantity, byte[] sourceBuffer, int sourceOffset, byte[] maskBuffer, int maskOffset) {
      // This destination has no alpha channel and is treated as fully opaque. With backgroundA =
      // 255, inverseDestinationAlpha is always 0, and the Sp * (255 - Da) term vanishes.
      byte backgroundA = 0xFF;
      {
        byte destination1, destination2, destination3, previous1, previous2, previous3, sourceAlpha, source1, source2, source3, sourcePremultiplied1, sourcePremultiplied2, sourcePremultiplied3;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            source1 = sourceBuffer[sourceOffset + 4 * index];
            source2 = sourceBuffer[sourceOffset + 4 * index + 1];
            source3 = sourceBuffer[sourceOffset + 4 * index + 2];
            sourceAlpha = sourceBuffer[sourceOffset + 4 * index + 3];
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу.
              sourcePremultiplied1 = (byte)((source1 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied2 = (byte)((source2 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied3 = (byte)((source3 * sourceAlpha + 0xFF)>>8);
              //Получаем цвет фона.
              destination1 = destinationBuffer[offset + 3 * index];
              destination2 = destinationBuffer[offset + 3 * index + 1];
              destination3 = destinationBuffer[offset + 3 * index + 2];

              // The old channel values are kept in previous1..3 so the formula reads the
              // background even though destination1..3 are reassigned.
              previous1 = destination1;
              previous2 = destination2;
              previous3 = destination3;

              //Смешиваем цвета в режиме умножения; фон непрозрачный.
              byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
              byte inverseDestinationAlpha = (byte)(0xFF - backgroundA);
              // With an opaque background this reduces to Sp * D + D * (255 - Sa). For a white
              // source at full alpha and D = 100: (25500 + 0 + 255) >> 8 = 100, unchanged. For a
              // black source at full alpha the result is 255 >> 8 = 0.
              destination1 = (byte)((sourcePremultiplied1 * previous1
                + sourcePremultiplied1 * inverseDestinationAlpha + previous1 * inverseSourceAlpha + 0xFF)>> 8);
              destination2 = (byte)((sourcePremultiplied2 * previous2
                + sourcePremultiplied2 * inverseDestinationAlpha + previous2 * inverseSourceAlpha + 0xFF)>> 8);
              destination3 = (byte)((sourcePremultiplied3 * previous3
                + sourcePremultiplied3 * inverseDestinationAlpha + previous3 * inverseSourceAlpha + 0xFF)>> 8);

              // Only the three color bytes are written; no alpha is stored for this format.
              destinationBuffer[offset + 3 * index] = destination1;
              destinationBuffer[offset + 3 * index + 1] = destination2;
              destinationBuffer[offset + 3 * index + 2] = destination3;
            }
          }
        }
      }
    }

    /// <summary>
    /// Накладывает одноцветную заливку на непрозрачный массив пикселей назначения (три канала) через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="argbFill">цвет заливки (Alpha,Red,Green,Blue).</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void SortOutline(byte[] destinationBuffer, int offset, int quantity, int argbFill, byte[] maskBuffer, int maskOffset) {
      // The background is taken as fully opaque, so inverseDestinationAlpha below is always 0.
      byte backgroundA = 0xFF;
      byte destination1, destination2, destination3, previous1, previous2, previous3, sourceAlpha;
      byte source1 = (byte)((argbFill >> 16)&0xFF);
      byte source2 = (byte)((argbFill >> 8)&0xFF);
      byte source3 = (byte)(argbFill&0xFF);
      {
        byte sourcePremultiplied1, sourcePremultiplied2, sourcePremultiplied3;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            // The fill alpha is re-read per pixel because mask scaling overwrites it.
            sourceAlpha = (byte)((argbFill >> 24)&0xFF);
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу.
              sourcePremultiplied1 = (byte)((source1 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied2 = (byte)((source2 * sourceAlpha + 0xFF)>>8);
              sourcePremultiplied3 = (byte)((source3 * sourceAlpha + 0xFF)>>8);
              //Получаем цвет фона.
              destination1 = destinationBuffer[offset + 3 * index];
              destination2 = destinationBuffer[offset + 3 * index + 1];
              destination3 = destinationBuffer[offset + 3 * index + 2];

              previous1 = destination1;
              previous2 = destination2;
              previous3 = destination3;

              //Смешиваем цвета в режиме умножения; фон непрозрачный.
              byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
              byte inverseDestinationAlpha = (byte)(0xFF - backgroundA);
              // With an opaque background the result is Sp * D + D * (255 - Sa), rounded. For Sa =
              // 255 and a fill of 128 over D = 200: Sp = 128, giving (25600 + 0 + 255) >> 8 = 101.
              destination1 = (byte)((sourcePremultiplied1 * previous1
                + sourcePremultiplied1 * inverseDestinationAlpha + previous1 * inverseSourceAlpha + 0xFF)>> 8);
              destination2 = (byte)((sourcePremultiplied2 * previous2
                + sourcePremultiplied2 * inverseDestinationAlpha + previous2 * inverseSourceAlpha + 0xFF)>> 8);
              destination3 = (byte)((sourcePremultiplied3 * previous3
                + sourcePremultiplied3 * inverseDestinationAlpha + previous3 * inverseSourceAlpha + 0xFF)>> 8);

              destinationBuffer[offset + 3 * index] = destination1;
              destinationBuffer[offset + 3 * index + 1] = destination2;
              destinationBuffer[offset + 3 * index + 2] = destination3;
            }
          }
        }
      }
    }

    /// <summary>
    /// Накладывает массив пикселей источника (яркость и альфа) на непрозрачный массив пикселей назначения (яркость) через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="sourceBuffer">массив пикселей источника.</param>
    /// <param name="sourceOffset">смещение массива источника.</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void CloneMenu(byte[] destinationBuffer, int offset, int quantity, byte[] sourceBuffer, int sourceOffset, byte[] maskBuffer, int maskOffset) {
      // The gray destination has no alpha and is treated as opaque, so inverseDestinationAlpha is
      // always 0.
      byte backgroundA = 0xFF;
      {
        byte destinationGray, previousGray, sourceAlpha, sourceGray, sourcePremultiplied;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            // The source uses 2 bytes per pixel, gray then alpha, while the destination uses 1
            // byte per pixel.
            sourceGray = sourceBuffer[sourceOffset + 2 * index];
            sourceAlpha = sourceBuffer[sourceOffset + 2 * index + 1];
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу.
              sourcePremultiplied = (byte)((sourceGray * sourceAlpha + 0xFF)>>8);

              //Получаем цвет фона.
              destinationGray = destinationBuffer[offset + index];
              previousGray = destinationGray;
              //Смешиваем цвета в режиме умножения; фон непрозрачный.
              byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
              byte inverseDestinationAlpha = (byte)(0xFF - backgroundA);
              // This reduces to Sp * G + G * (255 - Sa), rounded. A white source at full alpha
              // leaves G unchanged.
              destinationGray = (byte)((sourcePremultiplied * previousGray
                + sourcePremultiplied * inverseDestinationAlpha + previousGray * inverseSourceAlpha + 0xFF)>> 8);
              destinationBuffer[offset + index] = destinationGray;
            }
          }
        }
      }
    }


    /// <summary>
    /// Накладывает одноцветную заливку на непрозрачный массив пикселей назначения (яркость) через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="grayAlphaFill">цвет заливки (яркость в младшем байте, альфа в следующем).</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void CloneMenu(byte[] destinationBuffer, int offset, int quantity, int grayAlphaFill, byte[] maskBuffer, int maskOffset) {
      // The gray destination is treated as opaque, so inverseDestinationAlpha is always 0.
      byte backgroundA = 0xFF;
      byte destinationGray, previousGray, sourceAlpha;
      //Получаем цвет для наложения.
      byte sourceGray = (byte)(grayAlphaFill&0xFF);
      {
        byte sourcePremultiplied;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            // grayAlphaFill carries gray in bits 0-7 and alpha in bits 8-15; higher bits are
            // ignored. The alpha is re-read per pixel because mask scaling overwrites it.
            sourceAlpha = (byte)((grayAlphaFill >> 8)&0xFF);
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу.
              sourcePremultiplied = (byte)((sourceGray * sourceAlpha + 0xFF)>>8);

              //Получаем цвет фона.
              destinationGray = destinationBuffer[offset + index];
              previousGray = destinationGray;
              //Смешиваем цвета в режиме умножения; фон непрозрачный.
              byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
              byte inverseDestinationAlpha = (byte)(0xFF - backgroundA);
              // For a fill gray of 128 at full alpha over G = 200: Sp = 128, giving (25600 + 0 +
              // 255) >> 8 = 101.
              destinationGray = (byte)((sourcePremultiplied * previousGray
                + sourcePremultiplied * inverseDestinationAlpha + previousGray * inverseSourceAlpha + 0xFF)>> 8);
              destinationBuffer[offset + index] = destinationGray;
            }
          }
        }
      }
    }

    /// <summary>
    /// Накладывает массив пикселей источника (яркость и альфа) на массив пикселей назначения того же формата через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="sourceBuffer">массив пикселей источника.</param>
    /// <param name="sourceOffset">смещение массива источника.</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void BatchBuild(byte[] destinationBuffer, int offset, int quantity, byte[] sourceBuffer, int sourceOffset, byte[] maskBuffer, int maskOffset) {
      {
        byte destinationAlpha, destinationGray, previousGray, sourceAlpha, sourceGray, sourcePremultiplied;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            // Both buffers use 2 bytes per pixel, gray then alpha. Both offsets are in bytes.
            sourceGray = sourceBuffer[sourceOffset + 2 * index];
            sourceAlpha = sourceBuffer[sourceOffset + 2 * index + 1];
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу (и на маску, если есть).
              sourcePremultiplied = (byte)((sourceGray * sourceAlpha + 0xFF)>>8);
              //Получаем цвет и альфу фона.
              destinationGray = destinationBuffer[offset + 2 * index];
              destinationAlpha = destinationBuffer[offset + 2 * index + 1];
              previousGray = (byte)((destinationGray * destinationAlpha + 0xFF) >> 8);
              //Смешиваем цвета в режиме умножения с учетом прозрачности.
              byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
              byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
              // Here the background gray enters the formula after being multiplied by its
              // alpha. The 255 - Da term adds the source where the background is
              // transparent. With Da = 0 and a full-alpha white source, (0 + 65025 + 0 + 255) >> 8
              // = 255.
              destinationGray = (byte)((sourcePremultiplied * previousGray
                + sourcePremultiplied * inverseDestinationAlpha + previousGray * inverseSourceAlpha + 0xFF)>> 8);
              //Вычисляем итоговую альфу.
              destinationAlpha = (byte)((sourceAlpha + destinationAlpha) - ((sourceAlpha * destinationAlpha + 0xFF)>> 8));
              // Gray and alpha are written together only after both are computed from the old
              // values.
              destinationBuffer[offset + 2 * index] = destinationGray;
              destinationBuffer[offset + 2 * index + 1] = destinationAlpha;
            }
          }
        }
      }
    }


    /// <summary>
    /// Накладывает одноцветную заливку на массив пикселей назначения (яркость и альфа) через маску.
    /// </summary>
    /// <param name="destinationBuffer">массив пикселей назначения.</param>
    /// <param name="offset">смещение массива назначения.</param>
    /// <param name="quantity">количество пикселей.</param>
    /// <param name="grayAlphaFill">цвет заливки (яркость в младшем байте, альфа в следующем).</param>
    /// <param name="maskBuffer">маска.</param>
    /// <param name="maskOffset">смещение маски.</param>
    internal override void BatchBuild(byte[] destinationBuffer, int offset, int quantity, int grayAlphaFill, byte[] maskBuffer, int maskOffset) {
      byte destinationAlpha, destinationGray, previousGray, sourceAlpha;
      //Получаем цвет для наложения.
      byte sourceGray = (byte)(grayAlphaFill&0xFF);
      {
        byte sourcePremultiplied;
        int index = 0;
        for(; index < quantity; index++) {
          if(maskBuffer[maskOffset + index] != 0) {
            // The fill alpha comes from bits 8-15 and is re-read per pixel because mask scaling
            // overwrites it.
            sourceAlpha = (byte)((grayAlphaFill >> 8)&0xFF);
            if(maskBuffer[maskOffset + index] < 255) {
              sourceAlpha = (byte)((sourceAlpha * maskBuffer[maskOffset + index] + 0xFF)>>8);
            }
            //Полностью прозрачные пиксели источника пропускаем.
            if(sourceAlpha != 0) {
              //Вычисляем цвет источника, предварительно умножив на альфу (и на маску, если есть).
              sourcePremultiplied = (byte)((sourceGray * sourceAlpha + 0xFF)>>8);
              //Получаем цвет и альфу фона.
              destinationGray = destinationBuffer[offset + 2 * index];
              // Both bytes of the destination pixel are read before either one is overwritten.
              destinationAlpha = destinationBuffer[offset + 2 * index + 1];
              previousGray = (byte)((destinationGray * destinationAlpha + 0xFF) >> 8);
              //Смешиваем цвета в режиме умножения с учетом прозрачности.
              byte inverseSourceAlpha = (byte)(0xFF - sourceAlpha);
              byte inverseDestinationAlpha = (byte)(0xFF - destinationAlpha);
              destinationGray = (byte)((sourcePremultiplied * previousGray
                + sourcePremultiplied * inverseDestinationAlpha + previousGray * inverseSourceAlpha + 0xFF)>> 8);
              //Вычисляем итоговую альфу.
              destinationAlpha = (byte)((sourceAlpha + destinationAlpha) - ((sourceAlpha * destinationAlpha + 0xFF)>> 8));
              destinationBuffer[offset + 2 * index] = destinationGray;
              destinationBuffer[offset + 2 * index + 1] = destinationAlpha;
            }
          }
        }
      }
    }

    #endregion РАБОТА С ИЗОБРАЖЕНИЕМ.
  }
}
