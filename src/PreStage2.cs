/*
 * Plays a timed interlude before loading LevelToLoad. Start schedules four events: the black
 * overlay clears after 2 seconds, a map panel appears at timeMapOn with a marker looping from
 * origPos to goalPos, the map hides at timeMapOff, and at timeChangeStartScene the screen fades to
 * black while the rain fades out. When the fade reaches full black, ChangeScene waits 3 more
 * seconds and loads the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class PreStage2 : MonoBehaviour
{
    public string LevelToLoad;
    public CanvasGroup blackScreen;
    public float fadeSpeed;
    public bool fadeIn;
    public bool fadeOut;
    public float timeChangeStartScene;
    public AudioSource rainSound;
    bool rainSoundOff;
    public GameObject itemMap;
    public float itemMapSpeed;
    public Transform origPos;
    public Transform goalPos;
    public bool useItemMAp;
    public CanvasGroup map;
    public float timeMapOn;
    public float timeMapOff;
    public AudioSource mapOpen;
    public AudioSource radioOff;


    private void Start()
    {
        Invoke("StartFade", timeChangeStartScene);
        Invoke("StartFadeIN", 2);
        Invoke("MapOnnn", timeMapOn);
        Invoke("MapOfff", timeMapOff);
    }

    private void Update()
    {
        if (fadeIn)
        {
            if (blackScreen.alpha > 0)
            {
                // Both fades move fadeSpeed per second; with fadeSpeed 0.5 a full fade takes 2
                // seconds.
                blackScreen.alpha -= fadeSpeed * Time.deltaTime;
                if (blackScreen.alpha <= 0)
                {
                    fadeIn = false;
                }
            }

        }

        if (fadeOut)
        {
            if (blackScreen.alpha < 1)
            {
                blackScreen.alpha += fadeSpeed * Time.deltaTime;
                if (blackScreen.alpha >= 1)
                {
                    // fadeOut is cleared first so the scene-change coroutine starts only once.
                    fadeOut = false; StartCoroutine("ChangeScene");
                }
            }

        }

        if(rainSoundOff)
        {
            // Drops 0.2 volume per second, so a full-volume rain track goes silent in 5 seconds.
            rainSound.volume -= 0.2f*Time.deltaTime;
        }
            
        if(useItemMAp)
        {
            itemMap.transform.position = Vector3.MoveTowards(itemMap.transform.position, goalPos.position, itemMapSpeed * Time.deltaTime);
            if(itemMap.transform.position == goalPos.position)
            {
                // Reaching goalPos snaps the marker back to origPos, so it loops until MapOfff
                // hides it.
                itemMap.transform.position = origPos.position;
            }
        }

    }

    void StartFadeIN()
    {
        fadeIn = true;
    }

    void StartFade()
    {
        
        fadeOut = true;
        rainSoundOff = true;
    }

    public IEnumerator ChangeScene()
    {       
        yield return new WaitForSeconds(3);    
        SceneManager.LoadScene(LevelToLoad);
    }

    /// <summary>
    /// Public entry that starts the same fade-out and scene change early.
    /// </summary>
    public void ChangeStage2()
    {
        rainSoundOff = true;
        fadeOut = true;
    }

    void MapOnnn()
    {
        mapOpen.Play();
        map.alpha = 1;
        useItemMAp = true;
    }

    void MapOfff()
    {
        radioOff.Play();
        itemMap.gameObject.SetActive(false);
        map.alpha = 0;
    }
}
