using Web.Report_Template;
using Xunit;

namespace CRM.Tests
{
    /// <summary>
    /// The unit is passed with its leading space, since every expected text ends in " đồng" right
    /// after the last word. The 1234.6 case expects 1235, so amounts are rounded rather than
    /// truncated.
    /// </summary>
    public class DocTienTests
    {
        // One amount a rule: zero, "mười" and "một" after it, "lăm", "mốt", "linh", round hundreds, "không trăm" inside a larger number,
        // thousands and millions, "tỷ", rounding, and a negative amount.
        [Theory]
        [InlineData(0, "Không đồng")]
        [InlineData(11, "Mười một đồng")]
        [InlineData(15, "Mười lăm đồng")]
        [InlineData(21, "Hai mươi mốt đồng")]
        [InlineData(105, "Một trăm linh năm đồng")]
        [InlineData(300, "Ba trăm đồng")]
        [InlineData(2010, "Hai nghìn không trăm mười đồng")]
        [InlineData(1250000, "Một triệu hai trăm năm mươi nghìn đồng")]
        [InlineData(3000000000, "Ba tỷ đồng")]
        [InlineData(1234.6, "Một nghìn hai trăm ba mươi lăm đồng")]
        [InlineData(-21, "Âm hai mươi mốt đồng")]
        public void ReadsAmountsInWords(double amount, string expected)
        {
            Assert.Equal(expected, new DocTien().DocTienBangChu(amount, " đồng"));
        }
    }
}
