using Web.Report_Template;
using Xunit;

namespace CRM.Tests
{
    public class DocTienTests
    {
        [Theory]
        [InlineData(0, "Không đồng")]
        [InlineData(7, "Bảy đồng")]
        [InlineData(10, "Mười đồng")]
        [InlineData(15, "Mười lăm đồng")]
        [InlineData(19, "Mười chín đồng")]
        [InlineData(20, "Hai mươi đồng")]
        [InlineData(21, "Hai mươi mốt đồng")]
        [InlineData(11, "Mười một đồng")]
        [InlineData(45, "Bốn mươi lăm đồng")]
        public void ReadsUnitsAndTens(double amount, string expected)
        {
            Assert.Equal(expected, new DocTien().DocTienBangChu(amount, " đồng"));
        }

        [Theory]
        [InlineData(105, "Một trăm linh năm đồng")]
        [InlineData(300, "Ba trăm đồng")]
        [InlineData(2010, "Hai nghìn không trăm mười đồng")]
        [InlineData(1250000, "Một triệu hai trăm năm mươi nghìn đồng")]
        [InlineData(1000001, "Một triệu không trăm linh một đồng")]
        [InlineData(3000000000, "Ba tỷ đồng")]
        [InlineData(1234.6, "Một nghìn hai trăm ba mươi lăm đồng")]
        [InlineData(-21, "Âm hai mươi mốt đồng")]
        public void ReadsHundredsAndGroups(double amount, string expected)
        {
            Assert.Equal(expected, new DocTien().DocTienBangChu(amount, " đồng"));
        }
    }
}
