/*
 * Holds one saved player character: position, kind and hit points.
 */
using UnityEngine;

public class CharacterRespawnData
{
    public Vector3 pos;
    public ECharacter characterType;
    public int nowHp;
    public int maxHp;
}
