/*
 * Groups GoFoward movers and PlayerAttack hitboxes, taking them from the children when the arrays
 * are left empty. Start records each mover's local position. Each later enable reactivates the
 * hitboxes and puts the movers back, so the object can be reused. Fire sets the damage on every
 * hitbox and fires every mover.
 */
using UnityEngine;

public class Triforce : MonoBehaviour
{
    [SerializeField]
    private GoFoward[] goObjects;
    [SerializeField]
    private PlayerAttack[] atkObjcts;
    
    [HideInInspector]
    public int damge;
    private Vector3[] originalPos;
    
    private bool isFirst = true;
    private void Awake() {
        if(atkObjcts.Length == 0)
        {
            atkObjcts = GetComponentsInChildren<PlayerAttack>();
        }
        if(goObjects.Length == 0)
        {
            goObjects = GetComponentsInChildren<GoFoward>();
        }
        originalPos = new Vector3[goObjects.Length];
    }

    private void OnEnable() {
        // The first enable is skipped because OnEnable runs before Start, so originalPos would
        // still hold zeros.
        if(isFirst)
        {
            isFirst = false;
            return;
        }
        foreach(var obj in atkObjcts)
        {
            if(!obj.gameObject.activeSelf)
            {
                obj.gameObject.SetActive(true);
            }
        }
        for(int i= 0; i<goObjects.Length;i++)
        {
            goObjects[i].transform.localPosition = originalPos[i];
        }
    }

    private void Start() {
        for(int i= 0; i<goObjects.Length;i++)
        {
            originalPos[i] = goObjects[i].transform.localPosition;
        }
    }

    public void Fire(int dmg)
    {
        foreach(var atk in atkObjcts)
        {
            atk.damage = dmg;
        }
        foreach(var obj in goObjects)
        {
            obj.Fire(5f);
        }
    }
}
