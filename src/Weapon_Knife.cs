public class Weapon_Knife : WeaponBase
{

}
