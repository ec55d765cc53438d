/*
 * Sets the materials and thumbnail sprite of one selectable table entry to match the current
 * player. Both public refresh methods read the PlayerPrefs flag SINGLE_MODE_FLG. When it is 0,
 * they take the player index from mSceneEraserSelect.GetTurnPlayer(), and -1 becomes 0. Otherwise
 * they use index 0. SetEraserNo only stores the row that ChangeColorThumbnail reads from
 * OnlineEraserSetting.EraserTable, so call it before refreshing the thumbnail.
 */
using UnityEngine;

public class SelectObjectEraser : MonoBehaviour
{
    [SerializeField]
    private int eraserNum;						//エア\ーホッケーの台NO

    public Scene_PuckSelect mSceneEraserSelect;			//エア\ーホッケーの台選択クラス

    /// <summary>
    /// Every object in a group gets the same material, taken from the matching material array at
    /// the player index. Each material array therefore needs an entry for every player index
    /// GetTurnPlayer can return.
    /// </summary>
    public GameObject[] mChangeColorObject;				//変更する必要があるマイ\台100％の透明度を変更するオブジェクト
    public Material[] mChangeColorMaterial;				//変更する必要があるマイ\台100％の透明度を変更するマテリアル

    public GameObject[] mChangeColorObject2;			//変更する必要があるマイ\台80％の透明度を変更するオブジェクト
    public Material[] mChangeColorMaterial2;				//変更する必要があるマイ\台80％の透明度を変更するマテリアル

    public GameObject[] mChangeColorObject3;			//変更する必要があるマイ\台50％の透明度を変更するオブジェクト
    public Material[] mChangeColorMaterial3;			//変更する必要があるマイ\台50％の透明度を変更するマテリアル

    public Sprite[] mThumbnailSprite;					//マイ\台オブジェクトのサムネイルスプライト
    public Sprite[] mDifferentColorThumbnail;			//マイ\台ではない場合のエア\ーホッケーの台のサムネイルスプライト


    private SpriteRenderer ThumbnailSpriteRenderer;		//台のサムネイル用のスプライトレンダラー

    [SerializeField]
    public tk2dSprite thumbnailSprite;						//台のサムネイル用のスプライト
    [SerializeField]
    public tk2dSpriteCollectionData thumbnailSpriteCollection_0;		//台のサムネイル用のスプライトコレクション
    [SerializeField]
    public tk2dSpriteCollectionData thumbnailSpriteCollection_1;		//台のサムネイル用のスプライトコレクション

    /// <summary>
    /// Player index last read by either refresh method. It is kept in a field between calls.
    /// </summary>
    private int mTurnPlayer = 0;							//オンライン対戦時の1Pか2Pかを保持



    private void Start()
    {

    }

    //エア\ーホッケーの台の色を変更するメソッド
    public void ChangeColor()
    {
        //シングルモードかそれ以外かで処理を変更
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
        {
            //マルチorオンライン対戦はオーバーライドされたメソッドを呼んでそちらから1Pなのか2Pなのかを指定、
            if (mSceneEraserSelect.GetTurnPlayer() != -1)
            {
                // GetTurnPlayer is called twice, once for the test and once for the value. If it
                // returns 1, every object gets element 1 of its group's material array.
                mTurnPlayer = mSceneEraserSelect.GetTurnPlayer();
            }
            else
            {
                mTurnPlayer = 0;
            }
	
            //台のマテリアルを変更する
            for(int i = 0;i < mChangeColorObject.Length;i++)
            {
                mChangeColorObject[i].renderer.material = mChangeColorMaterial[mTurnPlayer];
            }

            for (int i = 0; i < mChangeColorObject2.Length; i++)
            {
                mChangeColorObject2[i].renderer.material = mChangeColorMaterial2[mTurnPlayer];
            }

            for (int i = 0; i < mChangeColorObject3.Length; i++)
            {
                mChangeColorObject3[i].renderer.material = mChangeColorMaterial3[mTurnPlayer];
            }
        }
        else
        {
            // In single mode, the first material of each array is always used, whatever the
            // player.
            for (int i = 0; i < mChangeColorObject.Length; i++)
            {
                mChangeColorObject[i].renderer.material = mChangeColorMaterial[0];
            }

            for (int i = 0; i < mChangeColorObject2.Length; i++)
            {
                mChangeColorObject2[i].renderer.material = mChangeColorMaterial2[0];
            }

            for (int i = 0; i < mChangeColorObject3.Length; i++)
            {
                mChangeColorObject3[i].renderer.material = mChangeColorMaterial3[0];
            }
        }
    }

    //サムネイルの色を変更するメソッド
    public void ChangeColorThumbnail()
    {
        //シングルモードかそれ以外かで処理を変えます
        if (PlayerPrefs.GetInt("SINGLE_MODE_FLG") == 0)
        {
            //マルチorオンライン対戦時の1Pか2Pかをオーバーライドしたメソッドから取得
            if (mSceneEraserSelect.GetTurnPlayer() != -1)
            {
                // Same mapping as in ChangeColor: -1 becomes player 0, and any other value is used
                // as is.
                mTurnPlayer = mSceneEraserSelect.GetTurnPlayer();
            }
            else
            {
                mTurnPlayer = 0;
            }

            //表示を行うテクスチャが設定されているとき
            if(thumbnailSprite != null)
            {
                // Rows up to and including 160 use collection_0. For example, 160 uses
                // collection_0 and 161 uses collection_1. The collection has to be assigned before
                // SetSprite so the name is looked up in it.
                if(eraserNum <= 160)
                {
                    thumbnailSprite.Collection = thumbnailSpriteCollection_0;
                }
                else
                {
                    thumbnailSprite.Collection = thumbnailSpriteCollection_1;
                }
                // The player index is clamped to the row's name list. If a row has a single name
                // and mTurnPlayer is 1, then 1 < 1 is false and name 0 is shown.
                thumbnailSprite.SetSprite(OnlineEraserSetting.EraserTable[eraserNum].image_name[(mTurnPlayer < OnlineEraserSetting.EraserTable[eraserNum].image_name.Length)? mTurnPlayer : 0]);
            }
        }
        else if(PuckStatusManager.GetUseEraserColor() == 0)
        {
            if (thumbnailSprite != null)
            {
                if(eraserNum <= 160)
                {
                    thumbnailSprite.Collection = thumbnailSpriteCollection_0;
                }
                else
                {
                    thumbnailSprite.Collection = thumbnailSpriteCollection_1;
                }
                // Outside the SINGLE_MODE_FLG == 0 case, the first image name is shown whatever
                // GetUseEraserColor returns.
                thumbnailSprite.SetSprite(OnlineEraserSetting.EraserTable[eraserNum].image_name[0]);
            }
        }
        else
        {
            if (thumbnailSprite != null)
            {
                if(eraserNum <= 160)
                {
                    thumbnailSprite.Collection = thumbnailSpriteCollection_0;
                }
                else
                {
                    thumbnailSprite.Collection = thumbnailSpriteCollection_1;
                }
                thumbnailSprite.SetSprite(OnlineEraserSetting.EraserTable[eraserNum].image_name[0]);
            }

        }
    }

    public void SetEraserNo(int _eraserNo)
    {
        // Only stores the row number. Nothing changes on screen until ChangeColorThumbnail runs
        // again.
        eraserNum = _eraserNo;
    }
}
