/*
 * Reports how many of the room's enemies are still alive by counting list entries whose IsDie is
 * false; an empty list gives zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class Room : MonoBehaviour
{
    public int GetLeftEnemiesCount
    {
        get
        {
            int count = 0;
            for(int i = 0 ;i< enemyList.Count; i++)
            {
                if(!enemyList[i].IsDie)
                {
                    count++;
                }
            }
            return count;
        }
    }

    private List<EnemyBase> enemyList = new List<EnemyBase>();

    private void Awake()
    {
        
    }

    public void SetRoom()
    {
        
    }
}
