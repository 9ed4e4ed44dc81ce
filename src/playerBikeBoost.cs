/*
 * Runs a combo-driven boost meter. Each hit through IncreasingBoostDamage adds increaseBoost and
 * restarts the combo window; with no active combo the meter drains at decreaseBoost per second.
 * Reaching 100 starts boost mode, which switches the bike's bullet tag to the big-bullet tag,
 * pulses the fill colour and drains the slider until timerOff seconds pass, then restores
 * everything. UI references are fetched in Start from a CanvasBikeBoostInfo found by tag.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class playerBikeBoost : MonoBehaviour
{
    public CanvasBikeBoostInfo boostScript;
    public string boostTag;

    [Header("General Settings -----------")]
    public Slider boostSlider;
    public float minAlpha;
    public CanvasGroup cgroup;

    [Header("Timer Settings -----------")]
    public float CurrentBoostAmmount;
    public float increaseBoost;
    public float decreaseBoost;
    public bool hit;
    public float timeCombo;
    float elapsedCombo;

    [Header("Visual Settings -----------")]
    public TMP_Text hitCounter;
    public GameObject hitCounterObj;
    public int currentHits;
    public GameObject txtDamageBoost;
    public TMP_Text damageBoostTxt;
    public Image fillImage;
    public Sprite normalSprite;
    public Sprite fullSprite;
    public Color fullSpriteA;
    public Color fullSpriteB;
    public bool isColorA;
    public float lerpTime;
    public float decreaseAmmount;

    [Header("Shoot Settings -----------")]
    public PlayerMoveBike moveScript;
    public string normalTag;
    public string BoostTagBigBullet;

    [Header("Boost Settings -----------")]
    public bool onBoost;
    public float timerOff;
    float elapsedTimerOff;

    [Header("Audio Settings -----------")]
    public AudioSource powerUp;
    // Start is called before the first frame update
    void Start()
    {
        SetData();  
    }

    // Update is called once per frame
    void Update()
    {
        // During boost the slider drains at decreaseAmmount per second, separately from
        // CurrentBoostAmmount. The end of boost is decided only by timerOff.
        if(onBoost)
        {
            boostSlider.value -= decreaseAmmount * Time.deltaTime;

            // The colour ping-pongs between fullSpriteA and fullSpriteB, switching target when it
            // compares equal to the current one.
            if(isColorA == false)
            {
                fillImage.color = Color.Lerp(fillImage.color, fullSpriteB, lerpTime * Time.deltaTime);

                if (fillImage.color == fullSpriteB)
                {
                    isColorA = true;
                }
            }

            if(isColorA == true)
            {
                fillImage.color = Color.Lerp(fillImage.color, fullSpriteA, lerpTime * Time.deltaTime);

                if(fillImage.color == fullSpriteA)
                {
                    isColorA = false;
                }
            }

            hitCounterObj.SetActive(false);
            cgroup.alpha = 1f;

            elapsedTimerOff += Time.deltaTime;

            if(elapsedTimerOff >= timerOff)
            {
                onBoost = false;
                moveScript.bulletTag = normalTag;
                cgroup.alpha = minAlpha;
                CurrentBoostAmmount = 0;
                elapsedCombo = 0f;
                elapsedTimerOff = 0f;
                currentHits = 0;
                hitCounter.text = currentHits.ToString() + "x";
                damageBoostTxt.text = "Damage Boost";
                fillImage.sprite = normalSprite;
            }
        }

        // While boosted, no charging or combo logic runs.
        if (onBoost)
            return;

        

        // The threshold is checked before the slider copy, so the activation frame shows 101.
        if(CurrentBoostAmmount >= 100f)
        {
            onBoost = true;
            moveScript.bulletTag = BoostTagBigBullet;
            CurrentBoostAmmount = 101f;
            damageBoostTxt.text = "DAMAGE X2";
            fillImage.sprite = fullSprite;
            isColorA = true;
            fillImage.color = fullSpriteA;
            powerUp.Play();
        }

        if (boostSlider != null)
        {
            boostSlider.value = CurrentBoostAmmount;
        }

        // Drains only outside a combo; the last step can take the value slightly below 0.
        if (hit == false && CurrentBoostAmmount > 0)
        {
            CurrentBoostAmmount -= decreaseBoost * Time.deltaTime;
        }

        if (hit == true)
        {
            elapsedCombo += Time.deltaTime;

            // The combo ends timeCombo seconds after the last hit. The counter resets and the
            // meter starts draining.
            if(elapsedCombo >= timeCombo)
            {
                hit = false;
                cgroup.alpha = minAlpha;
                hitCounterObj.SetActive(false);
                currentHits = 0;
                hitCounter.text = currentHits.ToString() + "x";
            }
        }
    }

    public void IncreasingBoostDamage()
    {
        // The hit counter stops at 99, but the meter still grows with every hit. With
        // increaseBoost 10, ten hits in a row reach 100 and trigger boost on the next frame.
        if(currentHits < 99)
        {
            currentHits++;
        }

        hitCounter.text = currentHits.ToString() + "x";
        CurrentBoostAmmount += increaseBoost;
        elapsedCombo = 0f;
        cgroup.alpha = 1f;
        hit = true;
        hitCounterObj.SetActive(true);
    }

    void SetData()
    {
        // Requires an object tagged boostTag. Its fields replace the UI references assigned in the
        // Inspector, and its sensor is handed to PlayerMoveBike for bomb targeting.
        boostScript = GameObject.FindGameObjectWithTag(boostTag).GetComponent<CanvasBikeBoostInfo>();

        if(boostScript != null)
        {
            boostSlider = boostScript.sliderCanvas;
            cgroup = boostScript.canvasGroup;
            hitCounter = boostScript.textCounter;
            hitCounterObj = hitCounter.gameObject;
            txtDamageBoost = boostScript.textDamageBoost;
            damageBoostTxt = boostScript.textDamageBoosttxt;
            fillImage = boostScript.fillImage;
            moveScript.sensor = boostScript.sensorScript;
        }
    }
}
