/*
 * On Start, replaces the attached TextMesh text with ENGLISH_STR when English is active and the
 * flag is set.
 */
using UnityEngine;

public class TextMeshController : MonoBehaviour
{
    public bool ENGLISH_CHANGE_FLG;
    public string ENGLISH_STR;
	
    public void Start(){
        if (Define.IsEnglishLanguage() && ENGLISH_CHANGE_FLG) { 
            GetComponent<TextMesh>().text = ENGLISH_STR;
        }
    }
}
