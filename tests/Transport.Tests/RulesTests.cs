/*
 * Checks two pure helpers against fixed inputs: page dates rewritten into the database's
 * day-month-year form, and rupee amounts written in words using lakh and crore.
 */
using Xunit;

namespace Transport.Tests
{
    public class RulesTests
    {
        [Theory]
        [InlineData("25/12/2026", "25-Dec-2026")]
        [InlineData("1/2/2027", "01-Feb-2027")]
        [InlineData("", "")]
        public void DateConversion_turns_the_pages_dates_into_the_databases_form(string date, string expected)
        {
            // Day and month may have one digit and are padded to two, the month becomes its short
            // name, and an empty date stays empty.
            Assert.Equal(expected, General.DateConversion(date));
        }

        [Theory]
        [InlineData(0, "Rupees Zero Only")]
        [InlineData(1234567.50, "Rupees Twelve Lakh Thirty Four Thousand Five Hundred Sixty Seven and Fifty Paise Only")]
        [InlineData(120000015, "Rupees Twelve Crore Fifteen Only")]
        [InlineData(100, "Rupees One Hundred Only")]
        public void Amounts_are_written_in_words_with_lakh_and_crore(double amount, string expected)
        {
            // 1234567.50 splits as 12 lakh, 34 thousand and 567, and the .50 becomes fifty paise.
            Assert.Equal(expected, new AmountInWords.AmountInWords().ConvertIntoWords((decimal)amount));
        }
    }
}
