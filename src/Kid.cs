/*
 * Forwards a mini-game id to the linked Mom, which opens that mini-game.
 */
using UnityEngine;

public class Kid : MonoBehaviour
{
    public Mom MomTarget;

    public void MomOpenMiniGame(int idMini) 
    {
        MomTarget.OpenMiniGame(idMini);
    }

}
