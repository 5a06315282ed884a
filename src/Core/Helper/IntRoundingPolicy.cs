/*
 * The ways an integer result may be rounded, or None.
 */
namespace Terminus.Core.Helper
{
    public enum IntRoundingPolicy
    {
        None,
        Round,
        Floor,
        Ceiling
    }
}
