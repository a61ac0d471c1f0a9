/*
 * Wraps System.Numerics.BigInteger in a struct of the game's namespace and forwards every
 * operator, comparison and text conversion to the wrapped value.
 */
using System;

namespace Ixberex
{
    /// <summary>
    /// A whole number of any size for gold and prices; the arithmetic is System.Numerics'.
    /// </summary>
    public struct BigInteger : IComparable<BigInteger>
    {
        /// <summary>
        /// default(BigInteger) holds zero, since the default System.Numerics value is zero.
        /// </summary>
        private System.Numerics.BigInteger m_Value;

        /// <summary>
        /// Accepts an optional sign and decimal digits; text such as "1.5" throws FormatException,
        /// and null throws ArgumentNullException.
        /// </summary>
        public BigInteger(string value)
        {
            m_Value = System.Numerics.BigInteger.Parse(value);
        }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        /// <summary>
        /// The int or long goes through System.Numerics' implicit conversion into the private
        /// constructor, so gold + 5 compiles.
        /// </summary>
        public static implicit operator BigInteger(int value) { return new BigInteger(value); }
        public static implicit operator BigInteger(long value) { return new BigInteger(value); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value + b.m_Value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value - b.m_Value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value * b.m_Value); }
        /// <summary>
        /// Truncates toward zero, so -7 / 2 gives -3; a zero divisor throws DivideByZeroException.
        /// </summary>
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value / b.m_Value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.m_Value); }

        public static bool operator ==(BigInteger a, BigInteger b) { return a.m_Value == b.m_Value; }
        public static bool operator !=(BigInteger a, BigInteger b) { return a.m_Value != b.m_Value; }
        public static bool operator <(BigInteger a, BigInteger b) { return a.m_Value < b.m_Value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.m_Value > b.m_Value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.m_Value <= b.m_Value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.m_Value >= b.m_Value; }

        public int CompareTo(BigInteger other) { return m_Value.CompareTo(other.m_Value); }
        public override bool Equals(object obj) { return obj is BigInteger other && this == other; }
        public override int GetHashCode() { return m_Value.GetHashCode(); }
        public override string ToString() { return m_Value.ToString(); }
    }
}
