/*
 * Gives each spawned object one random look and turns its collisions into hit sounds and an online
 * drop count. Start applies one material to every child renderer, and OnCollisionEnter picks a hit
 * sound from this object's own tag. The two flags then count one drop only after the local
 * player's eraser has touched the object and it later lands on the floor.
 */
using UnityEngine;

public class MainNormalObject : MainObjectBase {

    public GameObject[] mObject;
    public Material[] mObjectMaterial;

    bool hitPlayerFlg;
    bool hitFloorFlg;
    
    void Start()
    {
        // Random.Range with ints excludes the upper bound, so the index runs 0 to Length-1; with
        // three materials it is 0, 1 or 2. At least one material is needed for the lookup below.
        CalcManager.mCalcInt = Random.Range(0, mObjectMaterial.Length);

        for (int i = 0; i < mObject.Length; i++)
        {
            // Every child gets the same randomly chosen material, so the object looks uniform.
            mObject[i].renderer.material = mObjectMaterial[CalcManager.mCalcInt];
        }
    }

    void OnCollisionEnter(Collision col)
    {
        // The switch reads this object's own tag, not the other collider's, so each kind of object
        // always makes its own sound. Tags not listed play nothing.
        switch (tag)
        {
            case "NormalObj":
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT07);
                break;
            case "PlasticObj":
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT02);
                break;
            case "WoodenObj":
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT03);
                break;
            case "MetalObj":
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT06);
                break;
            case "HeavyObj":
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT05);
                break;
            case "LightObj":
                SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.OBJ_HIT08);
                break;
        }

		// Only an eraser owned by player 0 counts.
		if(col.gameObject.tag == "TargetPack" &&
			col.gameObject.GetComponent<MainObjectEraser>().GetPlayerNo() == 0)
        {
            hitPlayerFlg = true;
        }
        if(col.gameObject.tag == "Floor")
        {
            Debug.Log("床に落ちた");

            // hitFloorFlg makes this count once per object, even if it bounces on the floor again.
            if(Scene_Main.IsOnlineBattle() && !hitFloorFlg && hitPlayerFlg)
            {
                OnlineUserData.PlusAchieveInt(OnlineUserData.ACHIEVE_TYPE.DROP_OBJECT, 1);
                hitFloorFlg = true;
            }
        }
	}
}
