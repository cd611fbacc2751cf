/*
 * Maps the JSON body of a YooKassa payment notification for Newtonsoft.Json, with type and event
 * strings at the top and an InfoDto payload under "object". InfoDto nests AmountDto,
 * AuthorizationDetailsDto and PaymentMethodDto, which in turn nests CardDto; JsonProperty ties
 * each property to its lowercase or snake_case key. Nested objects absent from the JSON stay null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Dto
{
    public class YooKassaPaymentCallback
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("event")]
        public string Event { get; set; }

        [JsonProperty("object")]
        public InfoDto Object { get; set; }
    }

    public sealed class InfoDto
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("paid")]
        public bool Paid { get; set; }

        [JsonProperty("amount")]
        public AmountDto Amount { get; set; }

        [JsonProperty("authorization_details")]
        public AuthorizationDetailsDto AuthorizationDetails { get; set; }

        [JsonProperty("created_at")]
        public DateTimeOffset CreatedAt { get; set; }

        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// Non-nullable, so an absent expires_at leaves the default DateTimeOffset and a JSON null
        /// fails to convert.
        /// </summary>
        [JsonProperty("expires_at")]
        public DateTimeOffset ExpiresAt { get; set; }

        [JsonProperty("metadata")]
        public Dictionary<string, string> Metadata { get; set; }

        [JsonProperty("payment_method")]
        public PaymentMethodDto PaymentMethod { get; set; }

        [JsonProperty("refundable")]
        public bool Refundable { get; set; }

        [JsonProperty("test")]
        public bool Test { get; set; }
    }

    public sealed class AmountDto
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("currency")]
        public string Currency { get; set; }
    }

    public sealed class PaymentMethodDto
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty("saved")]
        public bool Saved { get; set; }

        [JsonProperty("card")]
        public CardDto Card { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }
    }

    public sealed class AuthorizationDetailsDto
    {
        [JsonProperty("rrn")]
        public string Rrn { get; set; }

        [JsonProperty("auth_code")]
        public string AuthCode { get; set; }
    }

    public sealed class CardDto
    {
        /// <summary>
        /// As a long, a first6 sent as the text "012345" becomes 12345, losing its leading zero.
        /// </summary>
        [JsonProperty("first6")]
        public long First6 { get; set; }

        [JsonProperty("last4")]
        public long Last4 { get; set; }

        /// <summary>
        /// A string, so a month such as "03" keeps its leading zero, unlike the numeric year.
        /// </summary>
        [JsonProperty("expiry_month")]
        public string ExpiryMonth { get; set; }

        [JsonProperty("expiry_year")]
        public long ExpiryYear { get; set; }

        [JsonProperty("card_type")]
        public string CardType { get; set; }

        [JsonProperty("issuer_country")]
        public string IssuerCountry { get; set; }

        [JsonProperty("issuer_name")]
        public string IssuerName { get; set; }
    }
}
