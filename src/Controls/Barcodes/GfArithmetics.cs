/*
 * Arithmetic in a finite field of GfInstance elements: addition and subtraction are both XOR,
 * while multiplication, division and inversion go through log and antilog tables. CreateLogArrays
 * builds those tables from a reducing polynomial and must be called before Product, Quotient,
 * Inverse, GetALog or GetLog, since the constructor leaves them null. Polynomial helpers treat int
 * arrays as coefficients from the highest degree down; the static XOR helpers need no tables.
 */
using System;

namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Represents finite field arithmetics.
    /// </summary>
    public class GfArithmetics
    {
        /// <summary>
        /// aLog[e] is the generator raised to e, and log[v] is the exponent e with aLog[e] = v.
        /// </summary>
        private int[] log;
        private int[] aLog;
        
        /// <summary>
        /// Gets a value indicating the GF number
        /// </summary>
        public int GfInstance
        {
            get; set;
        }

        /// <summary>
        /// Initializes an instance of GfArithmetics with a gf number
        /// </summary>
        /// <param name="gf">The GF number of field.</param>
        public GfArithmetics(int gf)
        {
            this.GfInstance = gf;
        }

        /// <summary>
        /// Creates logarithm arrays for a prime polynomial.
        /// </summary>
        /// <param name="primePolynom">The prime polynomial for which logarithm arrays should be created.</param>
        public void CreateLogArrays(int primePolynom)
        {
            this.log = new int[this.GfInstance];
            this.aLog = new int[this.GfInstance];

            // Zero has no logarithm; log[0] is 1 - GfInstance (-255 for 256), matching no real
            // exponent, and Product and Quotient test for zero before reading it.
            this.log[0] = 1 - this.GfInstance;
            this.aLog[0] = 1;
            // Each power doubles the previous one and is reduced by XOR with the polynomial once
            // it reaches GfInstance: with 285, aLog[8] = 256 XOR 285 = 29. For a primitive
            // polynomial aLog[255] returns to 1, so log[1] ends as 255, which Product's modulo
            // treats as 0.
            for (int i = 1; i < this.GfInstance; i++)
            {
                this.aLog[i] = this.aLog[i - 1] * 2;
                if (this.aLog[i] >= this.GfInstance)
                {
                    this.aLog[i] = this.aLog[i] ^ primePolynom;
                }

                this.log[this.aLog[i]] = i;
            }
        }

        #region Public methods

        /// <summary>
        /// Sums two numbers.
        /// </summary>
        /// <param name="a">The first number.</param>
        /// <param name="b">The second number.</param>
        /// <returns>Returns the summation of the two numbers.</returns>
        public static int Sum(int a, int b)
        {
            // In a field of characteristic 2, addition is XOR and every element is its own
            // negative.
            return a ^ b;
        }

        /// <summary>
        /// Sums two arrays of numbers.
        /// </summary>
        /// <param name="aCoefficients">The first array.</param>
        /// <param name="bCoefficients">The second array.</param>
        /// <returns>Returns the summation of the two arrays.</returns>
        public static int[] Sum(int[] aCoefficients, int[] bCoefficients)
        {
            // The shorter array is aligned with the right (lowest-degree) end, and the longer
            // one's extra leading terms are copied: [1, 2, 3] plus [5, 6] gives [1, 7, 5].
            int[] smaller = aCoefficients;
            int[] larger = bCoefficients;

            if (smaller.Length > larger.Length)
            {
                int[] temp = smaller;
                smaller = larger;
                larger = temp;
            }

            int[] sumCoefs = new int[larger.Length];
            int lengthDiff = larger.Length - smaller.Length;
            System.Array.Copy(larger, 0, sumCoefs, 0, lengthDiff);

            for (int i = lengthDiff; i < larger.Length; i++)
            {
                sumCoefs[i] = Sum(smaller[i - lengthDiff], larger[i]);
            }

            // Cancelled leading terms are dropped: [4, 5] plus [4, 6] gives [3].
            return RemoveLeadingZeros(sumCoefs);
        }

        /// <summary>
        /// Sums two bytes.
        /// </summary>
        /// <param name="a">The first byte.</param>
        /// <param name="b">The second byte.</param>
        /// <returns>Returns the summation of the two bytes.</returns>
        public static byte Sum(byte a, byte b)
        {
            return (byte)(a ^ b);
        }

        /// <summary>
        /// Sums the bits of two arrays of bytes.
        /// </summary>
        /// <param name="xa">The first array.</param>
        /// <param name="xb">The second array.</param>
        /// <returns>Returns the summation of the bits of the two arrays.</returns>
        public static byte[] CalculateSumOfBits(byte[] xa, byte[] xb)
        {
            // Both inputs are copied and left unchanged. Unlike the int[] overload, arrays align
            // at index 0 and the longer tail is kept: [1, 2, 3] and [1] give [0, 2, 3].
            byte[] longer;
            byte[] shorter;
            if (xa.Length > xb.Length)
            {
                longer = new byte[xa.Length];
                System.Array.Copy(xa, 0, longer, 0, xa.Length);
                shorter = new byte[xb.Length];
                System.Array.Copy(xb, 0, shorter, 0, xb.Length);
            }
            else
            {
                longer = new byte[xb.Length];
                System.Array.Copy(xb, 0, longer, 0, xb.Length);
                shorter = new byte[xa.Length];
                System.Array.Copy(xa, 0, shorter, 0, xa.Length);
            }

            byte[] sum = new byte[longer.Length];

            for (int i = 0; i < longer.Length; i++)
            {
                if (i < shorter.Length)
                {
                    sum[i] = Sum(longer[i], shorter[i]);
                }
                else
                {
                    sum[i] = longer[i];
                }
            }

            return sum;
        }

        /// <summary>
        /// Subtracts two numbers.
        /// </summary>
        /// <param name="a">Number to be subtracted.</param>
        /// <param name="b">The subtractor.</param>
        /// <returns>Returns the subtraction of the two numbers.</returns>
        public static int Difference(int a, int b)
        {
            return Sum(a, b);
        }

        /// <summary>
        /// Multiplies two numbers.
        /// </summary>
        /// <param name="a">First number to multiply.</param>
        /// <param name="b">Second number to multiply.</param>
        /// <returns>Returns the product of the two numbers.</returns>
        public int Product(int a, int b)
        {
            // Exponents add modulo GfInstance - 1; with polynomial 285, 2 times 128 is aLog[1 + 7]
            // = 29.
            if ((a == 0) || (b == 0))
            {
                return 0;
            }

            return this.aLog[((this.log[a] + this.log[b]) % (this.GfInstance - 1))];
        }

        /// <summary>
        /// Multiplies two number arrays.
        /// </summary>
        /// <param name="aCoefficients">First number multiplier.</param>
        /// <param name="bCoefficients">Second number multiplier.</param>
        /// <returns>Returns the product of the two number arrays.</returns>
        public int[] Product(int[] aCoefficients, int[] bCoefficients)
        {
            // Empty input gives null; a zero polynomial [0] on either side gives [0].
            if ((aCoefficients.Length < 1) || (bCoefficients.Length < 1))
            {
                return null;
            }

            if (((aCoefficients.Length == 1) && (aCoefficients[0] == 0)) ||
                ((bCoefficients.Length == 1) && (bCoefficients[0] == 0)))
            {
                return new int[1];
            }

            int aLength = aCoefficients.Length;
            int bLength = bCoefficients.Length;
            // Schoolbook convolution: degrees m and n give m + n + 1 coefficients, each partial
            // product XORed into place.
            int[] productCoefs = new int[aLength + bLength - 1];

            for (int i = 0; i < aLength; i++)
            {
                for (int j = 0; j < bLength; j++)
                {
                    productCoefs[i + j] = Sum(productCoefs[i + j], Product(aCoefficients[i], bCoefficients[j]));
                }
            }

            return productCoefs;
        }

        /// <summary>
        /// Multiplies a number array with a number.
        /// </summary>
        /// <param name="coefficients">An array of numbers to multiply.</param>
        /// <param name="scalar">The number multiplier.</param>
        /// <returns>Returns the product of the number array and number.</returns>
        public int[] Product(int[] coefficients, int scalar)
        {
            if (scalar == 0)
            {
                return new int[1];
            }
            
            // A scalar of 1 returns the same array instance, so changing the result changes the
            // input.
            if (scalar == 1)
            {
                return coefficients;
            }
                

            int coefsLength = coefficients.Length;
            int[] product = new int[coefsLength];

            for (int i = 0; i < coefsLength; i++)
            {
                product[i] = this.Product(coefficients[i], scalar);
            }

            return product;
        }
        
        /// <summary>
        /// Divides two number.
        /// </summary>
        /// <param name="a">The first number, dividend.</param>
        /// <param name="b">The second number, divider.</param>
        /// <returns>Returns the quotient of the two numbers.</returns>
        public int Quotient(int a, int b)
        {
            // Division by zero does not throw; it returns 1 - GfInstance, outside the element
            // range.
            if (b == 0)
            {
                return 1 - this.GfInstance;
            }

            if (a == 0)
            {
                return 0;
            }

            // Adding GfInstance - 1 keeps the index non-negative, because C# % keeps the sign of a
            // negative left operand.
            return this.aLog[(this.log[a] - this.log[b] + (this.GfInstance - 1)) % (this.GfInstance - 1)];
        }
        #endregion

        #region Internal methods

        internal int Inverse(int a)
        {
            if (a == 0)
            {
                throw new Exception();
            }

            // a to the power -1 is the generator to the power 255 - log a, since the generator to
            // the power 255 is 1 in a 256-element field.
            return this.aLog[255 - this.log[a]];
        }

        internal int GetALog(int index)
        {
            if ((this.aLog.Length < index) || (index < 0))
            {
                throw new ArgumentException("Invalid index!");
            }

            return this.aLog[index];
        }

        internal int GetLog(int index)
        {
            if ((this.log.Length < index) || (index < 0))
            {
                throw new ArgumentException("Invalid index!");
            }

            return this.log[index];
        }
        #endregion

        #region Private methods

        private static int[] RemoveLeadingZeros(int[] coefficients)
        {
            // Returns the input itself when it has one element or a nonzero leading term, a new
            // trimmed array otherwise, and [0] when every term is zero.
            int[] resultCoefs = coefficients;
            int length = coefficients.Length - 1;

            if (length > 0 && coefficients[0] == 0)
            {
                int i = 1;
                for (; i <= length && coefficients[i] == 0; i++)
                {
                    ;
                }

                if (i == length + 1)
                {
                    resultCoefs = new int[1];
                }
                else
                {
                    resultCoefs = new int[length + 1 - i];
                    System.Array.Copy(coefficients, i, resultCoefs, 0, resultCoefs.Length);
                }
            }

            return resultCoefs;
        }
        #endregion
    }
}
