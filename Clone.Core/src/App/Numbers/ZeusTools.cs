/*
 * Formats a coin amount according to iType. Type 0 abbreviates with up to two truncated decimals
 * and type 2 abbreviates with none. Types 1 and 4 group thousands with ',' or '.', and any other
 * type prints plain digits. The value is first truncated to a long, formatting works on its
 * absolute value, and the sign is added at the end.
 */
using System;
using System.Globalization;

namespace Clone.Core.App.Numbers {
    /// <summary>金额字符串格式化：缩写或千分位。</summary>
    public static class ZeusTools {
        static readonly string[] AbbrevSuffix =
            { "", "K", "M", "B", "T", "MB", "BB" };

        public static string GetMonyString(
            double jq,
            int iType = 0,
            bool bShowPlusFlag = false) {
            long iJQ = (long)jq;

            string strMonyString = "";
            switch (iType) {
                case 0:
                case 2: {
                    if (iType == 0) {
                        long absJQ = Math.Abs(iJQ);
                        long pt = 0;
                        int iPerIndex = 0;
                        // Each pass keeps the three digits just removed in pt, so after the loop
                        // pt holds the group right below the leading one. For example, 1,234,567
                        // ends with absJQ 1, pt 234 and iPerIndex 2 ("M").
                        while (absJQ >= 1000) {
                            pt = absJQ % 1000;
                            absJQ /= 1000;
                            if (absJQ > 0) {
                                iPerIndex++;
                            }
                        }

                        if (iPerIndex <= 6) {
                            string sufix = AbbrevSuffix[iPerIndex];
                            if (iPerIndex == 0) {
                                strMonyString = absJQ.ToString(CultureInfo.InvariantCulture);
                            } else if (pt <= 0) {
                                strMonyString = absJQ.ToString(CultureInfo.InvariantCulture) + sufix;
                            } else if ((pt / 10) % 10 != 0) {
                                strMonyString = absJQ.ToString(CultureInfo.InvariantCulture) + "." +
                                                (pt / 10).ToString("D2", CultureInfo.InvariantCulture) +
                                                sufix;
                            } else {
                                strMonyString = absJQ.ToString(CultureInfo.InvariantCulture) + "." +
                                                (pt / 100).ToString(CultureInfo.InvariantCulture) +
                                                sufix;
                            }
                        }
                    } else {
                        long tempT = Math.Abs(iJQ);
                        int iPerIndex = 0;
                        while (tempT >= 1000) {
                            tempT /= 1000;
                            if (tempT > 0) {
                                iPerIndex++;
                            }
                        }

                        // Type 2 drops the remainder entirely, so 1,234,567 prints as "1M".
                        if (iPerIndex == 0) {
                            strMonyString = tempT.ToString(CultureInfo.InvariantCulture);
                        } else if (iPerIndex <= 6) {
                            strMonyString = tempT.ToString(CultureInfo.InvariantCulture) + AbbrevSuffix[iPerIndex];
                        }
                    }

                    break;
                }
                case 1:
                case 4: {
                    string str = Math.Abs(iJQ).ToString(CultureInfo.InvariantCulture);
                    var newStr = new System.Text.StringBuilder();
                    int iCount = 0;
                    for (int i = str.Length - 1; i >= 0; i--) {
                        newStr.Insert(0, str[i]);
                        iCount++;
                        // The length check stops a separator before the first digit, so 123456
                        // gives "123,456" rather than ",123,456".
                        if (iCount % 3 == 0 && iCount != str.Length) {
                            newStr.Insert(0, iType == 4 ? '.' : ',');
                        }
                    }

                    strMonyString = newStr.ToString();
                    break;
                }
                default:
                    strMonyString = Math.Abs(iJQ).ToString(CultureInfo.InvariantCulture);
                    break;
            }

            // Zero and positive amounts get '+' only when bShowPlusFlag is set; negatives always
            // get '-'.
            return iJQ >= 0 ? (bShowPlusFlag ? "+" : "") + strMonyString : "-" + strMonyString;
        }
    }
}
