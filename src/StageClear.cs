/*
 * Five seconds after it starts, shows the win canvas with its text and plays the clear music;
 * Start also looks up the main camera's CamPlataforma to reach its stage music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
public class StageClear : MonoBehaviour
{
    public GameObject canvas;
    [SerializeField]
    private TextMeshProUGUI textWin;
    public AudioSource music;
    public CamPlataforma camScript;
    public AudioSource camMusic;
    void Start()
    {
        camScript = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CamPlataforma>();
        camMusic = camScript.stageMusic;
        Invoke("Stageee", 5f);
    }
    private bool go;
    private void Update()
    {
        if (go)
        {
            // At 0.2 per second, a volume of 1 fades to 0 in 5 seconds.
            camMusic.volume -= 0.2f * Time.deltaTime;
        }
    }
    private void Stageee()
    {
        canvas.SetActive(true);
        textWin.text = "Stage Clear!!";
        music.Play();
        
    }

}
