/*
 * Produces random 8-character alphanumeric strings, using a separate Random for each thread so
 * that concurrent callers do not share an instance.
 */
using System;
using System.Text;

namespace Utils {
    public static class ConcurrentRandomiser {
        /// <summary>
        /// Field initializers on a ThreadStatic field run on one thread only, so the Random is
        /// created lazily on first access in each thread.
        /// </summary>
        [ThreadStatic]
        static Random _random;

        public static Random Random => _random ?? (_random = new Random());

        public static string GetRandomString() {
            StringBuilder sb = new();

            Random rnd = Random;

            char ch;
            int n = 0;

            while (sb.Length < 8) {
                // About 14 in 51 draws pick a digit from '1' to '9', with no '0'; the rest pick a
                // code from 'A' to 'z', and the six punctuation codes between the two letter cases
                // fail IsLetterOrDigit and are drawn again.
                ch = rnd.Next(0, 51) > 36 ? Convert.ToChar(rnd.Next(49, 58)) : Convert.ToChar(rnd.Next(65, 123));

                if (Char.IsLetterOrDigit(ch)) {
                    sb.Append(ch);
                }

                n++;
            }

            return sb.ToString();
        }
    }
}
