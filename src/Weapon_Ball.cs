public class Weapon_Ball : WeaponBase
{

}
