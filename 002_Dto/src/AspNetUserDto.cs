/*
 * Holds a user's identity, login, balance, locale, token, registration date and count fields as
 * plain settable properties with no logic.
 */
using Contracts;
using Newtonsoft.Json;
using System;

namespace Dto
{
    public class AspNetUserDto
    {
        public string UniqueId { get; set; }

        public string Name { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public LoginProvider LoginProvider { get; set; }

        public string LoginIdentifier { get; set; }

        /// <summary>
        /// A plain int with no range check here, so negative balances are accepted.
        /// </summary>
        public int Balance { get; set; }

        public string Locale { get; set; }

        public string JwtToken { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Nullable, so a missing registration date reads as null instead of the DateTimeOffset
        /// default.
        /// </summary>
        public DateTimeOffset? DateRegistered { get; set; }

        public string Version { get; set; }

        public int CountOfChildren { get; set; }

        public int CountOfRenders { get; set; }

        public string AppleUserId { get; set; }

        public string AppleSecureToken { get; set; }

        public string AppleUserStatus { get; set; }

        public bool IsExisted { get; set; }

        // If user chose to keep files
        public bool KeepFiles { get; set; }
    }
}
