/*
 * Holds one settable string, Reason, as a request payload.
 */
using Newtonsoft.Json;

namespace Dto
{
    public class AccountDeletionRequestDto
    {
        public string Reason { get; set; }
    }
}
