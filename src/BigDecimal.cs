/*
 * Stores a decimal number exactly as a BigInteger count of millionths, so the value has no size
 * limit but keeps only six places. Integers convert exactly, and float and double round to six
 * places through decimal. Addition and subtraction are exact, while multiplication, division and
 * Pow truncate toward zero. ToString gives short screen text with thousand-group units, and
 * RealValue and Parse give and read the full plain number. WriteXml and ReadXml use that pair, so
 * a saved value reads back unchanged.
 */
using System;
using System.Globalization;
using System.Numerics;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// Fixed point number with six decimal places: value = _bigIntValue / 10^6.
/// </summary>
public struct BigDecimal : IComparable<BigDecimal>, IEquatable<BigDecimal>, IXmlSerializable
{
    private const int Scale = 6;
    /// <summary>
    /// All raw values carry this factor: 2.5 is stored as 2,500,000.
    /// </summary>
    private static readonly BigInteger ScaleFactor = BigInteger.Pow(10, Scale);
    // Extra digits Pow works with so repeated squaring does not pile up truncation errors.
    private static readonly BigInteger PowGuard = BigInteger.Pow(10, 24);
    /// <summary>
    /// Indexed by the number of three-digit groups dropped; groups past the table are spelled in
    /// letters by Unit.
    /// </summary>
    private static readonly string[] Units = { "", "K", "M", "B", "T" };

    public static readonly BigDecimal Zero = default(BigDecimal);

    /// <summary>
    /// The value times 10^6.
    /// </summary>
    public BigInteger _bigIntValue;

    public BigDecimal(long value)
    {
        _bigIntValue = value * ScaleFactor;
    }

    public BigDecimal(BigDecimal other)
    {
        _bigIntValue = other._bigIntValue;
    }

    private static BigDecimal FromRaw(BigInteger raw)
    {
        BigDecimal result = default(BigDecimal);
        result._bigIntValue = raw;
        return result;
    }

    private static BigDecimal FromDecimal(decimal value)
    {
        // Rounding first makes the fraction a whole number of millionths, so the product below is
        // exact: -1.5 splits into -1 and -0.5, giving -1,000,000 - 500,000.
        value = Math.Round(value, Scale, MidpointRounding.AwayFromZero);
        decimal whole = decimal.Truncate(value);
        return FromRaw(new BigInteger(whole) * ScaleFactor + new BigInteger((value - whole) * 1000000m));
    }

    public static implicit operator BigDecimal(int value)
    {
        return new BigDecimal(value);
    }

    public static implicit operator BigDecimal(long value)
    {
        return new BigDecimal(value);
    }

    public static implicit operator BigDecimal(BigInteger value)
    {
        return FromRaw(value * ScaleFactor);
    }

    /// <summary>
    /// Rounds to six places through decimal, so 0.1f stays 0.1.
    /// </summary>
    public static implicit operator BigDecimal(float value)
    {
        // The limit keeps the cast inside decimal's range; larger floats go through the double
        // conversion.
        if (Math.Abs(value) < 1e28f)
        {
            return FromDecimal((decimal)value);
        }
        return (BigDecimal)(double)value;
    }

    /// <summary>
    /// Rounds to six places through decimal; beyond decimal range the double is already a whole
    /// number and is taken exactly.
    /// </summary>
    public static implicit operator BigDecimal(double value)
    {
        // NaN and infinities have no integer value, so they are refused before any conversion.
        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            throw new OverflowException("BigDecimal cannot hold " + value.ToString(CultureInfo.InvariantCulture));
        }
        if (Math.Abs(value) < 1e28)
        {
            return FromDecimal((decimal)value);
        }
        return FromRaw(new BigInteger(value) * ScaleFactor);
    }

    public static explicit operator double(BigDecimal value)
    {
        BigInteger remainder;
        // DivRem truncates and the remainder keeps the sign, so -1,500,000 gives -1 and -500,000,
        // which sum to -1.5.
        BigInteger whole = BigInteger.DivRem(value._bigIntValue, ScaleFactor, out remainder);
        return (double)whole + (double)remainder / 1e6;
    }

    public static explicit operator float(BigDecimal value)
    {
        return (float)(double)value;
    }

    public static BigDecimal operator +(BigDecimal a, BigDecimal b)
    {
        return FromRaw(a._bigIntValue + b._bigIntValue);
    }

    public static BigDecimal operator -(BigDecimal a, BigDecimal b)
    {
        return FromRaw(a._bigIntValue - b._bigIntValue);
    }

    /// <summary>
    /// Truncates toward zero at six places.
    /// </summary>
    public static BigDecimal operator *(BigDecimal a, BigDecimal b)
    {
        // The product of two raws carries 10^12, so one division by 10^6 restores the scale: 1.5 ×
        // 1.5 is 2.25×10^12 / 10^6 = 2,250,000, while 0.000001 × 0.5 truncates to 0.
        return FromRaw(a._bigIntValue * b._bigIntValue / ScaleFactor);
    }

    /// <summary>
    /// Truncates toward zero at six places; throws DivideByZeroException for a zero divisor.
    /// </summary>
    public static BigDecimal operator /(BigDecimal a, BigDecimal b)
    {
        if (b._bigIntValue.IsZero)
        {
            throw new DivideByZeroException();
        }
        // Scaling the dividend first keeps six places in the quotient: 1 / 3 is 10^12 / 3,000,000
        // = 333,333, or 0.333333.
        return FromRaw(a._bigIntValue * ScaleFactor / b._bigIntValue);
    }

    public static bool operator ==(BigDecimal a, BigDecimal b)
    {
        return a._bigIntValue == b._bigIntValue;
    }

    public static bool operator !=(BigDecimal a, BigDecimal b)
    {
        return a._bigIntValue != b._bigIntValue;
    }

    public static bool operator <(BigDecimal a, BigDecimal b)
    {
        return a._bigIntValue < b._bigIntValue;
    }

    public static bool operator >(BigDecimal a, BigDecimal b)
    {
        return a._bigIntValue > b._bigIntValue;
    }

    public static bool operator <=(BigDecimal a, BigDecimal b)
    {
        return a._bigIntValue <= b._bigIntValue;
    }

    public static bool operator >=(BigDecimal a, BigDecimal b)
    {
        return a._bigIntValue >= b._bigIntValue;
    }

    public int CompareTo(BigDecimal other)
    {
        return _bigIntValue.CompareTo(other._bigIntValue);
    }

    public bool Equals(BigDecimal other)
    {
        return _bigIntValue == other._bigIntValue;
    }

    public override bool Equals(object obj)
    {
        return obj is BigDecimal && Equals((BigDecimal)obj);
    }

    public override int GetHashCode()
    {
        return _bigIntValue.GetHashCode();
    }

    /// <summary>
    /// value^exponent for exponent >= 0, squaring with 24 guard digits and truncating once at the end.
    /// </summary>
    public static BigDecimal Pow(BigDecimal value, int exponent)
    {
        if (exponent < 0)
        {
            throw new ArgumentOutOfRangeException("exponent");
        }
        // Works at 30 decimal places, with one as 10^30, and divides each product by one to stay
        // at that scale. For 1.5^3 the low bit takes result to 1.5, square becomes 2.25, and the
        // next bit gives 3.375.
        BigInteger one = ScaleFactor * PowGuard;
        BigInteger result = one;
        BigInteger square = value._bigIntValue * PowGuard;
        while (exponent > 0)
        {
            if ((exponent & 1) == 1)
            {
                result = result * square / one;
            }
            exponent >>= 1;
            if (exponent > 0)
            {
                square = square * square / one;
            }
        }
        // Exponent 0 leaves result at one, which comes out as 1 here.
        return FromRaw(result / PowGuard);
    }

    /// <summary>
    /// Integer part, truncated toward zero.
    /// </summary>
    public BigInteger GetWholePart()
    {
        // Division truncates toward zero, so -2.5 gives -2.
        return BigInteger.Divide(_bigIntValue, ScaleFactor);
    }

    /// <summary>
    /// Plain invariant number without exponent or trailing fractional zeros, e.g. "-3.25".
    /// </summary>
    public string RealValue()
    {
        BigInteger remainder;
        BigInteger whole = BigInteger.DivRem(BigInteger.Abs(_bigIntValue), ScaleFactor, out remainder);
        string text = whole.ToString(CultureInfo.InvariantCulture);
        // D6 restores the leading zeros the remainder lacks: 50 becomes 000050, which trims to
        // 00005 for 0.00005.
        string fraction = remainder.ToString("D6", CultureInfo.InvariantCulture).TrimEnd('0');
        if (fraction.Length > 0)
        {
            text += "." + fraction;
        }
        return _bigIntValue.Sign < 0 ? "-" + text : text;
    }

    /// <summary>
    /// Screen text, truncated: below 1000 at most two decimals ("999.99"), above three significant
    /// digits and a unit K, M, B, T, aa, ab, ... ("12.3K", "1aa" = 10^15).
    /// </summary>
    public override string ToString()
    {
        BigInteger abs = BigInteger.Abs(_bigIntValue);
        BigInteger whole = abs / ScaleFactor;
        string text;
        if (whole < 1000)
        {
            // Truncated hundredths: raw 999,999,999 gives 99,999, written 999.99; raw 1,500,000
            // gives 150, written 1.5.
            BigInteger cents = abs / (ScaleFactor / 100);
            if (cents.IsZero)
            {
                // Anything under 0.01 in size, negative values too, shows as plain 0.
                return "0";
            }
            text = (cents / 100).ToString(CultureInfo.InvariantCulture);
            string fraction = (cents % 100).ToString("D2", CultureInfo.InvariantCulture).TrimEnd('0');
            if (fraction.Length > 0)
            {
                text += "." + fraction;
            }
        }
        else
        {
            string digits = whole.ToString(CultureInfo.InvariantCulture);
            // group counts the dropped thousands and lead the 1 to 3 leading digits; rest takes
            // the digits that make three in all. For 12,345 the length is 5, group 1, lead 2 and
            // rest 3, giving 12.3K; 1,000 gives 1K.
            int group = (digits.Length - 1) / 3;
            int lead = digits.Length - group * 3;
            string rest = digits.Substring(lead, 3 - lead).TrimEnd('0');
            text = digits.Substring(0, lead) + (rest.Length > 0 ? "." + rest : "") + Unit(group);
        }
        return _bigIntValue.Sign < 0 ? "-" + text : text;
    }

    private static string Unit(int group)
    {
        if (group < Units.Length)
        {
            return Units[group];
        }
        // Past T, letters are written in base 26 from n, with at least two: group 5 (10^15) gives
        // aa, 6 gives ab, 30 gives az and 31 gives ba.
        int n = group - Units.Length;
        string unit = ((char)('a' + n % 26)).ToString();
        do
        {
            n /= 26;
            unit = (char)('a' + n % 26) + unit;
        }
        while (n >= 26);
        return unit;
    }

    /// <summary>
    /// Parses a plain invariant decimal such as "-12.5" or a whole number of any size; digits past
    /// six places are cut off and empty text is zero.
    /// </summary>
    public static BigDecimal Parse(string text)
    {
        // Null and blank text count as empty.
        text = text == null ? "" : text.Trim();
        if (text.Length == 0)
        {
            return Zero;
        }
        bool negative = text[0] == '-';
        if (negative || text[0] == '+')
        {
            text = text.Substring(1);
        }
        int dot = text.IndexOf('.');
        string whole = dot < 0 ? text : text.Substring(0, dot);
        string fraction = dot < 0 ? "" : text.Substring(dot + 1);
        // Padding or cutting to six digits makes whole plus fraction the raw value: -12.5 gives 12
        // and 500000, so raw 12,500,000, then negated.
        fraction = fraction.Length > Scale ? fraction.Substring(0, Scale) : fraction.PadRight(Scale, '0');
        // NumberStyles.None accepts digits only, so a second sign, an exponent, a comma or an
        // inner space throws FormatException.
        BigInteger raw = BigInteger.Parse(whole + fraction, NumberStyles.None, CultureInfo.InvariantCulture);
        return FromRaw(negative ? -raw : raw);
    }

    public XmlSchema GetSchema()
    {
        return null;
    }

    public void ReadXml(XmlReader reader)
    {
        // Reads the element's text and moves past it; what WriteXml wrote parses back to the same
        // raw value, since RealValue never gives more than six places.
        _bigIntValue = Parse(reader.ReadElementContentAsString())._bigIntValue;
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteString(RealValue());
    }
}
