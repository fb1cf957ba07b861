using System;
using System.Globalization;

using EvroLin.SweetMagic.exception;

namespace EvroLin.SweetMagic.data
{
    /// <summary>
    /// A value of an SWT script: the runtime value together with its declared type.
    /// </summary>
    public class SWVariant
    {
        public object value { get; private set; }
        public Type type { get; private set; }

        public SWVariant(object value, Type type)
        {
            this.value = value;
            this.type = (type != null) ? type : typeof(object);
        }

        /// <summary>
        /// The value as text. A null value gives "null", as the template output does.
        /// </summary>
        public override string ToString()
        {
            return (value == null) ? "null" : value.ToString();
        }

        /// <summary>
        /// True when the value is of an integral type.
        /// </summary>
        public bool isInt()
        {
            return numRank(value) == 1 || numRank(value) == 2 || value is ulong;
        }

        public int ToInt()
        {
            return Convert.ToInt32(value);
        }

        /// <summary>
        /// The truth of the value: null is false, a number is true when not zero, a string must
        /// be "true" or "false". Any other value throws.
        /// </summary>
        public bool ToBool()
        {
            if (value == null)
            {
                return false;
            }
            if (value is string)
            {
                return bool.Parse((string)value);
            }
            if (numRank(value) != 0)
            {
                return Convert.ToDouble(value) != 0;
            }
            return (bool)value;
        }

        /// <summary>
        /// The truth of an if test. A missing or non-convertible value counts as false, as for when.
        /// </summary>
        public static bool boolValue(SWVariant variant)
        {
            if ((object)variant == null)
            {
                return false;
            }
            try
            {
                return variant.ToBool();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Turns literal text into a typed value: an integer (Int32, else Int64, else Decimal), a
        /// number with a period (Decimal, else Double), true, false or null; other text stays a string.
        /// </summary>
        public static SWVariant parseValue(string text)
        {
            if (text == null || "null".Equals(text))
            {
                return new SWVariant(null, typeof(object));
            }
            if ("true".Equals(text) || "false".Equals(text))
            {
                return new SWVariant("true".Equals(text), typeof(bool));
            }
            int intNumber;
            long longNumber;
            decimal decNumber;
            double dblNumber;
            if (text.IndexOf('.') == -1)
            {
                if (int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out intNumber))
                {
                    return new SWVariant(intNumber, typeof(int));
                }
                if (long.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out longNumber))
                {
                    return new SWVariant(longNumber, typeof(long));
                }
                if (decimal.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out decNumber))
                {
                    return new SWVariant(decNumber, typeof(decimal));
                }
            }
            else
            {
                NumberStyles style = NumberStyles.Integer | NumberStyles.AllowDecimalPoint;
                if (decimal.TryParse(text, style, CultureInfo.CurrentCulture, out decNumber))
                {
                    return new SWVariant(decNumber, typeof(decimal));
                }
                if (double.TryParse(text, style, CultureInfo.CurrentCulture, out dblNumber))
                {
                    return new SWVariant(dblNumber, typeof(double));
                }
            }
            return new SWVariant(text, typeof(string));
        }

        public static bool and(SWVariant a, SWVariant b)
        {
            return boolValue(a) && boolValue(b);
        }

        public static bool or(SWVariant a, SWVariant b)
        {
            return boolValue(a) || boolValue(b);
        }

        #region 演算子

        /// <summary>
        /// Adds two numbers, or joins the texts when either side is a string.
        /// </summary>
        public static SWVariant operator +(SWVariant a, SWVariant b)
        {
            if (((object)a != null && a.value is string) || ((object)b != null && b.value is string))
            {
                string text = textOf(a) + textOf(b);
                return new SWVariant(text, typeof(string));
            }
            return calc(a, b, '+');
        }

        public static SWVariant operator -(SWVariant a, SWVariant b)
        {
            return calc(a, b, '-');
        }

        public static SWVariant operator *(SWVariant a, SWVariant b)
        {
            return calc(a, b, '*');
        }

        public static SWVariant operator /(SWVariant a, SWVariant b)
        {
            return calc(a, b, '/');
        }

        public static SWVariant operator %(SWVariant a, SWVariant b)
        {
            return calc(a, b, '%');
        }

        // A null reference equals only a null reference, so "x == null" tests for a missing value.
        public static bool operator ==(SWVariant a, SWVariant b)
        {
            if ((object)a == null || (object)b == null)
            {
                return (object)a == (object)b;
            }
            if (a.value == null || b.value == null)
            {
                return a.value == b.value;
            }
            if (numRank(a.value) != 0 && numRank(b.value) != 0)
            {
                return compare(a, b) == 0;
            }
            return a.value.Equals(b.value);
        }

        public static bool operator !=(SWVariant a, SWVariant b)
        {
            return !(a == b);
        }

        // Comparisons with a null value are false (compare gives null).
        public static bool operator >(SWVariant a, SWVariant b)
        {
            return compare(a, b) > 0;
        }

        public static bool operator >=(SWVariant a, SWVariant b)
        {
            return compare(a, b) >= 0;
        }

        public static bool operator <(SWVariant a, SWVariant b)
        {
            return compare(a, b) < 0;
        }

        public static bool operator <=(SWVariant a, SWVariant b)
        {
            return compare(a, b) <= 0;
        }

        #endregion

        public override bool Equals(object obj)
        {
            return this == (obj as SWVariant);
        }

        public override int GetHashCode()
        {
            if (value == null)
            {
                return 0;
            }
            // Equal numbers of different types must give the same hash.
            return (numRank(value) != 0) ? Convert.ToDouble(value).GetHashCode() : value.GetHashCode();
        }

        /// <summary>
        /// Numeric rank: 1 Int32 and smaller, 2 Int64/UInt32, 3 Decimal/UInt64, 4 Double/Single, 0 not a number.
        /// </summary>
        private static int numRank(object v)
        {
            if (v is int || v is short || v is byte || v is sbyte || v is ushort)
            {
                return 1;
            }
            if (v is long || v is uint)
            {
                return 2;
            }
            if (v is decimal || v is ulong)
            {
                return 3;
            }
            if (v is double || v is float)
            {
                return 4;
            }
            return 0;
        }

        private static string textOf(SWVariant v)
        {
            return ((object)v == null) ? "null" : v.ToString();
        }

        /// <summary>
        /// Numeric arithmetic with C#-like promotion. An integer result that overflows moves on to
        /// Int64, then Decimal, then Double.
        /// </summary>
        private static SWVariant calc(SWVariant a, SWVariant b, char op)
        {
            if ((object)a == null || (object)b == null || numRank(a.value) == 0 || numRank(b.value) == 0)
            {
                throw new SweetMagicException("実行時エラー：数値以外に演算子「" + op + "」は使用できません。");
            }
            int rank = Math.Max(numRank(a.value), numRank(b.value));
            try
            {
                if (rank <= 2)
                {
                    try
                    {
                        long x = Convert.ToInt64(a.value), y = Convert.ToInt64(b.value);
                        long r = checked(op == '+' ? x + y : op == '-' ? x - y : op == '*' ? x * y : op == '/' ? x / y : x % y);
                        if (rank == 1 && r >= int.MinValue && r <= int.MaxValue)
                        {
                            return new SWVariant((int)r, typeof(int));
                        }
                        return new SWVariant(r, typeof(long));
                    }
                    catch (OverflowException)
                    {
                        rank = 3;
                    }
                }
                if (rank == 3)
                {
                    try
                    {
                        decimal x = Convert.ToDecimal(a.value), y = Convert.ToDecimal(b.value);
                        decimal r = op == '+' ? x + y : op == '-' ? x - y : op == '*' ? x * y : op == '/' ? x / y : x % y;
                        return new SWVariant(r, typeof(decimal));
                    }
                    catch (OverflowException)
                    {
                    }
                }
                double dx = Convert.ToDouble(a.value), dy = Convert.ToDouble(b.value);
                double dr = op == '+' ? dx + dy : op == '-' ? dx - dy : op == '*' ? dx * dy : op == '/' ? dx / dy : dx % dy;
                return new SWVariant(dr, typeof(double));
            }
            catch (DivideByZeroException)
            {
                throw new SweetMagicException("実行時エラー：0で割ることはできません。");
            }
        }

        /// <summary>
        /// Compares two values: numbers across types, strings ordinal, other values of one type by
        /// IComparable. Null when either value is null; mismatched types throw.
        /// </summary>
        private static int? compare(SWVariant a, SWVariant b)
        {
            if ((object)a == null || (object)b == null || a.value == null || b.value == null)
            {
                return null;
            }
            int ra = numRank(a.value), rb = numRank(b.value);
            if (ra != 0 && rb != 0)
            {
                if (ra == 4 || rb == 4)
                {
                    return Convert.ToDouble(a.value).CompareTo(Convert.ToDouble(b.value));
                }
                return Convert.ToDecimal(a.value).CompareTo(Convert.ToDecimal(b.value));
            }
            if (a.value is string && b.value is string)
            {
                return Math.Sign(string.CompareOrdinal((string)a.value, (string)b.value));
            }
            if (a.value.GetType() == b.value.GetType() && a.value is IComparable)
            {
                return ((IComparable)a.value).CompareTo(b.value);
            }
            throw new SweetMagicException("実行時エラー：比較できない値です。(" + a.value.GetType().Name + ", " + b.value.GetType().Name + ")");
        }
    }
}
