/*
 * Lists the registered custom erasers and marks the one the profile uses; a tap writes that eraser
 * into sceneOnline.myData and returns to the select screen. Show saves the previous scene state
 * before switching to EDIT, and Hide closes the frame after a delay.
 */
using UnityEngine;

///<summary>
///プロフィールの消しゴムにカスタム (EDIT) 消しゴムを選ぶ画面。枠iは登録済みのカスタム消しゴム ERASER_FIRST_NO+i
///</summary>
public class OnlineEdit : MonoBehaviour
{
	[SerializeField] private Scene_Online sceneOnline = null;
	[SerializeField] private GameObject Frame = null;
	///<summary>カスタム消しゴムの枠 (ボタンは ClickEdit(枠番号) を呼ぶ)</summary>
	[SerializeField] private GameObject[] editFrame = null;
	///<summary>選択中の印</summary>
	[SerializeField] private GameObject selectobj = null;

	///<summary>表示：登録済みの枠だけ出す</summary>
	public void Show()
	{
		Frame.SetActive(true);
		sceneOnline.StateTypeBefore = sceneOnline.StateType;
		sceneOnline.StateType = Scene_Online.STATE_TYPE.EDIT;

		selectobj.SetActive(false);
		for(int i = 0; i < editFrame.Length; i++)
		{
			editFrame[i].SetActive(CustomDataManager.IsRegisterEraser(i));
			// Frame i stands for eraser number ERASER_FIRST_NO + i, e.g. frame 2 is
			// ERASER_FIRST_NO + 2; the marker moves over it in x and y but keeps its own z.
			if(editFrame[i].activeSelf && sceneOnline.myData.kindEraser == CustomDataManager.ERASER_FIRST_NO + i)
			{
				selectobj.SetActive(true);
				selectobj.transform.position = new Vector3(editFrame[i].transform.position.x, editFrame[i].transform.position.y, selectobj.transform.position.z);
			}
		}
	}

	///<summary>隠す</summary>
	public void Hide(float time)
	{
		Invoke("HideInvoke", time);
	}

	private void HideInvoke()
	{
		Frame.SetActive(false);
	}

	///<summary>枠をタップ：その消しゴムにして選択画面へ戻る</summary>
	public void ClickEdit(int _no)
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK02);
		// Taps are ignored while NiftyNetwork reports an access in progress, although the button
		// sound has already played.
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) return;
		sceneOnline.myData.kindEraser = CustomDataManager.ERASER_FIRST_NO + _no;
		sceneOnline.myData.differentColor = 0;
		sceneOnline.myData.editEraser = CustomDataManager.GetCustomEraserData(CustomDataManager.ERASER_FIRST_NO + _no);
		sceneOnline.ToSelect(0.5f);
	}

	///<summary>戻る：そのまま選択画面へ</summary>
	private void ClickReturn()
	{
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01);
		if(SingletonCustom<NiftyNetwork>.Instance.GetAccessFlg()) return;
		sceneOnline.ToSelect(0.5f);
	}
}
