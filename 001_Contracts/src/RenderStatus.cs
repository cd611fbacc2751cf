/*
 * Stores render states in a byte; Undefined is zero and PrepearedForDeleting five.
 */
namespace Contracts;

public enum RenderStatus: byte
{
    Undefined,
    Pending,
    Completed,
    Failed,
    Deleted,
    PrepearedForDeleting
}
