/*
 * Keeps an in-memory set of user ids that are currently held, stored as the keys of a
 * ConcurrentDictionary, so that only one caller at a time can hold a given user.
 */
using System.Collections.Concurrent;
using System.Text;

namespace Utils {
    /// <summary>
    /// Thread-Safe
    /// </summary>
    public static class UserLockConcurrencyIsNotExtension {
        public readonly static ConcurrentDictionary<string, string> Locked = new();

        /// <returns>True, if lock succeeds</returns>
        public static bool Lock(string userId) {
            // TryAdd fails if the id is already present, so a second Lock for the same user
            // returns false; locks are not reentrant, and a null id throws.
            return Locked.TryAdd(userId, string.Empty);
        }

        /// <returns>True, if unlock succeeds</returns>
        public static bool Unlock(string userId) {
            return Locked.TryRemove(userId, out _);
        }

        /// <returns>All locked users in string</returns>
        public static string GetAll() {
            StringBuilder sb = new();

            foreach(var item in Locked) {
                // Lock stores empty values, so each line it produces is the user id followed by a
                // space.
                sb.AppendLine(item.Key + " " + item.Value);
            }
                

            return sb.ToString();
        }
    }
}
