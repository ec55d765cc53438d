/*
 * Scores and presents the result of the home-run mini game. Trigger zones of
 * PointCheck_HomerunEraser write their POINT_NUM into the mini game's result number while a
 * collider stays inside them. Result_HomerunEraser maps that number to a hit type, adds its points
 * to the saved total, shows the matching banner and sound, and plays a closing jingle a second
 * later through Fase1. MiniGame_Point animates the displayed total from the old value to the new
 * one.
 */
using UnityEngine;
using System.Collections;

public class PointCheck_HomerunEraser : MonoBehaviour 
{
	[SerializeField]
	int POINT_NUM;


	/// <summary>
	/// Runs every physics step for each collider inside the zone. Once the result is negative it is
	/// never overwritten; with overlapping zones, the last call in a step decides the value.
	/// </summary>
	void OnTriggerStay( Collider other )
	{
		//スコアを入れる
		if( SingletonCustom<MiniGame_MiniGameManager>.Instance.GetMiniGame().GetResultNum() >= 0 ) {
			SingletonCustom<MiniGame_MiniGameManager>.Instance.GetMiniGame().SetResultNum( POINT_NUM );
		}
	}
}
public class MiniGame_Point : MonoBehaviour 
{
	public TextMesh	pointText;

	float			beforePoint;
	float			afterPoint;
	bool			plusFlg;
	float			plusPoint;

	void Start () 
	{
	
	}
	
	void FixedUpdate () 
	{
		// Adds one 300th of the difference each fixed step, so 1000 to 1300 rises by 1 per step.
		// On reaching or passing the target, it snaps to it and pops the text to scale 1.8 and
		// back over 0.6 seconds. If the new total is not higher, it snaps and pops on the first
		// step after the wait.
		if (plusFlg) {
			if (beforePoint < afterPoint) {
				beforePoint += plusPoint;
			}
			else {
				beforePoint = afterPoint;
				plusFlg = false;
				iTween.ScaleTo(gameObject, iTween.Hash ("x", 1.8f, "y", 1.8f, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
				iTween.ScaleTo(gameObject, iTween.Hash ("x", 1.0f, "y", 1.0f, "time", 0.3f, "islocal", true, "delay", 0.3f, "easetype", iTween.EaseType.easeInQuad));
			}
		}
		// The int cast drops fractional steps from the shown number.
		pointText.text	= string.Empty + (int)beforePoint;
	}

	public void SetBeforePoint(int point) {
		// Setting both values means nothing counts until SetAfterPoint is called.
		beforePoint = afterPoint = point;
		pointText.text	= string.Empty + beforePoint;
	}

	public void SetAfterPoint(int point) {
		afterPoint  = point;
		plusPoint = afterPoint - beforePoint;
		plusPoint /= 300f;
		// Counting starts 0.8 seconds later, once the coroutine sets plusFlg.
		StartCoroutine ("PlusFlg");
	}

	IEnumerator PlusFlg() {
		yield return new WaitForSeconds(0.8f);
		plusFlg = true;
	}
}

public class Result_HomerunEraser : MiniGame_Result
{
	public GameObject HomeRun;
	public GameObject ThreeBase;
	public GameObject TwoBase;
	public GameObject Hit;
	public GameObject Out;
	public GameObject DoublePlay;

	public TextMesh	PointText;
	public NumberSpriteManager havePoint;
	public MiniGame_Point miniGamePoint;

	int HOMERUN_POINT	= 500;
	int THREEBASE_POINT	= 300;
	int TWOBASE_POINT	= 200;
	int HIT_POINT		= 100;
	int OUT_POINT		= 50;
	int DOUBLE_POINT	= 30;

	override public void StartMiniGameResult()
	{
		base.StartMiniGameResult();

		// Slides the panel in from local y 1100 with a bounce over one second.
		iTween.MoveFrom( gameObject, iTween.Hash( "y", 1100, "isLocal", true, "time", 1, "easetype", iTween.EaseType.easeOutBounce ) );

		Debug.Log( "StartMiniGameResult : ResultNum = " + SingletonCustom<MiniGame_MiniGameManager>.Instance.GetResultNum() );

		int result = SingletonCustom<MiniGame_MiniGameManager>.Instance.GetResultNum();

		// Must be read before AddEraserPoint so that the counter starts from the old total.
		miniGamePoint.SetBeforePoint (GameSaveData.GetEraserPoint ());

		string pointText  = "Pゲット！";
		if(Define.IsEnglishLanguage()) {
			pointText = "P Get!";
		}

		// Result codes: 2 is a home run for 500, which also adds 1 to an achievement count; 0 is
		// three base for 300; 4 is two base for 200; 5 is a hit for 100; -1 and 3 are out for 50;
		// 1 is double play for 30. Any other value adds no points and shows no banner, though the
		// counter and Fase1 still run.
		switch( result ) {
			case 0 :
				Debug.Log( "ThreeBase" );
				GameSaveData.AddEraserPoint (THREEBASE_POINT);
				PointText.text = THREEBASE_POINT + pointText;
				ThreeBase.SetActive( true );
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BASEBALL_HIT);
				break;
			case 1 :
				Debug.Log( "DoublePlay" );
				GameSaveData.AddEraserPoint (DOUBLE_POINT);
				PointText.text = DOUBLE_POINT + pointText;
				DoublePlay.SetActive( true );
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BASEBALL_OUT);
				break;
			case 2:
				Debug.Log( "HomeRun" );
				GameSaveData.AddEraserPoint (HOMERUN_POINT);
				PointText.text = HOMERUN_POINT + pointText;
				HomeRun.SetActive( true );
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BASEBALL_HOMERUN);

				// 実績ホームラン５００回
				OnlineUserData.PlusAchieveInt( OnlineUserData.ACHIEVE_TYPE.HORMRUN, 1 );

				break;
			case -1: case 3 :
				Debug.Log( "Out" );
				GameSaveData.AddEraserPoint (OUT_POINT);
				PointText.text = OUT_POINT + pointText;
				Out.SetActive( true );
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BASEBALL_OUT);
				break;
			case 4 :
				Debug.Log( "TwoBase" );
				GameSaveData.AddEraserPoint (TWOBASE_POINT);
				PointText.text = TWOBASE_POINT + pointText;
				TwoBase.SetActive( true );
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BASEBALL_HIT);
				break;
			case 5 :
				Debug.Log( "Hit" );
				GameSaveData.AddEraserPoint (HIT_POINT);
				PointText.text = HIT_POINT + pointText;
				Hit.SetActive( true );
				SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BASEBALL_HIT);
				break;
		}

		miniGamePoint.SetAfterPoint( GameSaveData.GetEraserPoint() );

		StartCoroutine( "Fase1", result );
		
	}
	
	void Start()
	{
		gameObject.SetActive( false );
	}

	/// <summary>
	/// After one second it plays a jingle by outcome: a clear jingle for three base, two base and
	/// hit, game clear for a home run, game over for a double play, and challenge failed for out.
	/// Unknown codes play nothing.
	/// </summary>
	IEnumerator Fase1(int result) {

		yield return new WaitForSeconds(1.0f);

		switch( result ) {
			case 0 :
				Debug.Log( "ThreeBase" );
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHALLENGE_CLEAR);
				break;
			case 1 :
				Debug.Log( "DoublePlay" );
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_OVER);
				break;
			case 2:
				Debug.Log( "HomeRun" );
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.GAME_CLEAR);
				break;
			case -1: case 3 :
				Debug.Log( "Out" );
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHALLENGE_FAILED);
				break;
			case 4 :
				Debug.Log( "TwoBase" );
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHALLENGE_CLEAR);
				break;
			case 5 :
				Debug.Log( "Hit" );
					SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.CHALLENGE_CLEAR);
				break;
		}

	}

}
