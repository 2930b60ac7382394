public class Weapon_Teleport : WeaponBase
{

}
