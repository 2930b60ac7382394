public class Weapon_Explosion : WeaponBase
{

}
