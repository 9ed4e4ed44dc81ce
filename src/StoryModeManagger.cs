/*
 * Opens the story mode scene. After timeStart seconds, Invoke calls Starting, and Update then
 * moves the main camera toward camTargetPos at camSpeed units per second. On arrival it shows the
 * english or spanish menu and disables itself, so the camera move and the menu happen once.
 */
using UnityEngine;

public class StoryModeManagger : MonoBehaviour
{
    public GameObject mainCamera;
    public Transform camTargetPos;
    public float camSpeed;

    public GameObject selectCharText;

    public bool moveCam;
    public float timeStart;

    public SelectionManagger selectionManaggerScript;
    public GameObject engMenu;
    public GameObject espMenu;
    private void Start()
    {
        selectCharText.SetActive(false);
        Invoke("Starting", timeStart);
    }

    private void Update()
    {
        if(moveCam)
        {
            mainCamera.transform.position = Vector3.MoveTowards(mainCamera.transform.position, camTargetPos.position, camSpeed * Time.deltaTime);

            // MoveTowards lands exactly on the target once it is within one step, so this
            // comparison is reached.
            if(mainCamera.transform.position==camTargetPos.position)
            {
                moveCam = false;

                if(SettingsGamemanagger.Instance.lenguage=="english")
                {
                    engMenu.SetActive(true);
                }

                if(SettingsGamemanagger.Instance.lenguage=="spanish")
                {
                    espMenu.SetActive(true);
                }

                this.enabled = false;
            }
        }
    }

    void Starting()
    {
        moveCam = true;
    }
}
