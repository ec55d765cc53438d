/*
 * Runs the on-screen effects of an online match: the turn cut-in, both players' name and title
 * plates, a speech bubble for each of two players, and the round cut-in. Start caches child
 * objects by name, and Update must run after it because it uses the bubble arrays Start creates.
 * ShowWord starts a bubble, and Update counts it down, fades it out and hides it.
 * SetActivePlayerName reads both names and titles from PlayerPrefs, centres each name over its
 * title and slides each plate to an x position derived from the text length. ShowRoundCutIn steps
 * a round counter and runs show and hide coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



///<summary>
///オンライン用のUIマネージャー
///</summary>
public class OnlineUIManager : MonoBehaviour
{
	///<summary>
	///脚みワード表示時間
	///</summary>
	private const float WORD_INTERVAL_TIME = 1.0f;
	///<summary>
	///ワードのアルファ減少速度
	///</summary>
	private const float WORD_ALPHA_SPEED = 5.0f;

	[SerializeField] private GameObject turnCutInObj;
	[SerializeField] private GameObject enemyNameObj;
	[SerializeField] private GameObject myNameObj;
	[SerializeField] private GameObject wordObj;
	[SerializeField] private GameObject roundCutInObj;
	[SerializeField] private GameObject finalRoundObj;

	private tk2dSpriteController turnCutInSprite;
	private GameObject[] wordSprite;
	private bool[] wordFlg;
	private float[] wordIntervalTime;
	private float[] wordAlpha;
	private tk2dSpriteController roundFrameSprite;
	private tk2dSpriteController roundValueSprite;
	private tk2dSpriteController roundTextSprite;
	private tk2dSpriteController roundFinalSprite;

	private TextMesh enemyNameText;
	private TextMesh enemyAchieveNameText;
	private TextMesh myNameText;
	private TextMesh myAchieveNameText;

	/// <summary>
	/// The first ShowRoundCutIn call only advances this counter from 1 to 2, so the round 2 cut-in
	/// is the first one seen.
	/// </summary>
	private int roundCount = 1;

	///<summary>
	///Wordデータ構造
	///</summary>
	public struct WORD_DATA
	{
		public string word_jp;
		public string word_en;

		public WORD_DATA(string _wordJP, string _wordEN)
		{
			word_jp = _wordJP;
			word_en = _wordEN;
		}
	}
	
	/// <summary>
	/// The indices here are tied to the font size switch in ShowWord (index 12 and indices 0–7 get
	/// size 10). Reordering or adding entries means updating that switch.
	/// </summary>
	public static WORD_DATA[]  WordData = new WORD_DATA[]
	{
		new WORD_DATA("よろしく！", 		"Hi"),
		new WORD_DATA("勝負！", 			"Hi"),
		new WORD_DATA("ハロー！", 			"Hi"),
		new WORD_DATA("わくわく", 			"Hi"),
		new WORD_DATA("おはよう！", 		"Hi"),
		new WORD_DATA("勝負だぁ！", 		"Hi"),
		new WORD_DATA("おはー！", 			"Hi"),
		new WORD_DATA("(^v^)/", 			"Hi"),

		new WORD_DATA("こんにちは！", 		"Hello!"),
		new WORD_DATA("負けないぞ！", 		"Hello!"),
		new WORD_DATA("お手柔らかに！", 	"Hello!"),
		new WORD_DATA("勝てるかな？", 		"Hello!"),
		new WORD_DATA("絶対勝つ！", 		"Hello!"),
		new WORD_DATA("連戦連勝中！", 		"Hello!"),
	};


	///<summary>
	///呼び出し
	///</summary>
	void Start()
	{
		turnCutInSprite = turnCutInObj.transform.FindChild("CutIn").GetComponent<tk2dSpriteController>();

		// Two bubbles, matched to children named WordBubble_0 and WordBubble_1. ShowWord's player
		// number indexes them, so it must be 0 or 1.
		wordSprite = new GameObject[2];
		wordFlg = new bool [wordSprite.Length];
		wordIntervalTime = new float [wordSprite.Length];
		wordAlpha = new float [wordSprite.Length];
		for(int idx = 0; idx < wordSprite.Length; idx++)
		{
			wordSprite[idx] = wordObj.transform.FindChild("WordBubble_" + idx).gameObject;
		}

		roundFrameSprite = roundCutInObj.transform.FindChild("RoundFrame").GetComponent<tk2dSpriteController>();
		roundValueSprite = roundFrameSprite.transform.FindChild("RoundValue").GetComponent<tk2dSpriteController>();
		roundTextSprite = roundFrameSprite.transform.FindChild("RoundText").GetComponent<tk2dSpriteController>();
		roundFinalSprite = roundFrameSprite.transform.FindChild("RoundFinal").GetComponent<tk2dSpriteController>();
	}

	///<summary>
	///呼び出し
	///</summary>
	void Update()
	{
		// Each bubble stays fully opaque for WORD_INTERVAL_TIME (1 s). Its alpha then drops at 5
		// per second, so the fade lasts about 0.2 s, and the bubble is hidden once alpha goes
		// below zero.
		for(int idx = 0; idx < wordSprite.Length; idx++)
		{
			if(wordFlg[idx])
			{
				wordIntervalTime[idx] -= Time.deltaTime;
				if(wordIntervalTime[idx] < 0)
				{
					wordAlpha[idx] -= (Time.deltaTime * WORD_ALPHA_SPEED);
					if(wordAlpha[idx] < 0)
					{
						wordFlg[idx] = false;
						wordSprite[idx].SetActive(false);
					}
				}
				// The bubble sprite is drawn white and each child text black, both at the current
				// alpha. This code expects every child of the bubble to carry a TextMesh.
				wordSprite[idx].GetComponent<tk2dSprite>().color = new Color(1, 1, 1, wordAlpha[idx]);
				foreach (Transform childTransform in wordSprite[idx].transform) 
				{
					//オブジェクトが見つかる度に処理する
					childTransform.gameObject.GetComponent<TextMesh>().color = new Color(0 ,0, 0, wordAlpha[idx]);
				}
			}
		}
	}

	public void SetActiveTurnCutIn(bool _value, int _playerNo = 0)
	{
		if(_value)
		{
			// The texture name is built from the player number, e.g. player 1 uses turn_cutin_1.
			turnCutInSprite.TextureName = "turn_cutin_" + _playerNo;
			turnCutInObj.SetActive(true);
		}
		else
		{
			turnCutInObj.SetActive(false);
		}
	}

	public void SetTurnCutInAlpha(float _alpha)
	{
		turnCutInSprite.ColorA = _alpha;
	}

	public void SetActivePlayerName(bool _value)
	{
		if(_value)
		{
			// The text meshes are looked up again on each show, so this needs the RivalName,
			// MyName and Achieve children to exist under the plates.
			enemyNameText = enemyNameObj.transform.FindChild("RivalName").GetComponent<TextMesh>();
			enemyAchieveNameText = enemyNameObj.transform.FindChild("Achieve").GetComponent<TextMesh>();
			myNameText = myNameObj.transform.FindChild("MyName").GetComponent<TextMesh>();
			myAchieveNameText = myNameObj.transform.FindChild("Achieve").GetComponent<TextMesh>();

			string enemyNameString 			= PlayerPrefs.GetString("PREF_RIVAL_NAME");
			string enemyAchieveNameString	= PlayerPrefs.GetString("PREF_RIVAL_ACHIEVE");
			string myNameString 			= PlayerPrefs.GetString("PREF_MY_NAME");
			string myAchieveNameString 		= PlayerPrefs.GetString("PREF_MY_ACHIEVE");

			enemyNameText.text = enemyNameString;
			enemyAchieveNameText.text = enemyAchieveNameString;
			enemyNameObj.SetActive(true);
			myNameText.text = myNameString;
			myAchieveNameText.text = myAchieveNameString;
			myNameObj.SetActive(true);

			int nameLimitSize = 7;
			// For the rival, a name of 7 characters reaches x 0. Each character moves the target
			// left by 260/7 ≈ 37.14 from 260. A 5-character name gives 260 − 185.7 ≈ 74.3. Names
			// of 0 or 1 characters stay at 260.
			float baseInCentor = 260.0f / nameLimitSize;				// 余白分を計算
			float enemyNameFirstPosX = 0.0f;
			if(enemyNameString.Length >= 2)
			{
				enemyNameFirstPosX = 260.0f - (enemyNameString.Length) * baseInCentor;		// 文字数をかける
			}
			else
			{
				enemyNameFirstPosX = 260.0f;
			}
			// The shared scratch value holds the name-based position while the variable is reused
			// for the title-based one.
			CalcManager.mCalcFloat = enemyNameFirstPosX;

			int achieveLimitSize = 12;
			// Titles use 12 as the character count instead, e.g. a 6-character title gives 260 − 6
			// × 21.67 = 130.
			baseInCentor = 260.0f / achieveLimitSize;					// 余白分を計算
			if(enemyAchieveNameString.Length >= 2)
			{
				enemyNameFirstPosX = 260.0f - (enemyAchieveNameString.Length) * baseInCentor;		// 文字数をかける
			}
			else
			{
				enemyNameFirstPosX = 260.0f;
			}
			// The wider text decides the plate position, and the narrower text is centre-anchored
			// over it. Example: name 74.3 against title 130 keeps 74.3 when the name renders
			// wider.
			if(GetTextMeshWidth(enemyNameText) > GetTextMeshWidth(enemyAchieveNameText))
			{
				enemyNameFirstPosX = CalcManager.mCalcFloat;
				enemyAchieveNameText.anchor = TextAnchor.MiddleCenter;
				enemyAchieveNameText.transform.SetPositionX(enemyNameText.renderer.bounds.center.x);
			}
			else
			{
				enemyNameText.anchor = TextAnchor.MiddleCenter;
				enemyNameText.transform.SetPositionX(enemyAchieveNameText.renderer.bounds.center.x);
			}

			float myNameFirstPosX = 0.0f;

			nameLimitSize = 7;
			// The local plate mirrors this from −250 with a negative step. A 5-character name
			// gives −250 + 5 × 35.71 ≈ −71.4, and a 7-character name reaches 0.
			baseInCentor = -250.0f / nameLimitSize;				// 余白分を計算
			if(myNameString.Length >= 2)
			{
				myNameFirstPosX = -250.0f - (myNameString.Length) * baseInCentor;		// 文字数をかける
			}
			else
			{
				myNameFirstPosX = -250.0f;
			}

			CalcManager.mCalcFloat = myNameFirstPosX;

			achieveLimitSize = 12;
			baseInCentor = -250.0f / achieveLimitSize;				// 余白分を計算
			if(myAchieveNameString.Length >= 2)
			{
				myNameFirstPosX = -250.0f - (myAchieveNameString.Length) * baseInCentor;		// 文字数をかける
			}
			else
			{
				myNameFirstPosX = -250.0f;
			}
			if(GetTextMeshWidth(myNameText) > GetTextMeshWidth(myAchieveNameText))
			{
				myNameFirstPosX = CalcManager.mCalcFloat;
				myAchieveNameText.anchor = TextAnchor.MiddleCenter;
				myAchieveNameText.transform.SetPositionX(myNameText.renderer.bounds.center.x);
			}
			else
			{
				myNameText.anchor = TextAnchor.MiddleCenter;
				myNameText.transform.SetPositionX(myAchieveNameText.renderer.bounds.center.x);
			}

			// 相手表示位置

			enemyNameFirstPosX = (enemyNameFirstPosX > 260.0f) ? 260.0f : enemyNameFirstPosX;				// 初期値で表示されてしまうのを阻止（窓の位置で制限）
			enemyNameFirstPosX = (enemyNameFirstPosX < 00.0f)  ? 00.0f  : enemyNameFirstPosX;				// 初期値で表示されてしまうのを阻止

			iTween.MoveTo(enemyNameObj, iTween.Hash(iTween.PARAM_LIST.X, (enemyNameFirstPosX), iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.IS_LOCAL, true));

			// 自分表示位置

			myNameFirstPosX = (myNameFirstPosX < -250.0f) ? -250.0f : myNameFirstPosX;				// 初期値で表示されてしまうのを阻止
			// The local target is held to −250 to −20, so any result above −20, such as a
			// 7-character name at 0, stops at −20.
			myNameFirstPosX = (myNameFirstPosX > -20.0f ) ? -20.0f  : myNameFirstPosX;				// 初期値で表示されてしまうのを阻止

			iTween.MoveTo(myNameObj, iTween.Hash(iTween.PARAM_LIST.X, (myNameFirstPosX), iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.IS_LOCAL, true));
		}
		else
		{
			enemyNameObj.SetActive(false);
			myNameObj.SetActive(false);
		}
	}

	///<summary>
	/// TextMeshの長さを取得
	///</summary>
	public static float GetTextMeshWidth(TextMesh mesh)
	{
		// Adds up the glyph widths of the characters the font can supply, skipping unknown ones,
		// then scales to world units. Example: three glyphs 20 wide with characterSize 8 and x
		// scale 1 give 60 × 8 × 0.1 = 48.
		float width = 0;
		char letter;

		string text= mesh.text;
		for (int i = 0; i < text.Length; i++)
		{
			letter = text[i];
			CharacterInfo info;

			if (mesh.font.GetCharacterInfo(letter, out info))
			{
				width += info.width;
			}
		}
		
		return width * mesh.characterSize * 0.1f * mesh.transform.lossyScale.x;
	}

	public void ShowWord(int _playerNo)
	{
		// Calling this again on a bubble that is still showing resets its timer and alpha, so the
		// bubble restarts rather than stacking.
		wordFlg[_playerNo] = true;
		wordIntervalTime[_playerNo] = WORD_INTERVAL_TIME;
		wordSprite[_playerNo].SetActive(true);
		wordAlpha[_playerNo] = 1.0f;
		foreach (Transform childTransform in wordSprite[_playerNo].transform) 
		{
			// A random index from 0 to 13 is drawn for each child text on its own, because the
			// integer Range excludes its upper bound. Two children can therefore show different
			// phrases.
			CalcManager.mCalcInt = UnityEngine.Random.Range (0, WordData.Length);
            if(!Define.IsEnglishLanguage())
            {
			    childTransform.GetComponent<TextMesh>().text = WordData [CalcManager.mCalcInt].word_jp;
            }
            else
            {
                childTransform.GetComponent<TextMesh>().text = WordData [CalcManager.mCalcInt].word_en;
            }
			int fontSize = 8;
			// The font size follows the drawn index, not the language, so English text gets the
			// same size its Japanese entry would.
			switch(CalcManager.mCalcInt)
			{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 12:
					fontSize = 10;
					break;
				case 8:
				case 9:
				case 10:
				case 11:
				case 13:
				default:
					fontSize = 8;
					break;
			}
			childTransform.GetComponent<TextMesh>().characterSize = fontSize;
		}
		// The bubble's height is flattened to 0 and then grows to 1 over 0.5 s with an
		// overshooting ease.
		wordSprite [_playerNo].transform.localScale = new Vector3 (1.0f, 0.0f, 1.0f);
		iTween.ScaleTo (wordSprite[_playerNo].gameObject, iTween.Hash ("y", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack)); 
	}

	public void HideWord()
	{
		for(int idx = 0; idx < wordSprite.Length; idx++)
		{
			wordFlg[idx] = false;
			wordSprite[idx].SetActive(false);
		}
	}

	///<summary>
	/// ラウンドカットイン表示
	///</summary>
	public void ShowRoundCutIn(bool _startFlg)
	{
		// Round 2 shows the numeric round texture with its label. Round 3 swaps both for the
		// final-round sprite and turns on finalRoundObj.
		if(roundCount != 1)
		{
			if(roundCount == 2)
			{
				roundValueSprite.TextureName = "round_2";
				roundValueSprite.gameObject.SetActive(true);
				roundFinalSprite.gameObject.SetActive(false);
				roundTextSprite.gameObject.SetActive(true);
				finalRoundObj.SetActive(false);
			}
			else if(roundCount == 3)
			{
				roundValueSprite.gameObject.SetActive(false);
				roundFinalSprite.gameObject.SetActive(true);
				roundTextSprite.gameObject.SetActive(false);
				finalRoundObj.SetActive(true);
			}
			if(_startFlg)
			{
				// The frame is placed at z −1, then shown at once and hidden from 1 s. The show
				// and hide tweens each take 0.3 s, so the cut-in is fully visible from about 0.3 s
				// to 1 s.
				roundFrameSprite.transform.localPosition = new Vector3(0, 0, -1);
				StartCoroutine(ShowStartCutIn(0.0f));
				StartCoroutine(HideStartCutIn(1.0f));
			}
			else
			{
				roundFrameSprite.transform.localPosition = new Vector3(0, 0, -1);
				StartCoroutine(ShowStartCutIn(0.0f));
				StartCoroutine(HideStartCutIn(1.0f));
			}
		}
		// The counter stops at 3, so every call after the final round shows the final-round cut-in
		// again.
		if(roundCount < 3)
		{
			roundCount ++;
		}
	}

	private IEnumerator MoveRoundCutIn0(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
		iTween.ScaleTo (roundFrameSprite.gameObject, iTween.Hash (iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, 0.0f, iTween.PARAM_LIST.IS_LOCAL, true));
		iTween.MoveTo(roundFrameSprite.gameObject, iTween.Hash (iTween.PARAM_LIST.X, (1000.0f), iTween.PARAM_LIST.TIME, 1.5f, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.linear, iTween.PARAM_LIST.IS_LOCAL, true));
    }

	private IEnumerator ShowStartCutIn(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
		// A zero-time tween snaps the height to 0 first, so the grow tween always starts from flat
		// even if an earlier cut-in left it partly scaled.
		iTween.ScaleTo (roundFrameSprite.gameObject, iTween.Hash (iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0.0f, iTween.PARAM_LIST.IS_LOCAL, true));
		iTween.ScaleTo (roundFrameSprite.gameObject, iTween.Hash (iTween.PARAM_LIST.Y, 1.0f, iTween.PARAM_LIST.TIME, 0.3f, iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutBack));
    }
	private IEnumerator HideStartCutIn(float _waitTime)
    {
        yield return new WaitForSeconds(_waitTime);
		iTween.ScaleTo (roundFrameSprite.gameObject, iTween.Hash (iTween.PARAM_LIST.Y, 0.0f, iTween.PARAM_LIST.TIME, 0.3f, iTween.PARAM_LIST.IS_LOCAL, true, iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeInBack));
    }
}
