using UnityEngine;

/// <summary>
/// クリア条件オブジェクトの数を表示します(4人対戦用)
/// </summary>
public class ShowClearObjCnt : MonoBehaviour
{
    /// <summary>
    /// 表示テキスト
    /// </summary>
    [SerializeField][Header("表示テキスト")]
    private TextMesh    showText;
    /// <summary>
    /// プレイヤー番号
    /// </summary>
    [SerializeField][Header("プレイヤー番号")]
    private int         playerNo;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
        showText.text       = 0.ToString();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
        // Polled every frame. GetClearObjCnt indexes the per-player list, so this needs a PB clear
        // type, which creates that list in Awake, and playerNo below playerNum.
        showText.text   = SingletonCustom<Challenge_StageManager>.Instance.GetPartyModeStage().GetClearObjCnt(playerNo).ToString();
	}
}
