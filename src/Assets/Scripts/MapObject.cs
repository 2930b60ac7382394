using UnityEngine;

public class MapObject : MonoBehaviour
{
    public EMapObject myId;
}
