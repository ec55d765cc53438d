/*
 * Runs a map roulette that lights a random prefecture at each step until SetAddress gives a
 * target. It then slows down over STOP_COUNT more steps, lights the target and calls
 * onlineMain.PlayFase1. Zoom and both effect methods use the target, so SetAddress must come
 * first; DefaultPos stops the coroutine and restores the position and scale saved in Awake.
 */
using UnityEngine;
using System.Collections;

///<summary>
///対戦相手さがしの日本地図ルーレット：都道府県の光をランダムに回し、相手の住所で止めたら OnlineMain.PlayFase1 で対戦演出へ進む
///</summary>
public class OnlineJapan : MonoBehaviour
{
	[SerializeField] private OnlineMain onlineMain = null;
	///<summary>都道府県ごとの光 (OnlineUserData.AddressList の順)</summary>
	[SerializeField] private GameObject[] lightList = null;
	///<summary>止まった所の演出</summary>
	[SerializeField] private ParticleSystem targetEffect = null;
	///<summary>画面を覆う演出 (OnlineMainが地図を消した後も使う)</summary>
	public ParticleSystem fadeEffect;

	///<summary>光が移る間隔 (止まる前はだんだん遅くなる)</summary>
	private const float ROULETTE_INTERVAL = 0.06f;
	private const float ROULETTE_SLOW = 0.02f;
	///<summary>住所が来てから止まるまでに光が移る回数</summary>
	private const int STOP_COUNT = 12;
	private const float ZOOM_SCALE = 2.5f;

	private int nowNo = 0;
	private int targetNo = -1;
	private Vector3 defaultPos;
	private Vector3 defaultScale;

	void Awake()
	{
		defaultPos = transform.localPosition;
		defaultScale = transform.localScale;
	}

	///<summary>元の位置・大きさに戻してルーレットを止める</summary>
	public void DefaultPos()
	{
		StopAllCoroutines();
		targetNo = -1;
		transform.localPosition = defaultPos;
		transform.localScale = defaultScale;
		for(int i = 0; i < lightList.Length; i++)
		{
			lightList[i].SetActive(false);
		}
		targetEffect.Stop();
	}

	///<summary>ルーレット開始 (相手の住所が来るまで回り続ける)</summary>
	public void RandomStart()
	{
		targetNo = -1;
		StartCoroutine("Roulette");
	}

	///<summary>相手の住所を渡す：少し回ってからそこで止まる</summary>
	public void SetAddress(int _address)
	{
		targetNo = _address;
	}

	private IEnumerator Roulette()
	{
		int count = 0;
		// The loop runs while no target is set, then for STOP_COUNT more steps; each wait is
		// ROULETTE_INTERVAL + ROULETTE_SLOW × count, so at count 12 the last wait is 0.06 + 0.24 =
		// 0.30 s.
		while(targetNo < 0 || count < STOP_COUNT)
		{
			if(targetNo >= 0) count++;
			// The integer Random.Range excludes its upper bound, so any light index can be picked,
			// including the one already lit.
			Light(Random.Range(0, lightList.Length));
			SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_TARGET1);
			yield return new WaitForSeconds(ROULETTE_INTERVAL + ROULETTE_SLOW * count);
		}
		Light(targetNo);
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_TARGET2);
		onlineMain.PlayFase1();
	}

	private void Light(int _no)
	{
		// nowNo starts at 0, so the first call turns off light 0 before it lights the new one.
		lightList[nowNo].SetActive(false);
		nowNo = _no;
		lightList[nowNo].SetActive(true);
	}

	///<summary>止まった都道府県を画面の中央に寄せて拡大</summary>
	public void Zoom()
	{
		// The target light's offset, scaled by the final map scale, is subtracted from the saved
		// position so that the prefecture lands on defaultPos; e.g. an offset of 1 with scale 1
		// shifts x by -2.5.
		float x = defaultPos.x - lightList[targetNo].transform.localPosition.x * defaultScale.x * ZOOM_SCALE;
		float y = defaultPos.y - lightList[targetNo].transform.localPosition.y * defaultScale.y * ZOOM_SCALE;
		iTween.MoveTo(gameObject, iTween.Hash("x", x, "y", y, "time", 0.8f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		iTween.ScaleTo(gameObject, iTween.Hash("x", defaultScale.x * ZOOM_SCALE, "y", defaultScale.y * ZOOM_SCALE, "time", 0.8f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_EFFECT1);
	}

	///<summary>止まった所の演出</summary>
	public void StartTargetEffect()
	{
		targetEffect.transform.position = lightList[targetNo].transform.position;
		targetEffect.Play();
	}

	///<summary>画面を覆う演出</summary>
	public void StartFadeEffect()
	{
		fadeEffect.transform.position = lightList[targetNo].transform.position;
		fadeEffect.Play();
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.ONLINE_EFFECT2);
	}
}
