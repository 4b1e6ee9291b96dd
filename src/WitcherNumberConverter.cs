using System;

/// <summary>
/// Converts between long and a base of up to 64, using the digit alphabet below in order.
/// </summary>
public class WitcherNumberConverter
{
    private const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyzéè";
    private const int BitsInLong = 64;

    /// <summary>
    /// Converts the string representation of a number in an arbitrary numeral system to its 64-bit signed integer equivalent.
    /// </summary>
    /// <param name="number">A string containing a number to convert.</param>
    /// <param name="radix">The base of the number in string, between 2 and the number of available digits.</param>
    /// <exception cref="System.ArgumentException">
    /// The radix is out of range, or the number contains an invalid character.
    /// </exception>
    public long ArbitraryToDecimalSystem(string number, int radix = 64)
    {
        // Radix cannot exceed the alphabet length, since each digit value indexes into Digits.
        if (radix < 2 || radix > Digits.Length)
            throw new ArgumentException("The radix must be >= 2 and <= " + Digits.Length);

        if (String.IsNullOrEmpty(number))
            return 0;

        long result = 0;
        long multiplier = 1;
        for (int i = number.Length - 1; i >= 0; i--)
        {
            var c = number[i];
            // A leading '-' is accepted only at position 0; anywhere else it fails as an invalid
            // character.
            if (i == 0 && c == '-')
            {
                // This is the negative sign symbol
                result = -result;
                break;
            }
            // IndexOf is case sensitive, so 'a' and 'A' are different digit values.
            var digit = Digits.IndexOf(c);
            if (digit == -1 || digit >= radix)
                throw new ArgumentException(
                    "Invalid character " + c + " in the arbitrary numeral system number",
                    "number");

            // Too many digits overflow silently, since long arithmetic is unchecked by default.
            result += digit * multiplier;
            multiplier *= radix;
        }

        return result;
    }

    /// <summary>
    /// Converts the integer 64-bit number to an arbitrary numeral system with the specified radix.
    /// </summary>
    /// <param name="decimalNumber">The number to convert.</param>
    /// <param name="radix">The radix of the destination numeral system (up to the number of available digits).</param>
    /// <exception cref="System.ArgumentException">The radix is out of range.</exception>
    public string DecimalToArbitrarySystem(long decimalNumber, int radix = 64)
    {
        if (radix < 2 || radix > Digits.Length)
            throw new ArgumentException("The radix must be >= 2 and <= " + Digits.Length);

        if (decimalNumber == 0)
            return "0";

        int index = BitsInLong - 1;
        // Math.Abs throws OverflowException for long.MinValue, so that value cannot be converted.
        long currentNumber = Math.Abs(decimalNumber);
        var charArray = new char[BitsInLong];

        while (currentNumber != 0)
        {
            int remainder = (int)(currentNumber % radix);
            // Digits are filled from the end of the buffer backwards; 64 chars covers the longest
            // case, base 2 of a 63-bit magnitude.
            charArray[index--] = Digits[remainder];
            currentNumber = currentNumber / radix;
        }

        // Takes only the filled tail, e.g. 255 in base 16 leaves index at 61 and yields "FF".
        string result = new String(charArray, index + 1, BitsInLong - index - 1);
        if (decimalNumber < 0)
        {
            result = "-" + result;
        }

        return result;
    }
}
