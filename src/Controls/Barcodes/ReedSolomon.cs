/*
 * Computes Reed-Solomon check words in place from generator coefficients and a caller-supplied
 * field-arithmetic object.
 */
using System;

namespace Infragistics.Controls.Barcodes
{
    internal class ReedSolomon
    {
        SR _sr;
        public ReedSolomon(SR sr)
        {
            this._sr = sr;
        }

        public void CalculateCheckwords(int[] data, int startIndex, int checkwordsNumber, int[] generator, GfArithmetics gf)
        {
            // data needs startIndex data words plus room for all check words; otherwise
            // ArgumentException is thrown.
            if (data.Length < startIndex + checkwordsNumber)
            {
                throw new ArgumentException(this._sr.GetString("EncodingError"));
            }

            for (int i = startIndex; i < startIndex + checkwordsNumber; i++)
            {
                data[i] = 0;
            }

            // The check region acts as a shift register: each data word XORed with the leading
            // check word gives d, and the register shifts one place, adding d times each generator
            // entry.
            for (int i = 0; i < startIndex; i++)
            {
                int d = GfArithmetics.Sum(data[startIndex], data[i]);
                for (int j = 0; j < checkwordsNumber - 1; j++)
                {
                    data[startIndex + j] = GfArithmetics.Sum(data[startIndex + j + 1], gf.Product(d, generator[j]));
                }

                data[startIndex + checkwordsNumber - 1] = gf.Product(d, generator[checkwordsNumber - 1]);
            }
        }
    }
}
