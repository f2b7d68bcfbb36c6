/*
 * Declares an internal counter that exposes one read-only float Value.
 */
namespace FPSBase.Classes
{
    interface IPerfCounter
    {
        float Value { get; }
    }
}
