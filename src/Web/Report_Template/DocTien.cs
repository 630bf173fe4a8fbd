/*
 * Spells an amount in Vietnamese number words. DocTienBangChu rounds to a whole number and walks
 * groups of three digits from the right. Each nonzero group is spelled by DocBaSo and gets its
 * scale word, with the billions word repeated once per three groups. The sign word, the capital
 * first letter and the suffix come last.
 */
using System;

namespace Web.Report_Template
{
    public class DocTien
    {
        static readonly string[] So = { "không", "một", "hai", "ba", "bốn", "năm", "sáu", "bảy", "tám", "chín" };
        static readonly string[] Hang = { "", " nghìn", " triệu" };

        public string DocTienBangChu(double amount, string suffix)
        {
            long n = (long)Math.Round(amount, MidpointRounding.AwayFromZero);
            string s = n == 0 ? "không" : "";
            string dau = n < 0 ? "âm " : "";
            n = Math.Abs(n);
            for (int i = 0; n > 0; i++, n /= 1000)
            {
                int nhom = (int)(n % 1000);
                if (nhom == 0) continue;
                string hang = Hang[i % 3];
                for (int k = 0; k < i / 3; k++) hang += " tỷ";
                // Lower groups read their hundreds digit even when it is zero. For 1005, the group
                // 5 gives "không trăm linh năm" and the group 1 gives "một nghìn", so the result
                // is "Một nghìn không trăm linh năm".
                s = DocBaSo(nhom, n >= 1000) + hang + (s == "" ? "" : " " + s);
            }
            s = dau + s;
            return char.ToUpper(s[0]) + s.Substring(1) + suffix;
        }

        static string DocBaSo(int nhom, bool docTram)
        {
            int tram = nhom / 100, chuc = nhom / 10 % 10, donVi = nhom % 10;
            string s = docTram || tram > 0 ? So[tram] + " trăm" : "";
            if (chuc > 1) s += " " + So[chuc] + " mươi";
            else if (chuc == 1) s += " mười";
            else if (donVi > 0 && s != "") s += " linh";
            if (donVi == 1 && chuc > 1) s += " mốt";
            else if (donVi == 5 && chuc > 0) s += " lăm";
            else if (donVi > 0) s += " " + So[donVi];
            return s.Trim();
        }
    }
}
