/*
 * Maps a JSON object with a "keys" array into Key objects, each holding a numeric keyId and its
 * key text in PEM and base64 forms.
 */
using Newtonsoft.Json;

namespace Dto
{
    public class GoogleAdMobPublicKey
    {
        [JsonProperty("keys")]
        public Key[] Keys { get; set; }
    }

    public class Key
    {
        [JsonProperty("keyId")]
        public long KeyId { get; set; }

        [JsonProperty("pem")]
        public string Pem { get; set; }

        [JsonProperty("base64")]
        public string Base64 { get; set; }
    }
}
