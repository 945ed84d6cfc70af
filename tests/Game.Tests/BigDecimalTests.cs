/*
 * Checks BigDecimal as a fixed-point number whose raw BigInteger counts millionths. The tests
 * cover arithmetic that truncates toward zero, comparisons with plain numbers on either side, and
 * short display text with a unit suffix. They also cover exact decimal text and parsing, powers,
 * large doubles and XML serialization. Raw reaches into _bigIntValue directly so that results can
 * be pinned to the millionth.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Xml.Serialization;
using Xunit;

public class BigDecimalTests
{
    /// <summary>
    /// Mixes a BigDecimal field, an int and a BigDecimal property, so the XML test can see that the
    /// elements after each BigDecimal still read.
    /// </summary>
    public class Holder
    {
        public BigDecimal Coins;
        public int Grade;
        public BigDecimal Other { get; set; }
    }

    /// <summary>
    /// Builds a value straight from raw millionths, so Raw(1) is 0.000001.
    /// </summary>
    private static BigDecimal Raw(long raw)
    {
        return new BigDecimal { _bigIntValue = raw };
    }

    [Fact]
    public void Arithmetic_KeepsSixPlacesAndTruncatesTowardZero()
    {
        Assert.True(((BigDecimal)10 - 10)._bigIntValue == 0);
        // 3.2 comes in as exactly 3.200000, so the double's binary error does not show in the
        // product.
        Assert.Equal((BigDecimal)32, (BigDecimal)3.2 * 10);
        // Unlike double addition, 0.1 + 0.2 gives exactly 0.3 at six places.
        Assert.Equal((BigDecimal)0.3, (BigDecimal)0.1 + 0.2);
        // The float 0.1f is slightly off 0.1 in binary, yet it converts to 0.100000.
        Assert.Equal((BigDecimal)0.1, (BigDecimal)0.1f);
        // 1/3 truncates to 0.333333, and times 3 that gives 0.999999, not 1.
        Assert.Equal(Raw(999999), (BigDecimal)1 / 3 * 3);
        Assert.Equal(Raw(666666), (BigDecimal)2 / 3);
        // Negatives also truncate toward zero, giving -0.666666 rather than -0.666667.
        Assert.Equal(Raw(-666666), (BigDecimal)(-2) / 3);
        // 0.000003 times 0.5 is 1.5 millionths, which is cut to 1.
        Assert.Equal(Raw(1), Raw(3) * 0.5);
        Assert.Equal((BigDecimal)200, (BigDecimal)2000 / ((2f + 1 * 3f) * 2f));
        // 1.5 millionths given as a double becomes 2, so the conversion from double does not
        // truncate the way the arithmetic does.
        Assert.Equal(Raw(2), (BigDecimal)0.0000015);
        // Division by zero throws instead of giving an infinity.
        Assert.Throws<DivideByZeroException>(() => (BigDecimal)1 / 0);
    }

    [Fact]
    public void Comparisons_WorkWithNumbersOnEitherSide()
    {
        BigDecimal x = 2.5;
        Assert.True(x > 2 && x < 3 && 2 < x && 3.0 > x && x >= 2.5f && x <= 2.5 && x != 0 && 0 != x);
        // Equals with a boxed double is false; only a boxed BigDecimal compares by value.
        Assert.True(x == new BigDecimal(x) && x.Equals((object)(BigDecimal)2.5) && !x.Equals((object)2.5));
        Assert.Equal(((BigDecimal)2.5).GetHashCode(), x.GetHashCode());
        Assert.True(x.CompareTo(3) < 0 && x.CompareTo(-1) > 0 && x.CompareTo(2.5) == 0);
        Assert.True(BigDecimal.Zero == 0 && BigDecimal.Zero == new BigDecimal(0L) && (BigDecimal)(-1) < BigDecimal.Zero);
    }

    /// <summary>
    /// Below 1000 the text keeps at most two decimals, cut rather than rounded, so 0.579 shows as
    /// 0.57. From 1000 up it shows three significant digits, also cut, with one unit per factor of
    /// 1000: K, M, B, T, then two letters, aa at 1e15 through az at 1e90 and ba at 1e93. For
    /// example 12345 is 12.345K, which shows as 12.3K. A value that cuts to zero, such as -0.001,
    /// loses its sign.
    /// </summary>
    [Theory]
    [InlineData(0, "0")]
    [InlineData(10, "10")]
    [InlineData(3.2, "3.2")]
    [InlineData(0.57, "0.57")]
    [InlineData(0.579, "0.57")]
    [InlineData(999.999, "999.99")]
    [InlineData(-0.001, "0")]
    [InlineData(-3.25, "-3.25")]
    [InlineData(1000, "1K")]
    [InlineData(12345, "12.3K")]
    [InlineData(999999, "999K")]
    [InlineData(1000000, "1M")]
    [InlineData(4800000, "4.8M")]
    [InlineData(123456789, "123M")]
    [InlineData(-4800000, "-4.8M")]
    [InlineData(2.5e9, "2.5B")]
    [InlineData(1e12, "1T")]
    [InlineData(1e15, "1aa")]
    [InlineData(1e18, "1ab")]
    [InlineData(1e93, "1ba")]
    public void ToString_ShowsTwoDecimalsOrThreeDigitsAndUnit(double value, string expected)
    {
        Assert.Equal(expected, ((BigDecimal)value).ToString());
    }

    /// <summary>
    /// RealValue writes the full decimal with no unit and no trailing zeros, and Parse reads that
    /// text back to the same value, from one millionth up to 21 digits.
    /// </summary>
    [Theory]
    [InlineData(2500, "2500")]
    [InlineData(12.5, "12.5")]
    [InlineData(-3.25, "-3.25")]
    [InlineData(-0.5, "-0.5")]
    [InlineData(0.000001, "0.000001")]
    [InlineData(0, "0")]
    [InlineData(1e20, "100000000000000000000")]
    public void RealValue_AndParse_RoundTrip(double value, string expected)
    {
        Assert.Equal(expected, ((BigDecimal)value).RealValue());
        Assert.Equal((BigDecimal)value, BigDecimal.Parse(expected));
    }

    [Fact]
    public void Pow_AndGetWholePart()
    {
        // 4 to the power 2 is 16, so its whole part times 100 is 1600.
        Assert.Equal(new BigInteger(1600), (100 * BigDecimal.Pow(4, 3 - 1).GetWholePart()));
        Assert.Equal(BigInteger.Pow(20, 50), BigDecimal.Pow(20, 50).GetWholePart());
        // An integer power stays exact, so 20 to the 50th matches BigInteger.Pow.
        Assert.Equal((BigDecimal)BigInteger.Pow(20, 50), BigDecimal.Pow(20, 50));
        Assert.Equal("1az", BigDecimal.Pow(10, 90).ToString());
        Assert.Equal((BigDecimal)1, BigDecimal.Pow(7.5, 0));
        Assert.Equal((BigDecimal)(-3.375), BigDecimal.Pow(-1.5, 3));
        // The whole part is cut toward zero: -2.9 gives -2, not -3.
        Assert.Equal(new BigInteger(-2), ((BigDecimal)(-2.9)).GetWholePart());
        BigDecimal radix = Math.Pow(Math.E, 0.15);
        // e to the 0.15 is about 1.1618342, which is stored cut to six places as 1.161834.
        Assert.Equal((BigDecimal)1.161834, radix);
        double expected = Math.Pow(1.161834, 300);
        // Three hundred multiplications of the cut radix must stay within one part in a billion of
        // the double power, so truncation at each step must not pile up past that.
        Assert.InRange((double)BigDecimal.Pow(radix, 300) / expected, 1 - 1e-9, 1 + 1e-9);
    }

    [Fact]
    public void LargeDoubles_ConvertExactly()
    {
        BigDecimal big = 1e100;
        // The raw value is the exact integer that the double 1e100 holds, times a million.
        Assert.Equal(new BigInteger(1e100) * BigInteger.Pow(10, 6), big._bigIntValue);
        Assert.InRange((double)big / 1e100, 1 - 1e-9, 1 + 1e-9);
        Assert.InRange((double)(BigDecimal)1e300 / 1e300, 1 - 1e-9, 1 + 1e-9);
        // A double near 1.3e130 times a BigDecimal, converted back to double, keeps its relative
        // error under 1e-9.
        Assert.InRange((double)(Math.Pow(20, 100) * (BigDecimal)400), 400 * Math.Pow(20, 100) * (1 - 1e-9), 400 * Math.Pow(20, 100) * (1 + 1e-9));
        Assert.Equal(2.5f, (float)(BigDecimal)2.5);
    }

    [Fact]
    public void Xml_RoundTripKeepsFollowingFields()
    {
        var list = new List<Holder>
        {
            new Holder { Coins = 12.5, Grade = 7, Other = 1e30 },
            new Holder { Coins = -3.25, Grade = 8, Other = BigDecimal.Pow(20, 60) },
        };
        var serializer = new XmlSerializer(typeof(List<Holder>));
        var writer = new StringWriter();
        serializer.Serialize(writer, list);
        // The element text is the plain decimal, not the short display form.
        Assert.Contains("<Coins>12.5</Coins>", writer.ToString());

        var back = (List<Holder>)serializer.Deserialize(new StringReader(writer.ToString()));
        Assert.Equal(2, back.Count);
        Assert.Equal((BigDecimal)12.5, back[0].Coins);
        Assert.Equal(7, back[0].Grade);
        Assert.Equal((BigDecimal)1e30, back[0].Other);
        Assert.Equal((BigDecimal)(-3.25), back[1].Coins);
        Assert.Equal(8, back[1].Grade);
        Assert.Equal(BigDecimal.Pow(20, 60), back[1].Other);

        var single = new XmlSerializer(typeof(Holder));
        // An empty Coins element reads as zero, and Grade and Other after it must still be read.
        string xml = "<Holder><Coins /><Grade>3</Grade><Other>5</Other></Holder>";
        var empty = (Holder)single.Deserialize(new StringReader(xml));
        Assert.Equal(BigDecimal.Zero, empty.Coins);
        Assert.Equal(3, empty.Grade);
        Assert.Equal((BigDecimal)5, empty.Other);
    }
}
