/*
 * Shows the gacha result dialog. It drops the dialog in from off-screen, pops the tier marks in,
 * and displays a rotatable copy of the won eraser with its description. PopEraser builds the
 * eraser copy, and Update then lets the player spin it by dragging from hitCheck. Rotation goes
 * through the shared scratch vector CalcManager.mCalcVector3, which Start and PopEraser reset and
 * Update overwrites. Close moves the dialog back off-screen, and DeleteEraser removes the copy.
 */
using UnityEngine;

public class GachaDialog : MonoBehaviour
{
    public Scene_Gacha sceneGacha;
    public GameObject DialogPos;
    public GameObject EraserPos;
    private GameObject createEraser;
    public TextMesh text_0;
    /// <summary>
    /// Set when a touch lands on hitCheck and kept while that touch is held, even if it leaves
    /// hitCheck; cleared on release.
    /// </summary>
    private bool mTouchFlg;
    public GameObject hitCheck;

    public GameObject specialMark;
    public GameObject deluxeMark;
    public GameObject colorDialog;

    public GameObject colorJp;
    public GameObject colorEnglish;

    //-------------------------------------------------------------------------------
    //オブジェクト初期化.
	void Start ()
    {
        //最初は非表示.
        gameObject.transform.localPosition = new Vector3(0,1200,0);

        // Seeds the shared scratch vector; PopEraser sets the same values again.
        CalcManager.mCalcVector3.x = 40;
        CalcManager.mCalcVector3.y = 240;
        CalcManager.mCalcVector3.z = 20;

        if (Define.IsEnglishLanguage())
        {
            colorJp.SetActive(false);
            colorEnglish.SetActive(true);
        }
        else
        {
            colorJp.SetActive(true);
            colorEnglish.SetActive(false);
        }
    }
    //更新処理.
    //-------------------------------------------------------------------------------
    void Update()
    {
        // No dragging until PopEraser has made a copy.
        if (createEraser == null)
        {
            return;
        }

        if (SingletonCustom<TouchManager>.Instance.TouchFlg(0))
        {
            if (SingletonCustom<TouchManager>.Instance.CheckHitObject(hitCheck, 0))
            {
                mTouchFlg = true;
            }
        }
        else
        {
            mTouchFlg = false;
        }

        if (mTouchFlg)
        {
            // A vertical drag turns the eraser about world X and a horizontal drag turns it about
            // world Y in the opposite direction. The rotation is applied to the holder EraserPos,
            // not to the eraser itself.
            CalcManager.mCalcVector3.x = SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().y;
            CalcManager.mCalcVector3.y = -SingletonCustom<TouchManager>.Instance.GetMouseDeltaPos().x;
            CalcManager.mCalcVector3.z = 0;

            EraserPos.transform.Rotate(CalcManager.mCalcVector3, Space.World);
        }
    }
    //開ける.
    //-------------------------------------------------------------------------------
    public void Open()
    {
        // Moves in world space to DialogPos's height, while Close moves in local space to y 1200.
        // The bounce takes one second.
        iTween.MoveTo(gameObject, iTween.Hash("y", DialogPos.transform.position.y, "time", 1, "easetype", iTween.EaseType.easeOutBounce));

        // Marks start at zero size so they stay hidden during the drop.
        specialMark.transform.localScale = new Vector3(0,0,1);
        deluxeMark.transform.localScale= new Vector3(0, 0, 1);

        // At 0.9 s the mark jumps instantly to 5x. From 1 s it shrinks to 1x over 0.5 s, landing
        // as a stamp just after the bounce ends.
        iTween.ScaleTo(specialMark, iTween.Hash("x", 5, "y", 5,"delay",0.9f,"time",0f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(specialMark, iTween.Hash("x", 1, "y", 1,"delay",1,"time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));

        iTween.ScaleTo(deluxeMark, iTween.Hash("x", 5, "y", 5, "delay", 0.9f, "time", 0f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(deluxeMark, iTween.Hash("x", 1, "y", 1, "delay", 1, "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInQuad));
    }
    //閉める
    //-------------------------------------------------------------------------------
    public void Close()
    {
        iTween.MoveTo(gameObject, iTween.Hash("y", 1200, "time", 1,"islocal", true, "easetype", iTween.EaseType.linear));
    }
    //Eraser表示.
    //-------------------------------------------------------------------------------
    public void PopEraser(GameObject obj,bool changeColorFlg)
    {
        // The color note is shown only for recolored erasers.
        colorDialog.SetActive(changeColorFlg);

        // Clears any spin left from the last drag so each new eraser starts upright.
        EraserPos.transform.localRotation = new Quaternion();
        CalcManager.mCalcVector3.x = 40;
        CalcManager.mCalcVector3.y = 240;
        CalcManager.mCalcVector3.z = 20;

        // Same name lookup as the desk, defaulting to entry 0 when nothing matches.
        int num = 0;
        for (int i = 0; i < GachaEraserSetting.EraserTable.Length; ++i)
        {
            if ((obj.name == GachaEraserSetting.EraserTable[i].name)||(obj.name==(GachaEraserSetting.EraserTable[i].name+"_2")))
            {
                num = i;
                break;
            }
        }

        createEraser = (GameObject)Instantiate(obj, EraserPos.transform.position, new Quaternion());

        if (changeColorFlg)
        {
            createEraser.GetComponent<MainObjectEraser>().ChangeEraserColor(true, GameSaveData.ERASER_COLOR_TYPE.COLOR1, 1);
        }
        Destroy(createEraser.GetComponent<MainObjectEraser>());
        // Unlike the desk copy, the Rigidbody is also removed here, so physics does not move the
        // eraser while it is spun.
        Destroy(createEraser.GetComponent<Rigidbody>());
        createEraser.transform.parent = EraserPos.transform;
        createEraser.transform.localPosition = GachaEraserSetting.EraserTable[num].dialog_pos;
        createEraser.transform.Rotate(GachaEraserSetting.EraserTable[num].dialog_rot);
        createEraser.transform.localScale = GachaEraserSetting.EraserTable[num].dialog_scale;

        // Layer 13 is set on the root and on every object GetChildren returns, so the whole eraser
        // shares one layer.
        createEraser.gameObject.layer = 13;
        foreach (Transform child in createEraser.transform)
        {
            if (child.name == "Effect")
            {
                child.gameObject.SetActive(false);
            }
        }

        foreach (GameObject c in createEraser.GetChildren(false))
        {
            c.gameObject.layer = 13;
        }

        //テキスト表示.
        if (Define.IsEnglishLanguage())
        {
            // English shows no description, since the table text is used only for the other
            // language.
            text_0.text = string.Empty;
        }
        else
        {
            text_0.text = GachaEraserSetting.EraserTable[num].text_0 + "\n" + GachaEraserSetting.EraserTable[num].text_1 + "\n" + GachaEraserSetting.EraserTable[num].text_2;
        }
    }
    //消しゴムを消す.
    //-------------------------------------------------------------------------------
    public void DeleteEraser()
    {
        Destroy(createEraser);
        createEraser = null;
    }
}
