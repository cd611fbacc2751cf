/*
 * Names outcomes of a subscription status check; Undefined is zero, Expired four.
 */
namespace Contracts;
public enum SubscriptionStatusResponse
{
    Undefined,
    PurchaseDoesntExist,
    Active,
    ActiveForAnotherJalsaRiaAccount,
    Expired
}
