/*
 * Makes the object bob to local y -20 and pulse its scale to 1.2, in endless 0.5-second ping-pong
 * loops.
 */
using UnityEngine;

public class GachaArrow : MonoBehaviour
{
    void Start()
    {
        iTween.MoveTo( gameObject, iTween.Hash( "y", -20, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "islocal" , true) );
        iTween.ScaleTo( gameObject, iTween.Hash( "x", 1.2f, "y", 1.2f, "time", 0.5f, "looptype", iTween.LoopType.pingPong, "islocal", true) );
    }
}
