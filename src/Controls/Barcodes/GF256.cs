/*
 * Specialises the field arithmetic to 256 elements and builds the log tables in the constructor,
 * so an instance can multiply and divide at once. It adds polynomial helpers for coefficient
 * arrays ordered from the highest degree down: evaluation at a point, multiplication by a
 * monomial, and building a monomial's array.
 */
namespace Infragistics.Controls.Barcodes
{
    /// <summary>
    /// Represents finite field arithmetics.
    /// </summary>
    public class Gf256 : GfArithmetics
    {
        #region Fields
        public const int GfNumber = 256;

        /// <summary>
        /// Specifies the maximum length of a data field including data, filler and error codes
        /// </summary>
        public const int N = GfNumber - 1;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes an instance of Gf256 with a specified prime polynomial.
        /// </summary>
        /// <param name="primePolynom">The prime polynomial to be taken in account.</param>
        public Gf256(int primePolynom)
            : base(GfNumber)
        {
            this.CreateLogArrays(primePolynom);
        }
        #endregion

        #region Public methods
        internal int CalculatePolynomialAt(int[] polynomialCoefficients, int point)
        {
            if (polynomialCoefficients.Length == 0)
            {
                return 0;
            }

            if (point == 0)
            {
                return polynomialCoefficients[polynomialCoefficients.Length - 1];
            }

            int size = polynomialCoefficients.Length - 1;

            int result = 0;
            // At point 1 every power is 1, so the value is the XOR of all coefficients.
            if (point == 1)
            {
                for (int p = 0; p <= size; p++)
                {
                    result = GfArithmetics.Sum(result, polynomialCoefficients[p]);
                }

                return result;
            }

            // Horner's rule, highest-degree coefficient first: multiply the running value by
            // point, then XOR in the next coefficient.
            result = polynomialCoefficients[0];
            for (int i = 1; i <= size; i++)
            {
                result = GfArithmetics.Sum(Product(point, result), polynomialCoefficients[i]);
            }

            return result;
        }

        internal int[] MultiplyByMonomial(int[] coefficients, int degree, int monomialCoef)
        {
            // A negative degree gives null and a zero coefficient gives the zero polynomial [0].
            if (degree < 0)
            {
                return null;
            }

            if (monomialCoef == 0)
            {
                return new int[1];
            }

            int size = coefficients.Length;
            // The scaled coefficients fill the front and the degree trailing cells stay zero: [3,
            // 1] with degree 2 and coefficient 1 gives [3, 1, 0, 0].
            int[] productArray = new int[size + degree];

            for (int i = 0; i < size; i++)
            {
                productArray[i] = Product(coefficients[i], monomialCoef);
            }

            return productArray;
        }
        #endregion

        #region Internal methods
        internal static int[] GetMonomialCoefficients(int degree, int coefficient)
        {
            if (degree < 0)
            {
                return null;
            }

            if (coefficient == 0)
            {
                return new int[1];
            }

            // Degree 3 with coefficient 5 gives [5, 0, 0, 0].
            int[] coefficients = new int[degree + 1];
            coefficients[0] = coefficient;
            return coefficients;
        }
        #endregion  
    }
}
