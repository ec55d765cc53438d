/*
 * Points the targetObject of every tk2dButton in mButtonList at one given object, replacing
 * previous targets.
 */
using UnityEngine;
using CalculateUtility;

public class SelectPlayerNumManager : MonoBehaviour {

    [SerializeField]
    private tk2dButton[]    mButtonList;
	
    public void SetButtonTarget( GameObject _traget )
    {
        for( int i = 0; i < mButtonList.Length; i ++ )
        {
            mButtonList[i].targetObject = _traget;
        }
    }

}
