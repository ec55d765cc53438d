/*
 * Controls the gacha desk props. It slides the drawer and chair open and closed with iTween, tints
 * the drawer for each gacha tier, and pulses the desk's second material while the glow is switched
 * on. It also places a display-only copy of a won eraser at EraserPos. SetChangeColor(false) must
 * run before any glow starts, because it sets the color that FixedUpdate steps from. PopEraser
 * keeps a single copy in createEraser, which DeleteEraser removes.
 */
using UnityEngine;

public class GachaDesk : MonoBehaviour
{
    public Scene_Gacha sceneGacha;
    public GameObject Drawer;
    public GameObject Chair;
    public GameObject EraserPos;
    /// <summary>
    /// The desk copy made by PopEraser, kept so DeleteEraser can destroy it.
    /// </summary>
    private GameObject createEraser;
    public MeshRenderer meshRenderer;
    /// <summary>
    /// Current glow color, shared by FixedUpdate and SetChangeColor; all three channels always move
    /// together.
    /// </summary>
    private Color color;
    /// <summary>
    /// True while the glow brightens and false while it dims; FixedUpdate flips it at each end of
    /// the range.
    /// </summary>
    private bool colorFlg = true;
    private bool changeColor;
    public MeshRenderer drawerMeshRenderer;
    public GameObject spotLight;
    //-------------------------------------------------------------------------------
    //オブジェクト初期化.
	void Start ()
    {
        // Zero local position is the closed position that CloseDrawer and CloseChair return to.
        Drawer.transform.localPosition = Vector3.zero;
        Chair.transform.localPosition = Vector3.zero;

        spotLight.SetActive(false);

        SetChangeColor(false);
        ChangeNormalColor();
    }
    //更新処理.
    //-------------------------------------------------------------------------------
    void FixedUpdate()
    {
        if (changeColor)
        {
            //ガチャオープン時に開ける机を光らせる.
            if (colorFlg)
            {
                // Brightens by 0.0015 per fixed step from 0.588 until red reaches 0.8, then turns
                // around, so one rise takes about (0.8 - 0.588) / 0.0015 ≈ 142 steps.
                if (color.r < 0.8f)
                {
                    color.r += 0.0015f;
                    color.g += 0.0015f;
                    color.b += 0.0015f;
                }
                else
                {
                    colorFlg = false;
                }
            }
            else
            {
                // Dims back to the reset value 0.588, so the pulse stays within 0.588 to about
                // 0.8.
                if (color.r > 0.588f)
                {
                    color.r -= 0.0015f;
                    color.g -= 0.0015f;
                    color.b -= 0.0015f;
                }
                else
                {
                    colorFlg = true;
                }
            }
            // Writes to material slot 1, so the desk renderer needs at least two materials.
            meshRenderer.materials[1].SetColor("_Color", color); 
        }
    }
    //机のチェンジカラー設定. フラグOFFならリセットもする.
    public void SetChangeColor(bool flg)
    {
        // colorFlg is not reset here. If the glow stops while dimming, the next start finds red
        // not above 0.588, flips to brightening and carries on normally.
        changeColor = flg;

        if (!flg)
        {
            color = new Color(0.588f, 0.588f, 0.588f);
            meshRenderer.materials[1].SetColor("_Color", color);
        }
    }
//-------------------------------------------------------------------------------
    public void ChangeNormalColor()
    {
        // Drawer tint for the normal tier; ChangeSpecialColor and ChangeDeluxeColor set red and
        // yellow for the other tiers.
        drawerMeshRenderer.material.SetColor("_Color", new Color(0.196f, 0.784f, 1.0f));

    }
    public void ChangeSpecialColor()
    {
        drawerMeshRenderer.material.SetColor("_Color", new Color(1.0f, 0.196f, 0.196f));
    }
    public void ChangeDeluxeColor()
    {
        drawerMeshRenderer.material.SetColor("_Color", new Color(1.0f, 1.0f, 0.0f));
    }
    //-------------------------------------------------------------------------------
    //引き出しを開ける.
    public void OpenDrawer()
    {
        // Slides the drawer 3.5 units out along local z over one second.
        iTween.MoveTo(Drawer, iTween.Hash("z", -3.5f, "time", 1f, "islocal",true));
    }
    //引き出しを閉める.
    public void CloseDrawer()
    {
        iTween.MoveTo(Drawer, iTween.Hash("z", 0f, "time", 1f, "islocal", true));

        spotLight.SetActive(false);

    }
    //椅子を開ける
    public void OpenChair()
    {
        // The chair travels farther than the drawer, 5.5 units over two seconds, with ease-in-out.
        iTween.MoveTo(Chair, iTween.Hash("z", -5.5f, "time", 2f, "islocal", true,"easetype", iTween.EaseType.easeInOutQuad));
    }
    //椅子を閉める.
    public void CloseChair()
    {
        iTween.MoveTo(Chair, iTween.Hash("z", 0f, "time", 2f, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
    }
    //消しゴムの表示設定.
    public void PopEraser(GameObject obj,bool changeColorFlg)
    {
        // Stays 0 when no table entry matches, so an unmatched prefab takes the first entry's
        // placement.
        int num = 0;
        for (int i = 0; i < GachaEraserSetting.EraserTable.Length; ++i)
        {
            // A name with "_2" appended matches the same entry as the base name.
            if ((obj.name == GachaEraserSetting.EraserTable[i].name)||(obj.name == (GachaEraserSetting.EraserTable[i].name+"_2")))
            {
                num = i;
                break;
            }
        }

        createEraser = (GameObject)Instantiate(obj, EraserPos.transform.position, new Quaternion()) ;

        if (changeColorFlg)
        {
            // Must run before the Destroy below. Unity destroys components at the end of the
            // frame, so the recolor applies while the component still exists.
            createEraser.GetComponent<MainObjectEraser>().ChangeEraserColor(true, GameSaveData.ERASER_COLOR_TYPE.COLOR1, 1);
        }

        // Strips the gameplay component so the copy is only for display.
        Destroy(createEraser.GetComponent<MainObjectEraser>());
        createEraser.transform.parent = EraserPos.transform;
        // Placement is set after parenting, so desk_pos is relative to EraserPos.
        createEraser.transform.localPosition = GachaEraserSetting.EraserTable[num].desk_pos;
        createEraser.transform.Rotate(GachaEraserSetting.EraserTable[num].desk_rot);
        createEraser.transform.localScale = GachaEraserSetting.EraserTable[num].desk_scale;

        // Walks only direct children, hiding "Effect" objects and trails so the display copy shows
        // no effects.
        foreach (Transform child in createEraser.transform)
        {
            if (child.name == "Effect")
            {
                child.gameObject.SetActive(false);
            }

            if (child.GetComponent<TrailRenderer>() != null)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
    //消しゴムを消す.
    public void DeleteEraser()
    {
        // Clears the field as well, so a later PopEraser starts fresh.
        Destroy(createEraser);
        createEraser = null;
    }
}
