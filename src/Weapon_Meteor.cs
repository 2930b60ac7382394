public class Weapon_Meteor : WeaponBase
{

}
