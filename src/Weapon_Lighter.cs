public class Weapon_Lighter : WeaponBase
{

}
