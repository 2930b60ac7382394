public class Weapon_Lightning : WeaponBase
{

}
