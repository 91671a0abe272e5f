// Stand-in for Keiwando.BigInteger.BigInteger: a reference type handing on to System.Numerics.BigInteger.
using System;
using System.Globalization;
using Num = System.Numerics.BigInteger;

namespace Keiwando.BigInteger
{
    public class BigInteger : IComparable<BigInteger>
    {
        readonly Num value;

        BigInteger(Num v) { value = v; }
        public BigInteger(int v) { value = v; }
        public BigInteger(long v) { value = v; }
        public BigInteger(string s) { value = Num.Parse(s, CultureInfo.InvariantCulture); }

        public static implicit operator BigInteger(int v) { return new BigInteger(v); }
        public static implicit operator BigInteger(long v) { return new BigInteger(v); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
        public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.value % b.value); }

        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }
        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return ReferenceEquals(a, b);
            return a.value == b.value;
        }
        public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }

        public int CompareTo(BigInteger other) { return value.CompareTo(other.value); }
        public override bool Equals(object obj) { return obj is BigInteger b && b.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }

        // value * f, rounded toward zero; f is taken to six decimal places.
        public static BigInteger MultiplierBigIntByFloat(BigInteger value, float f)
        {
            var scaled = new Num(Math.Round((double)f * 1000000.0));
            return new BigInteger(value.value * scaled / 1000000);
        }
    }
}
