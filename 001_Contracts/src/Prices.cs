/*
 * Holds five fixed integer pairs, added once in the static constructor, and finds a key by its
 * value.
 */
using System.Collections.Concurrent;
using System.Linq;

namespace Contracts
{
    public static class Prices
    {
        public static readonly ConcurrentDictionary<int, int> PriceToCount;

        static Prices()
        {
            PriceToCount = new ConcurrentDictionary<int, int>();
            PriceToCount.TryAdd(1000, 19);
            PriceToCount.TryAdd(10000, 59);
            PriceToCount.TryAdd(100000, 299);
            PriceToCount.TryAdd(500000, 499);
            PriceToCount.TryAdd(1000000, 899);
        }

        public static int GetAmountToAdd(int paid)
        {
            // Searches values, not keys: paid 59 returns 10000, and an unmatched value makes First
            // throw InvalidOperationException.
            return PriceToCount
                .Where(kv => kv.Value == paid).First().Key;
        }
    }
}
