public class Weapon_Poop : WeaponBase
{

}
