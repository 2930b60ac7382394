/*
 * Spawns reward icons across the canvas and sends each flying to the ruby or gold counter. Awake
 * registers the static Instance, and Start reads the parent canvas size that bounds the spawn
 * area. Each spawn request waits its delay, then emits two waves 0.4 s apart, each slot moving
 * itself through GetSlot.SetTarget.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GetDirection : MonoBehaviour
{
    public static GetDirection Instance;

    [HideInInspector]
    public Transform transform;

    [SerializeField]
    private GameObject getObjectSrc;

    [SerializeField]
    private Transform rubyTargetTrans;

    [SerializeField]
    private Transform goldTargetTrans;

    private Vector3 sizeDelta;

    private void Awake()
    {
        Instance = this;
        transform = GetComponent<Transform>();
    }

    private void Start()
    {
        var rectTrans = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        sizeDelta = rectTrans.sizeDelta;
    }

    public void SpawnRuby(float delay = 0f)
    {
        StartCoroutine(SpawnRubyCoroutine(delay));
    }

    private IEnumerator SpawnRubyCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        // The first wave gets a base delay of 0.9 s and the second 0.5 s. Because the second wave
        // spawns 0.4 s later, both waves start flying at about the same moment.
        for (int j = 0; j < 2; j++)
        {
            // 20 rubies per wave, 40 in all.
            for (int i = 0; i < 20; i++)
            {
                var slot = GenerateRandomPos();
                if (slot)
                {
                    slot.SetRuby();
                    slot.SetTarget(rubyTargetTrans, 0.9f - j * 0.4f);
                }
            }
            yield return new WaitForSeconds(0.4f);
        }
    }

    public void SpawnGold(float delay = 0f)
    {
        StartCoroutine(SpawnGoldCoroutine(delay));
    }

    private IEnumerator SpawnGoldCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);

        for (int j = 0; j < 2; j++)
        {
            // 30 gold icons per wave, 60 in all.
            for (int i = 0; i < 30; i++)
            {
                var slot = GenerateRandomPos();
                if (slot)
                {
                    slot.SetGold();
                    slot.SetTarget(goldTargetTrans, 0.9f - j * 0.4f);
                }
            }
            yield return new WaitForSeconds(0.4f);
        }
        
    }

    private GetSlot GenerateRandomPos()
    {
        GameObject clone = Instantiate(getObjectSrc, transform);

        RectTransform rectTrans = clone.GetComponent<RectTransform>();
        // Offsets range from 0 up to the canvas width and height, so the prefab's anchor decides
        // where that box sits on screen.
        rectTrans.anchoredPosition = new Vector2(Random.Range(0f, sizeDelta.x), Random.Range(0f, sizeDelta.y));

        var comp = clone.GetComponent<GetSlot>();
        // Returns null if the prefab has no GetSlot, which the callers check.
        return comp;
    }
}
