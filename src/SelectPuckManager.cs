/*
 * Drives the preview of the selected eraser on the selection screen. Update rotates the object
 * from the scene's GetSelectEraserObject, either by a drag that began on mHitCheck or by a steady
 * spin around world Y. SetEraserScale gives a regular eraser its uniform scale from mEraserScale
 * and, for listed numbers, a fixed rotation, then turns the spin back on. The drag and
 * SetEraserScale share mAutoRotFlg: a drag stops the spin until the next SetEraserScale call.
 */
using UnityEngine;
using CalculateUtility;

public class SelectPuckManager : MonoBehaviour
{

    // メンバ変数宣言
    public GameObject[]          mSelectPuckObj;
    private Quaternion           mDefRot;
    public GameObject            mHitCheck;
    public GameObject            mSelectEraserAnchor;
    public Scene_PuckSelect      mSceneEraserSelect;     // シーンクラスのオブジェ
    /// <summary>
    /// Held true from a touch that hits mHitCheck until touch 0 is released, even if the finger
    /// leaves the hit object.
    /// </summary>
    private bool                 mTouchFlg;
    /// <summary>
    /// Cleared by any drag and set again only by Awake and SetEraserScale.
    /// </summary>
    private bool                 mAutoRotFlg;
    /// <summary>
    /// Transform.Rotate takes degrees, so the spin is about 12.57 degrees per second.
    /// </summary>
    private float                SELECT_OBJ_ROT = 4.0f * Mathf.PI;
    private SelectObjectEraser[] mSelectObjectEraser;


    /// <summary>
    /// Uniform scale per regular eraser number, read directly at that number, so SetEraserScale
    /// needs the number to fall inside the table.
    /// </summary>
    private float[] mEraserScale = new float[]{ 30.0f , 1200f, 50f, 20f, 35f, 30f, 3000.0f, 1300f,
35f, 40f, 35f, 30f, 24f, 20f, 25f, 27f, 30f, 18f, 90f, 90f, 20f, 800.0f, 800.0f, 1500.0f,
1000.0f, 300.0f, 2500.0f, 30f, 1500.0f, 28f, 25f, 27f, 30f, 700.0f, 250f, 350.0f, 350f, 350f,
400f, 500.0f, 350f, 350f, 10f, 35f, 26f, 30f, 25f, 1500.0f, 380.0f, 380f, 380f, 430f,300f,320.0f,350f,
300f,400f,340f,400f,350f,350f,360f,330f,350f,400f,380f,250f,350f,400f,400f,
280f,280f,280f,280f,260f,260f,300f,300,280f,300f,300f,300f,300f,280f,260f,280f,280f,280f,
280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,
300f,300f,300f,300f,300f,300f,300f,300f,300f,300f,300f,
280f,280f,280f,280f,300f,300f,280f,280f,280f,280f,280f,20f,20f,18f,280f,280f,280f,280f,
280f,280f,280f,250f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,
280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f,280f};




    /// <summary>
    /// CalcManager.mCalcVector3 is a shared scratch vector, so the default rotation is read from it
    /// at once, before Update overwrites it.
    /// </summary>
    public void Awake()
    {
        // イニシャライズ
        CalcManager.mCalcVector3.x = 40.0f;
        CalcManager.mCalcVector3.y = 240.0f;
        CalcManager.mCalcVector3.z = 20.0f;
        mDefRot = Quaternion.Euler( CalcManager.mCalcVector3 );

        mTouchFlg = false;
        mAutoRotFlg = true;
    }


    public void SetSelectPuckNo( int _no, int colorType = 0 )
    {

    }

    public int GetSelectPuckNo()
    {
        return 0;
    }

    public void ResetRot()
    {

    }



    public void  Update()
    {
        // Only touch index 0 is read; once the hit check succeeds, the flag stays set until
        // release.
        if( SingletonCustom<TouchManager>.Instance.TouchFlg( 0 ) )
        {
            if( SingletonCustom<TouchManager>.Instance.CheckHitObject( mHitCheck, 0 ) == true )
            {
                mTouchFlg = true;
            }
        }
        else
        {
            mTouchFlg = false;
        }

        if( mTouchFlg == true )
        {
            // The angle per frame is the raw pointer delta: delta y feeds the world X axis and
            // negated delta x the world Y axis. This path expects a selected object to exist.
            CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
            CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
            CalcManager.mCalcVector3.z = 0.0f;
            mSceneEraserSelect.GetSelectEraserObject().transform.Rotate( CalcManager.mCalcVector3, Space.World );
            mAutoRotFlg = false;
        }

        // The spin stops in the ONLINE scene and when no object is selected; Time.deltaTime keeps
        // the rate per second rather than per frame.
        if( mAutoRotFlg == true && SingletonCustom<SceneManager>.Instance.CheckNowScene( SceneManager.SCENE_TYPE.ONLINE ) == false && mSceneEraserSelect.GetSelectEraserObject() != null )
        {
            // 回転
            mSceneEraserSelect.GetSelectEraserObject().transform.Rotate( new Vector3( 0.0f, SELECT_OBJ_ROT, 0.0f ) * Time.deltaTime, Space.World );

        }
    }

    /// <summary>
    /// The switch below still uses the original _no, not the fallback num.
    /// </summary>
    public void SetEraserScale( Transform _eraser, int _no )
    {
        // カスタム消しゴムの時、通常消しゴムとする
        int num = _no;

        // Numbers from GetEraserMaxNum() up to just below ERASER_FIRST_NO fall back to entry 0.
        // With a maximum of 100, eraser 120 would read mEraserScale[0] and get scale 30 on every
        // axis.
        if( _no > SingletonCustom<GlobalEraserManager>.Instance.GetEraserMaxNum() - 1 && _no < CustomDataManager.ERASER_FIRST_NO )
        {
            num = 0;
        }

        // オブジェ
        if( _no < CustomDataManager.ERASER_FIRST_NO )
        {
            // Replaces any previous scale with the same value on all three axes.
            _eraser.localScale = new Vector3( mEraserScale[num], mEraserScale[num], mEraserScale[num] );
        }

        // 角度
        switch( _no )
        {
            // Unlisted numbers, including all below 60, keep their current rotation. Several
            // separate groups share angles, e.g. 74-79, 86-90 and 95.
            case 60:
            case 64:
            _eraser.localEulerAngles = new Vector3( 300f, 0f, 0f );
            break;

            case 65:
            case 69:
                _eraser.localEulerAngles = new Vector3( 345f, 180f, 0f );
            break;

            case 62:
                _eraser.localEulerAngles = new Vector3( 305f, 336f, 18f );
                break;

            case 70:
            case 71:
            case 72:
            case 73:
                _eraser.localEulerAngles = new Vector3( 340f, 330f, 15f );
                break;
            case 74:
            case 75:
                _eraser.localEulerAngles = new Vector3( 349f, 184f, 346f );
                break;

            case 76:
            case 77:
            case 78:
            case 79:
                _eraser.localEulerAngles = new Vector3( 349f, 184f, 346f );
                break;
            case 80:
            case 81:
            case 82:
            case 83:
                _eraser.localEulerAngles = new Vector3( 348f, 348f, 10f );
                break;
            // Same angles as 80 to 83.
            case 84:
                _eraser.localEulerAngles = new Vector3( 348f, 348f, 10f );
                break;

            case 86:
            case 87:
            case 88:
            case 89:
                _eraser.localEulerAngles = new Vector3( 349f, 184f, 346f );
                break;

            case 91:
                _eraser.localEulerAngles = new Vector3( 53f, 138f, 310f );
                break;

            case 90:
            case 95:
                _eraser.localEulerAngles = new Vector3( 349f, 184f, 346f );
                break;

            case 92:
            case 93:
                // A negative angle such as -3 is the same turn as 357.
                _eraser.localEulerAngles = new Vector3( 12f, -3f, 6f );
                break;

            case 96:
                _eraser.localEulerAngles = new Vector3( 48f, 133f, 305f );
                break;

            case 99:
                _eraser.localEulerAngles = new Vector3( 336f, 187f, 337f );
                break;


            case 100:
                _eraser.localEulerAngles = new Vector3( 331f, 110f, 8f );
                break;


            case 101:
                _eraser.localEulerAngles = new Vector3( 315f, 123f, 347f );

                break;


            case 102:
                _eraser.localEulerAngles = new Vector3( 330f, 306.7f, 47.1f );

                break;


            case 103:
                _eraser.localEulerAngles = new Vector3( 318.7f, 324.1f, 32.2f );

                break;


            case 104:
                _eraser.localEulerAngles = new Vector3( 348.9f, 323.4f, 18.2f );

                break;


            case 105:
                _eraser.localEulerAngles = new Vector3( 294.4f, 192.2f, 304.9f );

                break;


            case 106:
                _eraser.localEulerAngles = new Vector3( 347.4f, 323.1f, 16.7f );

                break;


            case 108:
                _eraser.localEulerAngles = new Vector3( 329f, 165f, 338f );

                break;


            case 117:
                _eraser.localEulerAngles = new Vector3( 24f, 106f, 315f );

                break;


            case 118:
                _eraser.localEulerAngles = new Vector3( 307f, 106f, 351f );

                break;


            case 119:
            case 120:
                _eraser.localEulerAngles = new Vector3( 337f, 160f, 322f );

                break;


            case 123:
            case 124:
                _eraser.localEulerAngles = new Vector3( 311f, 335f, 18f );

                break;


            case 125:
                _eraser.localEulerAngles = new Vector3( 32f, 344f, 28f );

                break;


            case 126:
                _eraser.localEulerAngles = new Vector3( 34f, 350f, 37f );

                break;


            case 127:
                _eraser.localEulerAngles = new Vector3( 353f, 150f, 334f );

                break;


            case 131:
            case 133:
                _eraser.localEulerAngles = new Vector3( 330f, 176f, 327f );

                break;


            case 132:
            case 156:
                _eraser.localEulerAngles = new Vector3( 325f, 303f, 46f );

                break;


            case 134:
                _eraser.localEulerAngles = new Vector3( 349f, 170f, 320f );
                break;


            case 135:
            case 136:
                _eraser.localEulerAngles = new Vector3( 346f, 331f, 12f );
                break;


            case 137:
                _eraser.localEulerAngles = new Vector3( 2f, 329f, 20f );
                break;


            // Same angles as 131 and 133.
            case 138:
                _eraser.localEulerAngles = new Vector3( 330f, 176f, 327f );
                break;


            case 139:
                _eraser.localEulerAngles = new Vector3( 0f, 338f, 14f );

                break;


            case 140:
                _eraser.localEulerAngles = new Vector3( 6f, 167f, 357f );

                break;


            case 141:
                _eraser.localEulerAngles = new Vector3( 289f, 120f, 337f );

                break;


            case 142:
            case 143:
            case 146:
                _eraser.localEulerAngles = new Vector3( 355f, 171f, 329f );

                break;


            case 144:
                // Same angles as 118.
                _eraser.localEulerAngles = new Vector3( 307f, 106f, 351f );

                break;


            case 145:
                _eraser.localEulerAngles = new Vector3( 342f, 182f, 310f );

                break;


            case 147:
                _eraser.localEulerAngles = new Vector3( 330f, 180f, 326f );

                break;


            case 148:
                _eraser.localEulerAngles = new Vector3( 338f, 179f, 336f );

                break;


            case 149:
            case 160:
                _eraser.localEulerAngles = new Vector3( 350f, 0.8f, 13f );

                break;


            case 150:
                _eraser.localEulerAngles = new Vector3( 3.4f, 352f, 24f );

                break;


            case 151:
                _eraser.localEulerAngles = new Vector3( 4.6f, 344f, 31f );

                break;


            // Same angles as 148.
            case 152:
                _eraser.localEulerAngles = new Vector3( 338f, 179f, 336f );

                break;


            case 153:
            case 154:
            case 155:
            case 165:
                _eraser.localEulerAngles = new Vector3( 338f, 340f, 7.5f );

                break;

            case 157:
                _eraser.localEulerAngles = new Vector3( 301f, 123f, 338f );

                break;


            case 161:
                _eraser.localEulerAngles = new Vector3( 343f, 178f, 324f );

                break;


            case 162:
                _eraser.localEulerAngles = new Vector3( 321f, 291f, 68f );

                break;


            case 163:
                _eraser.localEulerAngles = new Vector3( 344f, 41f, 29f );

                break;


            case 164:
                _eraser.localEulerAngles = new Vector3( 329f, 182f, 306f );

                break;


            case 167:
                _eraser.localEulerAngles = new Vector3( 2f, 351f, 37f );

                break;
            case 168:
                _eraser.localEulerAngles = new Vector3( 352f, 179f, 326f );

                break;


            case 169:
                _eraser.localEulerAngles = new Vector3( 0f, 341f, 12f );

                break;


            // 170 is the highest number with a fixed rotation; higher numbers keep their current
            // one.
            case 170:
                _eraser.localEulerAngles = new Vector3( 323f, 309f, 36f );

                break;
        }

        // Set on every call, so a newly scaled eraser spins even if a drag had stopped it.
        mAutoRotFlg = true;
        return;

    }
}
