using QRCoder;

namespace Clone.Core.App.Qr
{
    /// <summary>
    /// QR codes for links shown on screen: <see cref="Encode"/> makes the symbol (QRCoder, error
    /// correction level M), <see cref="Render"/> lays it out as dark/light pixels.
    /// </summary>
    public static class QrEncoder
    {
        /// <summary>The modules of one QR symbol, without its quiet zone.</summary>
        public sealed class Symbol
        {
            private readonly bool[,] _dark;

            internal Symbol(bool[,] dark)
            {
                _dark = dark;
            }

            /// <summary>Modules per side.</summary>
            public int Size => _dark.GetLength(0);

            /// <summary>True for a dark module; row first, row 0 on top.</summary>
            public bool IsDark(int row, int column) => _dark[row, column];
        }

        /// <summary>QRCoder puts a quiet zone of this many modules round the symbol; Symbol leaves it out.</summary>
        private const int QuietZone = 4;

        /// <summary>The symbol for <paramref name="text"/> (UTF-8 where it is not plain ASCII); null is encoded as empty text.</summary>
        public static Symbol Encode(string text)
        {
            using (var generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text ?? "", QRCodeGenerator.ECCLevel.M))
            {
                int size = data.ModuleMatrix.Count - 2 * QuietZone;
                var dark = new bool[size, size];
                for (int row = 0; row < size; row++)
                {
                    for (int column = 0; column < size; column++)
                    {
                        dark[row, column] = data.ModuleMatrix[row + QuietZone][column + QuietZone];
                    }
                }
                return new Symbol(dark);
            }
        }

        /// <summary>
        /// The symbol with <paramref name="margin"/> light modules round it, stretched over
        /// <paramref name="height"/> rows of <paramref name="width"/> pixels (row first, row 0 on
        /// top); each pixel takes the module under its position.
        /// </summary>
        public static bool[,] Render(Symbol symbol, int width, int height, int margin)
        {
            int span = symbol.Size + 2 * margin;
            var pixels = new bool[height, width];
            for (int y = 0; y < height; y++)
            {
                int row = (int)((long)y * span / height) - margin;
                for (int x = 0; x < width; x++)
                {
                    int column = (int)((long)x * span / width) - margin;
                    pixels[y, x] = row >= 0 && row < symbol.Size && column >= 0 && column < symbol.Size
                        && symbol.IsDark(row, column);
                }
            }
            return pixels;
        }
    }
}
