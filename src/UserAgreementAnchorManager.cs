/*
 * Shows the user agreement as a column of TextMesh lines under mScrollObj, in Japanese or English.
 * Awake sizes the line array for the chosen language, moves mScrollEndAnchor by the height of the
 * column, and works out how far from this object lines stay opaque and over what distance they
 * fade. Every LateUpdate, so after other scripts have moved things that frame, UpdateTextAlpha
 * computes each line's position from mTextCreateAnchor. It creates a line the first time that
 * position comes within range and sets its alpha. Lines, once created, are never removed.
 */
using UnityEngine;

public class UserAgreementAnchorManager : MonoBehaviour {

	public TextMesh			mTextPref;
	public Transform		mTextCreateAnchor;				//生成位置
	/// <summary>
	/// Line spacing is the vertical gap between this anchor and mTextCreateAnchor.
	/// </summary>
	public Transform		mTextCreateSpaceAnchor;			//生成間隔
	public Transform		mTextFadeAnchorTop;				//フェードし始める位置（鑑賞時）
	public Transform		mTextFadeAnchorUnder;			//フェードし始める位置（鑑賞後）
	public ScrollManager	mScrollManager;
	public GameObject		mScrollObj;
	/// <summary>
	/// One slot per line of the chosen language; a slot stays null until CreateText fills it.
	/// </summary>
	private TextMesh[]		mText;
	public Transform		mScrollEndAnchor;				//スクロールの最終位置アンカー
	/// <summary>
	/// Vertical distance from this object to mTextCreateAnchor; lines nearer than this are fully
	/// opaque.
	/// </summary>
	private float			mShowLength;					//画面移動でテキストフェードシュートする量
	/// <summary>
	/// Equal to one line spacing, so a line goes from opaque to invisible over one line's height.
	/// </summary>
	private float			mFadeLength;					//画面移動でテキストがフェードする量
	private float			mTextPos;						//現在のテキストの座標
	private Color			mTextColor;						//現在のテキストの色

	//利用規約テキスト	日
	private string[] mTextJP = {
		"第1条（利用規約について）",
		"1.アプリ利用規約（以下、「本利用規約」とします）は、",
		"　株式会社サンプルソフト（以下、「当社」とします）が",
		"　モンスターダッシュ（以下、「本アプリ」とします）上で",
		"　提供するコンテンツをアプリ利用者（以下、「ユーザー」",
		"　とします）が利用する一切の行為に適用されるものとします。",
		"2.本利用規約は本アプリの利用についての条件を定めるものです。",
		"　ユーザーは本利用規約に基づき本アプリを利用するものと",
		"　します。",
		"3.当社は当社独自の判断において本利用規約の記載内容を",
		"　任意の理由で変更することができるものとします。",
		"4.ユーザーが本アプリのコンテンツを利用する場合、",
		"　本利用規約の記載内容に同意したものとみなします。",
		"第2条（利用条件等）",
		"1.ユーザーは、自己の責任において本アプリをユーザーの",
		"　スマートフォン等（以下、「携帯端末」とします）に",
		"　ダウンロードし、インストールするものとします。",
		"2.ユーザーは、本アプリのダウンロードを完了し、",
		"　その利用を開始することが可能になった時点から",
		"　本アプリを利用することができます。",
		"　本アプリは該当携帯端末のみにダウンロードおよび",
		"　インストールできるものとします。",
		"3.本アプリの著作権その他の権利は、当社に帰属します。",
		"　本規約は、明示的に定めがある場合を除き",
		"　ユーザーに本アプリの著作権その他いかなる権利も",
		"　移転することを許諾するものではありません。",
		"4.ユーザーは本アプリ内通貨等につき、本アプリによって",
		"　定められた範囲の利用権を有するのみであるものとします。",
		"5.ユーザーは、以下の行為を行ってはならないものとします。",
		"　　5-1.本アプリをリバースエンジニアリング、逆アセンブル、",
		"　　　　逆コンパイル、その他アプリのソースコードや構造を",
		"　　　　解析するような行為。",
		"　　5-2.当社が本来意図しない動作を利用して本アプリにて",
		"　　　　利益を得ようとする行為。",
		"　　5-3.本アプリを複製、貸与、譲渡、改変、その他",
		"　　　　ソフトウェアと結合等する行為。",
		"　　5-4.本アプリに組み込まれているセキュリティに関する",
		"　　　　コードおよびデバイスを破壊する行為。",
		"　　5-5.その他、本アプリに関して当社が有する権利を",
		"　　　　侵害する行為",
		"　　5-6.その他、当社が本アプリ利用に関して不適切と",
		"　　　　判断する行為。",
		"6.ユーザーが本利用規約のいずれかの条項に違反した場合、",
		"　当社はユーザーに対し何時でも本利用規約に基づき",
		"　本アプリの利用を終了させることができます。",
		"　またその場合、当社はユーザーに対して何ら責任を",
		"　負うものではありません。",
		"第3条（免責）",
		"1.当社は本アプリの利用により発生したユーザーの損害に",
		"　ついては一切の賠償責任を負いません。",
		"2.ユーザーが本アプリを利用することにより第三者に対して",
		"　損害を与えた場合、ユーザーは自己の費用と責任において",
		"　これを賠償するものとします。",
		"3.当社は本アプリに発生した不具合、エラー、障害等により",
		"　引き起こされた損害について一切の賠償責任を負いません。",
		"4.当社は、本アプリのバグその他不具合を修正、改良または",
		"　改善する義務は負いません。",
		"5.本アプリが何らかの外的要因においてデータ破損等の問題を",
		"　引き起こした場合、当社はその責任を負いません。",
		"第4条（法律の適用及び裁判管轄）",
		"1.本利用規約は、日本法に準拠し、日本法によって",
		"　解釈されるものとします。",
		"2.本利用規約に関する紛争に関しては、名古屋地方裁判所",
		"　または名古屋簡易裁判所を第一の専属的合意管轄裁判所",
		"　とします。"
	};

	//利用規約テキスト	英語
	private string[] mTextEN = {
	"Article 1 (About the User Agreement) ",
	"1. This User Agreement shall cover all acts of the user of ",
	"   this application (Monster Dash), contents offered by  ",
	"   Sample Soft Co., Ltd. ",
	"2. This User Agreement outlines the use of this application. ",
	"   The user shall use this application based of this  ",
	"   User Agreement. ",
	"3. We (Sample Soft Co., Ltd.) have the right to chage the ",
	"   contents of this User agreement based on our judgments. ",
	"4. When the user uses this application, thay ar agreeing to ",
	"   to all contents listed in this User Agreement.  ",
	"Article 2 (Conditions of use) ",
	"1. The user is responsible for downloading and installing ",
	"   this application on their smartphone. ",
	"2. The user may use this application after successfully ",
	"   downloading and installing this application. ",
	"   This application may be downloaded and installed on  ",
	"   supported smartphone. ",
	"3. The user dose not hold any rights to use any of the  ",
	"   copyrighted content, only when stated otherwise. ",
	"4. In application currency can only be used at the prices ",
	"   defined by this application. ",
	"5. The user is not allowed to do any of the following. ",
	"   5-1 Reverse engineer, assemble, compile, or use any of  ",
	"       this applications source code. ",
	"   5-2 Use this application for monetary gain that we did ",
	"       not originally aim for. ",
	"   5-3 The act of re-releasing, transferring, modifying of ",
	"       this application ",
	"   5-4 Violate the security of this application or the ",
	"       device this application is running on. ",
	"   5-5 Violating any of the rights he have concerning ",
	"       this application ",
	"   5-6 In addition we deem what actions are inappropriate ",
	"       of this application ",
	"6. If a user violates anything in this User Agreement we ",
	"   reserve the right to terminate that users ability to use  ",
	"   this application and any responsibilities we have towards ",
	"   the user.  ",
	"Article 3 (Disclaimer) ",
	"1. We assume no liability for any damages to the users ",
	"   device when operating this application ",
	"2. The user assumes all liability when third parties are ",
	"   damaged as this is the responsibility of the user ",
	"3. We assume no liability for any damages caused by  ",
	"   defects, errors or crashes in this application. ",
	"4. We are under no obligation to improve or fix any part ",
	"   of this application. ",
	"5. We do not take responsibility of any data corruption ",
	"   or loss while using this application ",
	"Article 4 (Jurisdiction and applicable law) ",
	"1. This user agreement shall be governed by Japanese law ",
	"   and interpreted by the laws of Japan. ",
	"2. Any conflicts with this User Agreement should be taken up ",
	"   with the Nagoya high court "
	};

	private void Awake() 
	{
		//テキスト配列を作る
		if(Define.IsEnglishLanguage())		//英語
		{
			// The array length follows the language's text array, and CreateText reads the same
			// array, so the indices match.
			mText = new TextMesh[mTextEN.Length];
		}
		else								//日本語
		{
			mText = new TextMesh[mTextJP.Length];
		}
		//スクロールの最終位置を取る
		CalcManager.mCalcVector3 = mTextCreateAnchor.position;
		CalcManager.mCalcVector3.y -= (mTextCreateAnchor.position.y - mTextCreateSpaceAnchor.position.y) * (mText.Length - 1);
		// The difference is (0, spacing × (count − 1), 0), so the end anchor moves up by the
		// column's height; in the example above, 4.5.
		mScrollEndAnchor.position += mTextCreateAnchor.position - CalcManager.mCalcVector3;
		//移動量を計算する
		mShowLength		= mTextCreateAnchor.position.y - base.transform.position.y;
		mFadeLength		= mTextCreateAnchor.position.y - mTextCreateSpaceAnchor.position.y;
		//テキスト透明度を更新
		UpdateTextAlpha();
	}

	/// <summary>
	/// Runs in LateUpdate so alpha reflects where the scroll left things this frame.
	/// </summary>
	public void LateUpdate()
	{
		//テキスト透明度を更新
		UpdateTextAlpha();
	}

	//テキスト透明度を更新
	public void UpdateTextAlpha()
	{ 
		//一行目から作る
		for (int i=0;i<mText.Length;i++) 
		{
			//表示位置を計算
			CalcManager.mCalcVector3 = mTextCreateAnchor.position;										//初期表示位置
			// Line i sits i spacings below mTextCreateAnchor; its distance from this object
			// decides whether it is opaque, fading or invisible.
			CalcManager.mCalcVector3.y -= (mTextCreateAnchor.position.y - mTextCreateSpaceAnchor.position.y) * i;
			//移動中表示位置を計算
			mTextPos = Mathf.Abs(CalcManager.mCalcVector3.y - base.transform.position.y);
			//フェード開始位置なら
			if(mTextPos >= mShowLength)
			{
				//テキスト生成位置の外なら生成する
				if(mTextPos <= mShowLength + mFadeLength)
				{
					//プレハブを作る
					CreateText(i);
					
				}
				//テキストが作られているなら
				if(mText[i] != null)
				{
					//最終透明度を計算
					mTextColor = mText[i].color;
					// Alpha falls linearly past mShowLength and is 0 once more than mFadeLength
					// beyond it. Example: show 3, fade 0.5, distance 3.25 gives 1 − 0.25 / 0.5 =
					// 0.5. Lines that far out are not created, but lines already made are set to
					// 0.
					mTextColor.a = (mTextPos - mShowLength > mFadeLength) ? 0.0f : 1.0f - (mTextPos - mShowLength) / mFadeLength;
					//透明度適用
					mText[i].color = mTextColor;
				}

			}
			//フェード開始位置外なら
			else
			{
				//プレハブを作る
				CreateText(i);
				//最終透明度を計算
				mTextColor = mText[i].color;
				// Lines inside mShowLength are always created and fully opaque.
				mTextColor.a = 1.0f;
				//透明度適用
				mText[i].color = mTextColor;
			}
		}
	}

	//×ボタンを押す
	public void ClickCloseButton()
	{
		//シーン遷移中機能NG
		if(SingletonCustom<SceneManager>.Instance.GetFadeFlg() == true)	return;
		//自分自身を非表示にする
		base.gameObject.SetActive(false);
		//SE再生
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.BUTTON_OK01, false, 0f, 1f, 1f);
	}

	//テキストプレハブ作る
	void CreateText(int _textNo)
	{
		//既に作られてるなら終了
		if(mText[_textNo] != null)	return;
		//英語
		if(Define.IsEnglishLanguage())
		{
			// Same position formula as UpdateTextAlpha, so a new line appears exactly where its
			// alpha was computed.
			CalcManager.mCalcVector3 = mTextCreateAnchor.position;										//初期表示位置
			CalcManager.mCalcVector3.y -= (mTextCreateAnchor.position.y - mTextCreateSpaceAnchor.position.y) * _textNo;
			mText[_textNo] = ((TextMesh)Instantiate(mTextPref, CalcManager.mCalcVector3, Quaternion.identity));
			// Setting parent keeps the world position, and mScrollObj carries the line from then
			// on.
			mText[_textNo].transform.parent = mScrollObj.transform;
			// Index _textNo reads the same language array that sized mText in Awake.
			mText[_textNo].text = mTextEN[_textNo];
		}
		//日本語
		else
		{
			CalcManager.mCalcVector3 = mTextCreateAnchor.position;										//初期表示位置
			CalcManager.mCalcVector3.y -= (mTextCreateAnchor.position.y - mTextCreateSpaceAnchor.position.y) * _textNo;
			mText[_textNo] = ((TextMesh)Instantiate(mTextPref, CalcManager.mCalcVector3, Quaternion.identity));
			mText[_textNo].transform.parent = mScrollObj.transform;
			mText[_textNo].text = mTextJP[_textNo];
		}

	}

}
