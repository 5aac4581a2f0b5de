/*
 * Converts a decimal amount to the Chinese capital form. It walks the integer digits from the
 * left, adding unit and group suffixes, then appends jiao and fen.
 */
using System;
using System.Text;

namespace ACC.Tool
{
    /// <summary>Accounting helpers.</summary>
    public static class ACCFunc
    {
        /// <summary>
        /// An amount in Chinese capital numerals, rounded to the fen: 1004.5 gives "壹仟零肆元伍角整",
        /// 0.05 "伍分", 0 "零元整"; a negative amount starts with "负".
        /// </summary>
        public static string BigMoney(decimal money)
        {
            const string digits = "零壹贰叁肆伍陆柒捌玖";
            string[] units = { "", "拾", "佰", "仟" };
            string[] groups = { "", "万", "亿", "万亿" };
            money = Math.Round(money, 2, MidpointRounding.AwayFromZero);
            if (money == 0) return "零元整";
            StringBuilder sb = new StringBuilder(money < 0 ? "负" : "");
            money = Math.Abs(money);
            decimal yuan = decimal.Truncate(money);
            // After rounding, the fraction has at most two places, so cents is 0 to 99.
            int cents = (int)((money - yuan) * 100);
            string s = yuan == 0 ? "" : yuan.ToString();
            // zero remembers skipped zeros so that a single 零 is written before the next nonzero
            // digit, and groupHasDigit keeps a group suffix off an all-zero group; e.g. 100000
            // gives 壹拾万元整 and 10010 gives 壹万零壹拾元整.
            bool zero = false, groupHasDigit = false;
            for (int i = 0; i < s.Length; i++)
            {
                // pos counts from the rightmost digit: pos % 4 picks 拾/佰/仟 within a group, and pos
                // / 4 picks the group suffix.
                int pos = s.Length - 1 - i, d = s[i] - '0';
                if (d == 0) zero = true;
                else
                {
                    if (zero) sb.Append('零');
                    zero = false;
                    groupHasDigit = true;
                    sb.Append(digits[d]).Append(units[pos % 4]);
                }
                if (pos % 4 == 0)
                {
                    if (groupHasDigit) sb.Append(groups[pos / 4]);
                    groupHasDigit = false;
                }
            }
            if (s.Length > 0) sb.Append('元');
            int jiao = cents / 10, fen = cents % 10;
            if (jiao > 0) sb.Append(digits[jiao]).Append('角');
            else if (fen > 0 && s.Length > 0) sb.Append('零');
            if (fen > 0) sb.Append(digits[fen]).Append('分');
            else sb.Append('整');
            return sb.ToString();
        }
    }
}
