/*
 * Formats numbers for display with two decimals, optionally with a percent sign, a forced sign or
 * a factor of 100.
 */
using UnityEngine;

namespace Ixvovik
{
    public class ConvertUtil
    {
        public static string ConvertPercentString(float num, bool bSign = false)
        {
            // With bSign, the two-section format writes +1.50 for 1.5 and -1.50 for -1.5; zero
            // uses the first section and shows +0.00.
            if (!bSign)
            	return string.Format("{0:0.00}%", num);
            else
            	return string.Format("{0:+0.00;-0.00}%", num);
        }
		
        /// <summary>
        /// Scales by 100 first: 0.1234 becomes 12.34%, or +12.34% with bSign.
        /// </summary>
        public static string ConvertPercentStringMultiply100(float num, bool bSign = false)
        {
            if (!bSign)
                return string.Format("{0:0.00}%", num * 100f);
            else
                return string.Format("{0:+0.00;-0.00}%", num * 100f);
        }
		
        public static string ConvertFloatString(float num, bool bSign = false)
        {
            if (!bSign)
            	return string.Format("{0:0.00}", num);
            else
            	return string.Format("{0:+0.00;-0.00}", num);
        }
		
        public static string ConvertFloatStringMultiply100(float num, bool bSign = false)
        {
            if (!bSign)
                return string.Format("{0:0.00}", num * 100f);
            else
                return string.Format("{0:+0.00;-0.00}", num * 100f);
        }
		
        public static string ConvertIntString(int num)
        {
            return num.ToString();
        }
        public static string ConvertIntString(float num)
        {
            // The cast truncates toward zero: 2.9 gives "2" and -2.9 gives "-2".
            return string.Format("{0}", (int)num);
        }
    }
}
