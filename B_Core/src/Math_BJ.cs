using System.Windows.Forms;

namespace B_Core
{
    public static class Math_BJ  {
        /// <summary>
        /// Returns -1 for any n &lt;= 0, including 0, so callers must treat -1 as "no result"
        /// rather than as a value.
        /// </summary>
        public static long factorial(long n) 
        {
            if (n <= 0)
                return -1;

            long r = 1;
            for (long i = 1; i <= n; i++)
            {
                r *= i;
            }

            return r;
        }

        /// <summary>
        /// Computes n choose r from the falling product n*(n-1)*...*(n-r+1), divided by 1, 2, ..., r
        /// step by step, so each step is a whole C(n, k) and (52, 13) does not overflow. For
        /// example, (5, 2) gives 5 / 1 = 5, then 5 * 4 / 2 = 10. Returns -1 when n &lt; 2, r &lt; 1
        /// or r &gt; n.
        /// </summary>
        public static long CombinationsNoRep(long n, long r)
        {
            long r_ret = -1;
            long r_temp = 0;
            long r_fact = 0;

            if (n < 2)
                return r_ret;

            if (r < 1)
                return r_ret;

            if (n < r)
                return r_ret;

            r_temp = n;
            r_ret = 1;

            for (; r_temp > n - r; r_temp--)
            {
                r_ret = r_ret * r_temp / ++r_fact;
            }

            return r_ret;
         }
     }
    
}
