/*
 * Targets 60 fps, fades the splash out over half a second at a third of TimeToWait, then loads
 * Menu once TimeToWait has passed. For example, with TimeToWait 6 the fade starts at 2 s and Menu
 * loads at 6 s.
 */
using UnityEngine;
using Bigfoot;

public class SplashController :MonoBehaviour {
	
    public GameObject CompanySplash;
    public float TimeToWait;
    public float DelayTime;
	
    void Start() {
        Application.targetFrameRate = 60;
        ConsumeDelay();
    }
	
    void ConsumeDelay() {
        Invoke("HideCompanySplash", TimeToWait/3f);
        Invoke("ChangeScene", TimeToWait);
    }
	
    void HideCompanySplash() {
        TweenAlpha.Begin(CompanySplash, 0.5f, 0);
    }
    void ChangeScene(){
        Singleton<GeneralEventSystem>.Instance.LoadLevel("Menu");
    }
}
