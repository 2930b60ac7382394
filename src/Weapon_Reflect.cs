public class Weapon_Reflect : WeaponBase
{

}
