/*
 * Wraps a tk2dSprite on the same GameObject, found once and cached by Sprite, and offers setters
 * for position, scale, color channels and the displayed sprite name. Color and scale changes copy
 * the struct value, change one part and assign it back. On Start, flagged objects switch to the
 * English sprite by appending a suffix to the current texture name.
 */
using UnityEngine;

public class tk2dSpriteController : MonoBehaviour
{
    public bool ENGLISH_CHANGE_FLG;
	
    protected tk2dSprite      mThisSprite;
	protected string		  mTextureName;
    
    public void Start() {
        if (Define.IsEnglishLanguage() && ENGLISH_CHANGE_FLG) {
            // The getter loads the current name from the sprite if it is unset, and the setter
            // looks up the sprite id for the suffixed name.
            TextureName += Define.TEXTURE_ENGLISH_NAME;
            Debug.Log("TextureName = " + TextureName);
        }
    }
  
    // サイズ取得
    public Vector3 GetSize()
    {
        return Sprite.GetBounds().size;
    }
    
    // X座標のみ設定
    public void SetPositionX(float x)
    {
        Vector3 pos = Sprite.transform.position;
        pos.x = x;
        Sprite.transform.position = pos;
    }
    
    // Y座標のみ設定
    public void SetPositionY(float y)
    {
        Vector3 pos = Sprite.transform.position;
        pos.y = y;
        Sprite.transform.position = pos;
    }
    
    // Z座標のみ設定
    public void SetPositionZ(float z)
    {
        Vector3 pos = Sprite.transform.position;
        pos.z = z;
        Sprite.transform.position = pos;
    }
    
    // スケールのセット
    public void SetScale(float scale)
    {
        Vector3 scl = Sprite.scale;
        // Sets x and y to the same value and keeps z.
        scl.x = scl.y = scale;
        Sprite.scale = scl;
    }

	public void SetScale(float width,float height)
    {
        Vector3 scl = Sprite.scale;
        scl.x = width;
        scl.y = height;
        Sprite.scale = scl;
    }
    
    public void SetScale(Vector2 scale)
    {
        // The Vector2 is widened with z set to 0, unlike the float overloads, which keep z.
        Sprite.scale = scale;
    }
    
    // コレクションロード
    public void SetCollectionData(tk2dSpriteCollectionData newCollection)
    {
        Sprite.SetSprite(newCollection,0);                    // 0はスプライト名取得失敗したときのNo、リファレンス確認
    }

	/*-----------------------------------------------------------------*/
	/*                          public                                 */
	/*-----------------------------------------------------------------*/
	
	//参照関数群	
	
	// スプライトの実体
	public tk2dSprite Sprite{
		get{
			if( null == mThisSprite )
			{
				mThisSprite = GetComponent<tk2dSprite>();
			}
			return mThisSprite;
		}
	}
	
	public float ColorR{
		get{ 
			return Sprite.color.r;
		}
		set{
			// Color is a struct, so Sprite.color returns a copy, and a change only takes effect
			// once it is assigned back.
			Color col = Sprite.color;				// ※戻り値がvalueTypeでは失敗する、クラス構造体では、</col) 
			col.r = value;
			Sprite.color = col;
		}
	}
	
	public float ColorG{
		get{ 
			return Sprite.color.g;
		}
		set{
			Color col = Sprite.color;				// ※戻り値がvalueTypeでは失敗する、クラス構造体では、</col) 
			col.g = value;
			Sprite.color = col;;
		}
	}
	
	public float ColorB{
		get{ 
			return Sprite.color.b;
		}
		set{
			Color col = Sprite.color;				// ※戻り値がvalueTypeでは失敗する、クラス構造体では、</col) 
			col.b = value;
			Sprite.color = col;
		}
	}

	public float ColorA{
		get{ 
			return Sprite.color.a;
		}
		set{
			Color col = Sprite.color;				// ※戻り値がvalueTypeでは失敗する、クラス構造体では、</col) 
			col.a = value;
			Sprite.color = col;
		}
	}

	public Color	SpriteColor{
		get {
			return Sprite.color;
		}	
		set {
			Sprite.color = value;
		}
	}
	
	// テクスチャ名取得変更
	public string TextureName{
		get{	
     		// Reads the name from the sprite only on first access; afterwards the cached field is
     		// returned even if the sprite id is changed directly.
     		if( null == mTextureName ){
				mTextureName = Sprite.GetTextureName();
			}			
			return mTextureName;
		}
		set{
			mTextureName = value;
			// The name is stored as given, and the sprite shows whatever id the lookup returns.
			Sprite.spriteId = Sprite.GetSpriteIdByName(value);		
		}
	}
	
	// スケール変更取得
	public Vector2 Scale{
		get {
			return Sprite.scale;
		}
		set {
			SetScale( value );		// get、setをそなえてあるスケールを使う
		}
	}
	
	// サイズ変更取得
	public float ScaleX{
		get {
			return Sprite.scale.x;
		}
		set {
			Vector3 scl = Sprite.scale;
			scl.x = value;
			Sprite.scale = scl;
		}
	}
	
	public float ScaleY{
		get {
			return Sprite.scale.y;
		}
		set {
			Vector3 scl = Sprite.scale;
			scl.y = value;
			Sprite.scale = scl;
		}
	}
	
	// ロード済のサイズ
	public Vector3 Size{
        get{    
            return Sprite.GetBounds().size;
        }
	}
}
