/*
 * Makes each contact with an enemy land several hits. A collision with an "Enemy"-tagged object
 * that has an EnemyBase starts a coroutine that hits it 2, 3 or 5 times by grade, 0.12 s apart,
 * with a pooled "ZOROFX" effect at a random angle each time. Each collision starts its own
 * coroutine, so repeated contacts overlap. ModelGenerate puts a sprite in each hand, adds a centre
 * sprite from grade 1 and two foot sprites at grade 2.
 */
using UnityEngine;
using System.Collections;

public class Weapon_Trident : WeaponBase
{
    protected override void CollisionAction(Collision2D col)
    {
        if (!col.gameObject.tag.Equals("Enemy"))
            return;

        EnemyBase enemy = col.transform.GetComponent<EnemyBase>();
        if (enemy != null)
            StartCoroutine(Hit(enemy));
    }

    private IEnumerator Hit(EnemyBase enemy)
    {
                // 8 * 0.015 = 0.12 s between hits; the one WaitForSeconds instance is reused for
                // every wait.
                WaitForSeconds wait = new WaitForSeconds(8*0.015f);
                int count = 2;
                // Read once at the start, so a later change to damage does not affect hits already
                // queued.
                int damage = this.damage;
                
                // Grades outside 0 to 2 keep the default of 2 hits.
                switch(myData.grade)
                {
                    case 0:
                        count = 2;
                        break;
                    case 1:
                        count = 3;
                        break;
                    case 2:
                        count = 5;
                        break;

                }
                
                for(int i = 0; i < count; i++)
                {
                    // Unity's null check is also true for a destroyed component, so the rest of
                    // the hits are skipped once the enemy is gone, though each wait still runs.
                    if(enemy != null)
                    {
                        ObjectPoolManager.TryGetNextObject("ZOROFX", enemy.transform.position, Quaternion.Euler(0f,0f, Random.Range(0f, 360f)));
                        enemy.Hit(damage);
                    }
                    yield return wait;
                }
            }

    protected override void ModelGenerate()
    {

        Sprite weaponLeft = null;
        Sprite centerSprite = null;
        // Grades 0 and 1 use sprites 0 and 1, grade 2 uses 2 and 3; other grades leave both null.
        switch (myData.grade)
        {
            case 0:
            case 1:
                {
                    weaponLeft = myData.baseData.gameSprite[0];
                    centerSprite = myData.baseData.gameSprite[1];
                }
                break;
            case 2:
                {
                    weaponLeft = myData.baseData.gameSprite[2];
                    centerSprite = myData.baseData.gameSprite[3];
                }
                break;
        }

        GameObject rightObj = new GameObject("WeaponRight");
        Transform rightTrans = rightObj.transform;
        rightTrans.SetParent(myBall.rightHandTrans);
        rightTrans.localPosition = Vector3.zero;
        rightTrans.localRotation = Quaternion.identity;
        rightTrans.localScale = Vector3.one;

        GameObject leftObj = new GameObject("WeaponLeft");
        Transform leftTrans = leftObj.transform;
        leftTrans.SetParent(myBall.leftHandTrans);
        leftTrans.localPosition = Vector3.zero;
        leftTrans.localRotation = Quaternion.identity;
        // The negative x scale mirrors the left-hand sprite.
        leftTrans.localScale = new Vector3(-1, 1, 1);

        // Parented to the ball rather than a hand; sorting order 12 draws it above the hand
        // sprites at 10.
        if (myData.grade > 0)
        { 
            GameObject centerObj = new GameObject("WeaponCenter");
            Transform centerTrans = centerObj.transform;
            centerTrans.SetParent(myBall.transform);
            centerTrans.localPosition = Vector3.zero;
            centerTrans.localRotation = Quaternion.identity;
            centerTrans.localScale = Vector3.one;

        SpriteRenderer centerRender = centerObj.AddComponent<SpriteRenderer>();
            centerRender.sortingLayerID = SortingLayer.NameToID("Objects");
            centerRender.sortingOrder = 12;

            centerRender.sprite = centerSprite;
        
        myObjList.Add(centerObj);
        }

        // Both feet reuse the hand sprite, mirrored in position and rotation (100° and 260°), with
        // the left one also flipped on x.
        if (myData.grade == 2)
        {
            GameObject leftFootObj = new GameObject("LeftFoot");
            Transform leftFootTrans = leftFootObj.transform;
            leftFootTrans.SetParent(myBall.transform);
            leftFootTrans.localPosition = new Vector3(-0.112f, -0.185f, 0);
            leftFootTrans.localRotation = Quaternion.Euler(0, 0, 100);
            leftFootTrans.localScale = Vector3.one;

            SpriteRenderer leftFootRender = leftFootObj.AddComponent<SpriteRenderer>();
            leftFootRender.sortingLayerID = SortingLayer.NameToID("Objects");
            leftFootRender.sortingOrder = 12;

            leftFootRender.sprite = weaponLeft;


            leftFootRender.flipX = true;

            myObjList.Add(leftFootObj);

            GameObject rightFootObj = new GameObject("RightFoot");
            Transform rightFootTrans = rightFootObj.transform;
            rightFootTrans.SetParent(myBall.transform);
            rightFootTrans.localPosition = new Vector3(0.112f, -0.185f, 0);
            rightFootTrans.localRotation = Quaternion.Euler(0, 0, 260);
            rightFootTrans.localScale = Vector3.one;

            SpriteRenderer rightFootRender = rightFootObj.AddComponent<SpriteRenderer>();
            rightFootRender.sortingLayerID = SortingLayer.NameToID("Objects");
            rightFootRender.sortingOrder = 12;

            rightFootRender.sprite = weaponLeft;
            myObjList.Add(rightFootObj);


               }

 
        // Both hands get the same sprite, drawn at order 10 below the centre and feet.
        SpriteRenderer rightRender = rightObj.AddComponent<SpriteRenderer>();
        rightRender.sortingLayerID = SortingLayer.NameToID("Objects");
            
        rightRender.sortingOrder = 10;
        rightRender.sprite = weaponLeft;


        SpriteRenderer leftRender = leftObj.AddComponent<SpriteRenderer>();
        leftRender.sortingLayerID = SortingLayer.NameToID("Objects");
        leftRender.sortingOrder = 10;
        leftRender.sprite = weaponLeft;
     

        myObjList.Add(rightObj); 
        myObjList.Add(leftObj);




    }
}
