/*
 * Renders encoder output as a grayscale bitmap, decodes it with ZXing's PDF417 reader, and checks
 * round trips, narrower compact rows and the ERROR result for empty text.
 */
using System;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.PDF417;

namespace Morovia.ReportService.Tests
{
    public class PDF417V5Tests
    {
        // Draws the hex rows two pixels a module, each row three modules high, in a quiet zone.
        private static string Read(string barcode)
        {
            string[] rows = barcode.Split("\r\n")[..^1];
            // Four modules per hex digit plus ten quiet modules each side: ten digits give (40 +
            // 20) * 2 = 120 pixels.
            int width = (rows[0].Length * 4 + 20) * 2, height = (rows.Length * 3 + 20) * 2;
            byte[] pixels = new byte[width * height];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // In the top quiet band y / 2 - 10 is negative and truncates toward zero, so y
                    // >= 20 keeps that band white.
                    int row = (y / 2 - 10) / 3, module = x / 2 - 10;
                    // Bits go most significant first: in 'A' (1010) module 0 shifts by 3 and reads
                    // a bar.
                    bool bar = y >= 20 && row < rows.Length && module >= 0 && module < rows[0].Length * 4
                        && rows[row][module / 4] != ' ' && (Convert.ToInt32(rows[row].Substring(module / 4, 1), 16) >> (3 - module % 4) & 1) == 1;
                    pixels[y * width + x] = bar ? (byte)0 : (byte)255;
                }
            }
            var source = new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
            return new PDF417Reader().decode(new BinaryBitmap(new HybridBinarizer(source)))?.Text;
        }

        [Fact]
        public void EncodeReadsBack()
        {
            Assert.Equal("Hello, PDF417", Read(PDF417V5.PDF417Encode("Hello, PDF417", 0, 0, 2, 0.5, 3)));
        }

        [Fact]
        public void CompactEncodeReadsBackWithShorterRows()
        {
            string compact = PDF417V5.PDF417CompactEncode("Compact", 0, 3, 2, 0.5, 3);
            Assert.Equal("Compact", Read(compact));
            // The first CR index is the first row's length, so this compares row widths.
            Assert.True(compact.IndexOf('\r') < PDF417V5.PDF417Encode("Compact", 0, 3, 2, 0.5, 3).IndexOf('\r'));
        }

        [Fact]
        public void EncodeOfEmptyTextReturnsError()
        {
            Assert.Equal("ERROR", PDF417V5.PDF417Encode("", 0, 0, 2, 0.5, 3));
        }
    }
}
