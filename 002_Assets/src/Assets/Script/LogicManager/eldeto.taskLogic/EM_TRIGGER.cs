/*
 * Holds a single trigger id, NEWBIE_GUIDE, fixed at 40.
 */
namespace Eldeto.Common
{
    public enum EM_TRIGGER
    {
        NEWBIE_GUIDE = 40,
    }
}
