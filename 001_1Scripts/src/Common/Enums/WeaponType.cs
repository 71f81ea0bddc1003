/*
 * Lists seven weapon categories with fixed values 0 to 6, grouped by grip and kind.
 */
namespace HeroEditor.Common.Enums
{
    public enum WeaponType
    {
        Melee1H = 0,
        Melee2H = 1,
        MeleePaired = 2,
        Bow = 3,
        Firearms1H = 4,
        Firearms2H = 5,
        FirearmsPaired = 6
    }
}
