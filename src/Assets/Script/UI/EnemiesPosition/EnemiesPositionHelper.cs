/*
 * Keeps an edge-of-screen indicator for each enemy. Every enemy gets one UI object under this
 * transform, and enemyDic maps that object to its enemy. The indicator is placed at the canvas
 * edge in the enemy's direction from the camera and is rotated to point along the player-to-enemy
 * line. Enemies already listed are added one frame after Start begins, once the canvas size is
 * read, and later ones arrive through AddNewEnemy. LateUpdate moves each indicator every frame and
 * hides it while its enemy is on screen or gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemiesPositionHelper : MonoBehaviour
{
    public static EnemiesPositionHelper Instance;

    // key : RectTransform, value : EnemyBase
    [SerializeField] private Dictionary<RectTransform, EnemyBase> enemyDic = new Dictionary<RectTransform, EnemyBase>();

    [SerializeField] private Canvas uiCanvas;
    [SerializeField] private GameObject uiSrc;

    private Vector2 canvasSizeDelta;
    private float widthHalf;

    private void Awake()
    {
        Instance = this;
    }

    private IEnumerator Start()
    {
        yield return null;

        canvasSizeDelta = uiCanvas.transform.GetComponent<RectTransform>().sizeDelta;
        widthHalf = canvasSizeDelta.x / 2;

        foreach (EnemyBase enemy in EnemySpawnManager.Instance.EnemiesList)
        {
            AddNewEnemy(enemy);
        }
    }

    public void AddNewEnemy(EnemyBase enemy)
    {
        GameObject newObject = Instantiate(uiSrc, transform);
        RectTransform newRect = newObject.GetComponent<RectTransform>();
        // Entries are only ever added, so a destroyed enemy's indicator stays in the dictionary,
        // hidden.
        enemyDic.Add(newRect, enemy);


        if (IsOutOfCamera(enemy.transform))
        {
            Vector3 cameraPos = Camera.main.transform.position;
            Vector3 objectPos = enemy.transform.position;
            Vector3 playerPos = GameLogic.Instance.player[0].transform.position;

            cameraPos.z = 0;
            objectPos.z = 0;
            playerPos.z = 0;

            Vector3 dir = objectPos - cameraPos;

            Vector3 lookDir = objectPos - playerPos;

            // Placement uses x = ±widthHalf and y = ±widthHalf / xPerY. For example, dir (4, 2)
            // gives xPerY 2, and with widthHalf 400 the indicator sits at (400, 200).
            float xPerY = Mathf.Abs(dir.x) / Mathf.Abs(dir.y);

            newRect.anchoredPosition = new Vector2(dir.x < 0 ? -widthHalf : widthHalf, dir.y < 0 ? -widthHalf / xPerY : widthHalf / xPerY);
            newRect.transform.up = lookDir;
        }
        else
        {
            // An enemy that starts on screen still gets an indicator, hidden until LateUpdate sees
            // it leave view.
            newObject.SetActive(false);
        }
    }

    private void LateUpdate()
    {
        Vector3 playerPos = GameLogic.Instance.player[0].transform.position;
        playerPos.z = 0;

        foreach (KeyValuePair<RectTransform, EnemyBase> uiObject in enemyDic)
        {
            // A destroyed enemy compares equal to null under Unity's object comparison, so its
            // indicator is hidden instead.
            if (uiObject.Value != null)
            {
                if (IsOutOfCamera(uiObject.Value.transform))
                {
                    if (uiObject.Key.gameObject.activeSelf == false)
                    {
                        uiObject.Key.gameObject.SetActive(true);
                    }

                    Vector3 cameraPos = Camera.main.transform.position;
                    Vector3 objectPos = uiObject.Value.transform.position;
                    cameraPos.z = 0;
                    objectPos.z = 0;
                    Vector3 dir = objectPos - cameraPos;

                    Vector3 lookDir = objectPos - playerPos;

                    float xPerY = Mathf.Abs(dir.x) / Mathf.Abs(dir.y);

                    uiObject.Key.anchoredPosition = new Vector2(dir.x < 0 ? -widthHalf : widthHalf, dir.y < 0 ? -widthHalf / xPerY : widthHalf / xPerY);
                    uiObject.Key.transform.up = lookDir;
                }
                else
                {
                    if (uiObject.Key.gameObject.activeSelf == true)
                    {

                        uiObject.Key.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (uiObject.Key.gameObject.activeSelf == true)
                {

                    uiObject.Key.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// In viewport coordinates the visible area spans 0 to 1 on both axes, and anything outside
    /// that square counts as off screen. Only x and y are tested, not depth.
    /// </summary>
    private bool IsOutOfCamera(Transform enemyTrans)
    {
        Vector3 targetOnScreen = Camera.main.WorldToViewportPoint(enemyTrans.position);

        if (targetOnScreen.x > 1 || targetOnScreen.x < 0 || targetOnScreen.y > 1 || targetOnScreen.y < 0)
        {
            return true;
        }

        return false;
    }
}
