/*
 * Splits an amount into whole rupees and paise and spells each with the Indian grouping, recursing
 * on the crore, lakh and thousand parts; the sign is dropped, so a negative amount reads like its
 * absolute value.
 */
using System;

namespace AmountInWords
{
    /// <summary>
    /// Writes an amount in words the Indian way: thousand, lakh (1,00,000) and crore (1,00,00,000),
    /// e.g. 1234567.50 gives "Rupees Twelve Lakh Thirty Four Thousand Five Hundred Sixty Seven and Fifty Paise Only".
    /// </summary>
    public class AmountInWords
    {
        static readonly string[] Ones = { "", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

        public string ConvertIntoWords(decimal amount)
        {
            // Rounding to two places first keeps paise a whole number from 0 to 99; decimal
            // rounding goes to the even digit by default, so 10.505 becomes 10.50.
            amount = Math.Round(Math.Abs(amount), 2);
            long rupees = (long)Math.Floor(amount);
            int paise = (int)((amount - rupees) * 100);
            string words = "Rupees " + (rupees == 0 ? "Zero" : Words(rupees));
            if (paise > 0)
                words += " and " + Words(paise) + " Paise";
            return words + " Only";
        }

        static string Words(long n)
        {
            string s = "";
            // Each group recurses on its quotient, so 1234567 gives Words(12) Lakh, then Words(34)
            // Thousand, then 567 as Five Hundred Sixty Seven; a crore count above 99 recurses
            // again.
            if (n >= 10000000) { s += Words(n / 10000000) + " Crore "; n %= 10000000; }
            if (n >= 100000) { s += Words(n / 100000) + " Lakh "; n %= 100000; }
            if (n >= 1000) { s += Words(n / 1000) + " Thousand "; n %= 1000; }
            if (n >= 100) { s += Ones[n / 100] + " Hundred "; n %= 100; }
            if (n >= 20) { s += Tens[n / 10] + " "; n %= 10; }
            if (n > 0) s += Ones[n];
            return s.Trim();
        }
    }
}
