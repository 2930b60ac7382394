public class Weapon_Fan : WeaponBase
{

}
