/*
 * Animation-event handlers stop this object's Animation unless mAnimId matches the saved ThemeID
 * or PlayerID, so only the selected item keeps animating.
 */
using UnityEngine;

public class CheckAnimationEnd : MonoBehaviour {

    public int mAnimId;

    public void OnThemeAnimationEnd()
    {
        if (mAnimId != PlayerPrefs.GetInt ("ThemeID")) 
        {
			gameObject.GetComponent <Animation> ().Stop ();
        } 
    }

    public void OnCharacterAnimationEnd()
    {
        if (mAnimId != PlayerPrefs.GetInt ("PlayerID")) 
        {
			gameObject.GetComponent <Animation> ().Stop ();	
        } 
    }
}
