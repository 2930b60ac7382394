public class Weapon_OnePunch : WeaponBase
{

}
