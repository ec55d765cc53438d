/*
 * Holds a debug failure flag that each ClickSwitch call flips, and shows its state on a text mesh;
 * DebugFailedFlg is public so other components can read it.
 */
using UnityEngine;

///<summary>
///デバッグ用の接続失敗スイッチ：ONにすると次の通信結果が失敗として扱われ、扱った側がClickSwitchで戻す
///</summary>
public class OnlineDebugAccessFailed : MonoBehaviour
{
	public bool DebugFailedFlg = false;

	[SerializeField] private TextMesh switchText = null;

	///<summary>スイッチの切り替え</summary>
	public void ClickSwitch()
	{
		DebugFailedFlg = !DebugFailedFlg;
		switchText.text = DebugFailedFlg ? "FAILED ON" : "FAILED OFF";
	}
}
