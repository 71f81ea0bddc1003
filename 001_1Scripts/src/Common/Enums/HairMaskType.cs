/*
 * Lists three hair mask modes with fixed values 0, 1 and 2.
 */
namespace HeroEditor.Common.Enums
{
    public enum HairMaskType
    {
        None = 0,
        HelmetMask = 1,
        HeadMask = 2
    }
}
