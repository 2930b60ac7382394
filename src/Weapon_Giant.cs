public class Weapon_Giant : WeaponBase
{

}
