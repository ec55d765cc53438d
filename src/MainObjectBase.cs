/*
 * Holds the state shared by spawned stage objects: effect prefabs, material, type and an optional
 * side-to-side motion. Callers configure an instance through the setters after Awake has reset the
 * flags. Update then drives the motion only once the start delay has run out and a direction has
 * been set.
 */
using UnityEngine;




public class MainObjectBase : MonoBehaviour
{
    // Create types placed at most once a round (indexes into MainStageManager.mCreateObjPrefName).
    public enum ENDLESS_OBJECT_TYPE { PENCASE = 9, NOTE = 10, DESKPAD = 13 }
    protected ParticleSystem mApperEffectPref;

    protected	ParticleSystem		mApperEffect;

    protected ObjDeleteEffect mDeleteEffectPref;

    protected	ObjDeleteEffect		mDeleteEffect;

    protected	bool				mDeleteEffectFlg;

    protected	Material			mMaterial;

    protected	bool				mCreateEffectFlg;

    protected	bool				mMoveFlg;

    protected	float				mMoveTime;

    protected	Vector3				mMoveDir;

    protected   int mType;

    protected	Vector3		MOVE_MAG		= new Vector3(1.8f, 0, 2.0f);
    protected	float		MOVE_SPEED		= 1.0f;
    protected float         MoveDelayTime   = 3.5f;

    /// <summary>
    /// Resets the flags on creation; the setters called later by the spawner override them.
    /// </summary>
    public void Awake()
    {

        mCreateEffectFlg = true;
        mMoveFlg = false;
        mMoveTime = 0;
        mDeleteEffectFlg = true;
    }

    public void Update()
    {
        // The delay counts down every frame, even before motion is switched on, so an object set
        // moving after 3.5 s starts at once.
        MoveDelayTime -= Time.deltaTime;
        if (mMoveFlg && MoveDelayTime < 0)
        {
            mMoveTime += Time.deltaTime;

            // Speed follows cos of elapsed time, so the object swings back and forth. With dir
            // (1,0,1) it starts at velocity (1.8,0,2.0), is zero at about 1.57 s and fully
            // reversed at about 3.14 s; a full swing takes about 6.28 s.
            CalcManager.mCalcVector3 = Mathf.Cos(mMoveTime) * mMoveDir;
            CalcManager.mCalcVector3.x *= MOVE_MAG.x;
            // MOVE_MAG.y is 0, so the vertical velocity is forced to zero every frame while
            // moving.
            CalcManager.mCalcVector3.y *= MOVE_MAG.y;
            CalcManager.mCalcVector3.z *= MOVE_MAG.z;
            gameObject.rigidbody.velocity = CalcManager.mCalcVector3;
        }
        
    }

    public void ObjectDestroy()
    {
        Destroy(gameObject);
    }

    public void SetMaterial(Material _material)
    {
        mMaterial = _material;
    }

    public void SetCreateEffectFlg(bool _flg)
    {
        mCreateEffectFlg = _flg;
    }

    public void SetApeerEffect(ParticleSystem _ApperEffect)
    {
        mApperEffectPref = _ApperEffect;
    }

    public void SetDeleteEffect(ObjDeleteEffect _DeleteEffect)
    {
        mDeleteEffectPref = _DeleteEffect;
    }

    public void SetMoveFlg(bool _flg)
    {
        mMoveFlg = _flg;
    }

    /// <summary>
    /// Setting a direction also switches motion on; no separate SetMoveFlg call is needed.
    /// </summary>
    public void SetMoveDir(Vector3 _moveDir)
    {
        mMoveFlg = true;
        mMoveDir = _moveDir;
    }

    public void SetObjectType(int _type)
    {
        mType = _type;
    }

    public int GetObjectType()
    {
        return mType;
    }
}
