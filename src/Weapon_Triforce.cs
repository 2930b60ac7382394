public class Weapon_Triforce : WeaponBase
{

}
