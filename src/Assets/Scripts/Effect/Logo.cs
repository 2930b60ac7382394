/*
 * While enabled, it keeps spawning a random thunder prefab at a random point inside a 920 by 380
 * area around this object, at a random interval of 0.05 to 0.7 seconds.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
public class Logo : MonoBehaviour
{
    [SerializeField]
    private GameObject[] thunders;

    private void OnEnable()
    {
        // Started by name, so StopCoroutine("Spark") can stop it; Unity also stops it when the
        // object is deactivated.
        StartCoroutine("Spark");
    }

    IEnumerator Spark()
    {
        while(true)
        {
            int rand = Random.Range(0, thunders.Length);
            GameObject obj = Instantiate(thunders[rand], transform);
            RectTransform rectTrans = obj.GetComponent<RectTransform>();
            rectTrans.anchoredPosition3D = new Vector3(Random.Range(-460f, 460f), Random.Range(-190f, 190f), 0);
            yield return new WaitForSeconds(Random.Range(0.05f, 0.7f));
        }
    }
}
