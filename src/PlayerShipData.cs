/*
 * Keeps one player's HUD in step with the ship: the health slider and its colour sprite, the
 * reserve-lives counter and the bomb counter. The UI objects are looked up by tag for player 0 or
 * 1 on first use and cached. PlayerShipDamage calls these refresh methods at start, on death and
 * on respawn. When lives run out, RefreshLifes also passes the continue, game-over and data
 * canvases back to PlayerShipDamage.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShipData : MonoBehaviour
{
    public int playerID;
    public PlayerShipMovement moveScript;
    public PlayerShipDamage damageScript;
    public ShipHealth hpScript;
    public Slider lifeSlider;
    public Image fillImg;
    public Sprite greenImg;
    public Sprite yellowImg;
    public Sprite redImg;
    public PlayerHolderDataCanvas myDataHolder;
    public TMP_Text lifeText;
    public TMP_Text bombsText;
    public GameObject skullImg;
    public GameObject HearthImg;

    void Start()
    {
       
    }

    void GetInfo()
    {
      

    }

    public void RefreshLifePoints()
    {
        playerID = moveScript.playerId;

        // The slider and fill image come from the CanvasBikeBoostInfo on the same tagged boost
        // object whose CanvasGroup PlayerShipDamage fades; the lookup happens only while
        // lifeSlider is unset.
        if(lifeSlider == null)
        {
            if(playerID == 0)
            {
                lifeSlider = GameObject.FindGameObjectWithTag("BoostCanvasSlider").GetComponent<CanvasBikeBoostInfo>().sliderCanvas;
                fillImg = GameObject.FindGameObjectWithTag("BoostCanvasSlider").GetComponent<CanvasBikeBoostInfo>().fillImage;
            }
            if (playerID == 1)
            {
                lifeSlider = GameObject.FindGameObjectWithTag("BoostCanvasSliderP2").GetComponent<CanvasBikeBoostInfo>().sliderCanvas;
                fillImg = GameObject.FindGameObjectWithTag("BoostCanvasSliderP2").GetComponent<CanvasBikeBoostInfo>().fillImage;
            }
        }

        lifeSlider.value = hpScript.currentHealth;
        
        // Health 3, 2 and 1 pick green, yellow and red; any other value still sets the slider but
        // keeps the last sprite.
        if(hpScript.currentHealth == 3)
        {
        fillImg.sprite = greenImg;
        }

        if (hpScript.currentHealth == 2)
        {
            fillImg.sprite = yellowImg;
        }

        if (hpScript.currentHealth == 1)
        {
            fillImg.sprite = redImg;
        }
    }

    public void RefreshLifes()
    {

        // RefreshLifes and RefresBombs share this cached holder, so whichever runs first does the
        // lookup; here playerID is read from moveScript only inside that lookup.
        if (myDataHolder == null)
        {
            playerID = moveScript.playerId;

            if (playerID == 0)
            {
                
                myDataHolder = GameObject.FindGameObjectWithTag("CanvasPlayer1").GetComponent<PlayerHolderDataCanvas>();

                lifeText = myDataHolder.LifeText;
                bombsText = myDataHolder.bombText;

                skullImg = myDataHolder.skullImg;
                HearthImg = myDataHolder.hearthImg;
            }
            if (playerID == 1)
            {
                myDataHolder = GameObject.FindGameObjectWithTag("CanvasPlayer2").GetComponent<PlayerHolderDataCanvas>();

                lifeText = myDataHolder.LifeText;
                bombsText = myDataHolder.bombText;

                skullImg = myDataHolder.skullImg;
                HearthImg = myDataHolder.hearthImg;
            }
        }

        if (playerID == 0)
        {
            int playerLives = SettingsGamemanagger.Instance.player1Lives;
            // The counter shows reserve lives, excluding the one in play, padded to two digits;
            // for example, 3 lives shows "02" and 10 lives shows "09".
            int displayedLifes = playerLives - 1;

            // At 0 lives displayedLifes is -1 and the padded text becomes "0-1", but the
            // out-of-lives block below replaces it with an empty string.
            if (displayedLifes >= 10)
            {
                lifeText.text = displayedLifes + "";
            }
            if (displayedLifes < 10)
            {
                lifeText.text = "0" + displayedLifes;
            }

            // Out of lives: the skull replaces the heart and PlayerShipDamage gets the canvases
            // its CheckPlayerStatus needs; the images are read again from the holder because the
            // lookup in RefresBombs does not set them.
            if (playerLives < 1)
            {
                skullImg = myDataHolder.skullImg;
                HearthImg = myDataHolder.hearthImg;

                damageScript.ContinueCanvasObj = myDataHolder.myContinueCanvas;
                damageScript.gameOverCanvasObj = myDataHolder.GameOverCanvas;
                damageScript.dataCanvas = myDataHolder.myDataCanvas;

                skullImg.SetActive(true);
                lifeText.text = "";
                HearthImg.SetActive(false);
            }
        }
        // Same steps for player 2, reading player2Lives.
        if (playerID == 1)
        {
            int playerLives = SettingsGamemanagger.Instance.player2Lives;
            int displayedLifes = playerLives - 1;

            if (displayedLifes >= 10)
            {
                lifeText.text = displayedLifes + "";
            }
            if (displayedLifes < 10)
            {
                lifeText.text = "0" + displayedLifes;
            }

            if (playerLives < 1)
            {
                skullImg = myDataHolder.skullImg;
                HearthImg = myDataHolder.hearthImg;

                damageScript.ContinueCanvasObj = myDataHolder.myContinueCanvas;
                damageScript.gameOverCanvasObj = myDataHolder.GameOverCanvas;
                damageScript.dataCanvas = myDataHolder.myDataCanvas;

                skullImg.SetActive(true);
                lifeText.text = "";
                HearthImg.SetActive(false);
            }
        }
    }

    public void RefresBombs()
    {
        
        // If this lookup runs before RefreshLifes, only the two text fields are taken from the
        // holder.
        if (myDataHolder == null)
        {
            playerID = moveScript.playerId;

            if (playerID == 0)
            {
                myDataHolder = GameObject.FindGameObjectWithTag("CanvasPlayer1").GetComponent<PlayerHolderDataCanvas>();

                lifeText = myDataHolder.LifeText;
                bombsText = myDataHolder.bombText;
            }
            if (playerID == 1)
            {
                myDataHolder = GameObject.FindGameObjectWithTag("CanvasPlayer2").GetComponent<PlayerHolderDataCanvas>();

                lifeText = myDataHolder.LifeText;
                bombsText = myDataHolder.bombText;
            }
        }


        // Bombs show as two digits: 3 gives "03" and 12 gives "12".
        if (moveScript.currentBombs > 9)
        {
            bombsText.text = moveScript.currentBombs + "";
        }
        if (moveScript.currentBombs < 10)
        {
            bombsText.text = "0" + moveScript.currentBombs;
        }

       
    }

}
