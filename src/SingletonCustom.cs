/*
 * Gives a MonoBehaviour subclass a static Instance found lazily in the scene, destroys duplicate
 * copies when they are enabled, and calls the virtual Resume hook on every enable, including the
 * first.
 */
using UnityEngine;


public class SingletonCustom<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
   
    public static T Instance
    {
      	get
        {
            if( instance == null ){
                instance = (T)FindObjectOfType(typeof(T));
                if( instance == null ){
                }
            }
          
            return instance;
        }
    }
  
	protected bool CheckInstance()
    {
        // Any object that is not the found instance destroys its own GameObject.
        if( this == Instance ){
            return true;
        }
        Destroy( this.gameObject );
      	return false;
    }
  
    //OnEnableに合わせて初回起動もresumeが呼ばれるのでOnStartで処理を押し込める必要がある
    public void OnEnable()
    {
		CheckInstance();
        Resume();
    }
	public void OnDisable()
	{
        instance = null;
	}
	public void OnDestroy()
	{
        instance = null;
	}
	
	public virtual void Resume(){}
}
