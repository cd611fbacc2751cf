/*
 * Names reasons for a deposit, with Undefined as the zero default value.
 */
namespace Contracts;

public enum DepositReason
{
    Undefined,
    Registration,
    Bonus,
    TopUp,
    Referal,
    Render,
    Refund
}
