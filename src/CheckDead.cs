/*
 * When called on an object tagged Enemy, counts a kill with GamePlay and clears the Target of any
 * bl_MiniMapItem on it or a parent.
 */
using UnityEngine;
using Invector.CharacterController;
using Invector.EventSystems;

public class CheckDead : MonoBehaviour 
{
    public void OnDeadCheck()
    {
        if (gameObject.CompareTag("Enemy"))
        { 
            print("Enemy Dead");
            GamePlay.ins.EnemyDead();
            if (GetComponentInParent<bl_MiniMapItem>())
            {
                GetComponentInParent<bl_MiniMapItem>().Target = null;
            }        
        }        
    }       
}
