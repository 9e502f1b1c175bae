/*
 * Declares a click callback delegate that takes one untyped argument.
 */
namespace Eldeto.Common.Define
{
    public delegate void EvtOnClick(object o);
}
