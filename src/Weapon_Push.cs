public class Weapon_Push : WeaponBase
{

}
