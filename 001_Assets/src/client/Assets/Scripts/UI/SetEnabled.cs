/*
 * Declares a callback delegate that takes a single enabled flag.
 */
namespace Eldeto.Common.Define
{
    public delegate void SetEnabled(bool isEnabled);
}
