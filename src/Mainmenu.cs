/*
 * Runs the main menu: it animates the title and menu items in, switches between the main,
 * character-selection and settings panels, and loads the game scene. Character cards slide as a
 * strip tracked by index, and checkhandles refreshes the unlock caption and the arrow buttons
 * after each move. Choosing or unlocking a character checks the saved high score against unlock
 * and stores the pick in the GameManager singleton, whose sound and vibration flags the toggles
 * flip. Saved data lives in PlayerPrefs under "highscore" and "unlock".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mainmenu : MonoBehaviour
{
    /// <summary>
    /// Names in card order; index selects both the name here and the card in characters, so the two
    /// arrays must line up.
    /// </summary>
    private string[] charnames = new string[6] {"char1", "char2", "char3", "char4", "char5", "char6"};
    private string currentchar;
    private float nextchar;
    private float prevchar;
    private int index;
    private int counterprev;
    private float gonext;
    private float goback;
    private int counter;
    [SerializeField] 
    public GameObject prevbutton;
    [SerializeField]
    public GameObject nextbutton;
    [SerializeField] 
    public GameObject unlockat;
    /// <summary>
    /// Score thresholds kept as strings and parsed when checked; entry k belongs to character k+1,
    /// so character 3 needs a high score of 200.
    /// </summary>
    private string[] unlock = new string[6] {"0", "100", "200","400","800", "1600"};
    [SerializeField]
    public GameObject Settings;
    [SerializeField]
    private Sprite off;
    [SerializeField]
    private Sprite onn;
    [SerializeField]
    public GameObject soundbtn;
    [SerializeField] 
    public GameObject vibrationbtn;
    [SerializeField]
    private Sprite selected;
    [SerializeField]
    private Sprite unlocksprite;
    [SerializeField]
    private GameObject[] charactersunlock;
    [SerializeField]
    private GameObject[] mainmenuthings;
    [SerializeField]
    private GameObject charshow;
    [SerializeField] 
    private Sprite[] sprites;
    [SerializeField]
    private GameObject[] characters;
    [SerializeField]
    private GameObject MainMenuControls;
    [SerializeField]
    private GameObject SelectCharControls;
    [SerializeField]
     public GameObject highscore;
    [SerializeField]
    public GameObject highscoremain;
    private int unlockplayerpref;
    private bool[] unlockedcheck = new bool[6];
    
    void Start()
    {
        StartCoroutine(startmainmenu());
        currentchar = charnames[0];
        // PlayerPrefs.GetInt gives 0 for a missing key, so a first run shows "Best :0" and
        // restores no unlocked entries.
        highscore.GetComponent<Text>().text = "Best :" + PlayerPrefs.GetInt("highscore");
        highscoremain.GetComponent<Text>().text = "Best :" + PlayerPrefs.GetInt("highscore");
        // Marks entries 1 to N as unlocked, where N is the saved "unlock" value. Entry 0 is
        // skipped because character 1 needs no unlock. Since the array holds six entries, N must
        // stay at or below 5.
        for (int i = 1; i <= PlayerPrefs.GetInt("unlock"); i++)
        {
            charactersunlock[i].GetComponent<Image>().sprite = unlocksprite;
        }
        
    }

    IEnumerator startmainmenu()
    {
        MainMenuControls.SetActive(true);
        // The waits stage the intro: controls appear at once, the title drops to y 30 after one
        // second, items 0 and 1 show a second later and item 2 half a second after that, so
        // mainmenuthings needs at least three entries.
        yield return new WaitForSeconds(1);
        iTween.MoveTo(GameObject.Find("Title"), iTween.Hash(
            "y", 30,
            "easetype", iTween.EaseType.easeInOutBounce));
        yield return new WaitForSeconds(1);
        mainmenuthings[0].SetActive(true);
        mainmenuthings[1].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        mainmenuthings[2].SetActive(true);
    }

    public void Loadselectionmenu()
    {
        clicksound();
        MainMenuControls.SetActive(false);
        SelectCharControls.SetActive(true);
    }
    public void gonextbtn()
    {
        clicksound();
        goback = gonext;
        // From 0, one next press leaves goback 0 and gonext -95; a back press then sets gonext to
        // 0 and goback to 95.
        gonext -= 95;
        // The next card slides to x 5.482202 while the current one leaves to x -100, both linearly
        // at speed 200; index+1 must exist, and checkhandles disables the next button on the last
        // card.
        iTween.MoveTo(characters[index + 1],iTween.Hash(
            "x",5.482202,
            "speed", 200f,
            "easetype", iTween.EaseType.linear));
        iTween.MoveTo(characters[index],iTween.Hash(
            "x",-100,
            "speed", 200f,
            "easetype", iTween.EaseType.linear));
        counter++;
        index++;
        currentchar = charnames[index];
        checkhandles();
    }

    public void gobackbtn()
    {
        clicksound();
        // Mirror of gonextbtn: the previous card returns to x 5.482202 and the current one exits
        // to x 100, so index must be above 0; checkhandles disables the previous button on the
        // first card.
        iTween.MoveTo(characters[index-1],iTween.Hash(
            "x",5.482202,
            "speed", 200f,
            "easetype", iTween.EaseType.linear));
        iTween.MoveTo(characters[index],iTween.Hash(
            "x",100,
            "speed", 200f,
            "easetype", iTween.EaseType.linear));
        index--;
        currentchar = charnames[index];
        counterprev++;
        gonext = goback;
        goback += 95;
        checkhandles();
    }

    void Update()
    {
        
    }

    public void selectchar(int character)
    {
        clicksound();
        if (character == 1)
        {
            GameManager.Instance.character = character;
            // Character 1 skips the score check and the highlight swap.
            charshow.GetComponent<Image>().sprite = sprites[character - 1];
        }
        else
        {
            // Character 4 looks up unlock[3], "400", and is chosen only when the saved high score
            // is at least 400; otherwise nothing changes.
            if (PlayerPrefs.GetInt("highscore") >= Int32.Parse(unlock[character - 1]))
            {
                GameManager.Instance.character = character;
                // Clears the previous highlight first so only one entry shows the selected sprite, and
                // lets that entry be pressed again.
                for (int i = 0; i < 6; i++)
                {
                    if (charactersunlock[i].GetComponent<Image>().sprite == selected)
                    {
                        charactersunlock[i].GetComponent<Image>().sprite = unlocksprite;
                        charactersunlock[i].GetComponent<Button>().enabled = true;
                    }
                }
                charactersunlock[character-1].GetComponent<Image>().sprite = selected;
                charshow.GetComponent<Image>().sprite = sprites[character - 1];
                // Disabling the button stops repeated presses on the character just chosen, until
                // another is chosen.
                charactersunlock[character - 1].GetComponent<Button>().enabled = false;
                unlockedcheck[character - 1] = true;
            }
        }
    }

    public void unlockchar(int character)
    {
         clicksound();
        if (character == 1)
        {
            GameManager.Instance.character = character;
            charshow.GetComponent<Image>().sprite = sprites[character - 1];
        }
        else
        {
            // Same score rule as selectchar, but the card gets the unlocked sprite instead of the
            // selected one, and no other card's highlight is cleared.
            if (PlayerPrefs.GetInt("highscore") >= Int32.Parse(unlock[character - 1]))
            {
                GameManager.Instance.character = character;
                charactersunlock[character-1].GetComponent<Image>().sprite = unlocksprite;
                charshow.GetComponent<Image>().sprite = sprites[character - 1];
                charactersunlock[character - 1].GetComponent<Button>().enabled = false;
                unlockedcheck[character - 1] = true;
                // The furthest card unlocked is saved under "unlock", which Start reads to restore the
                // entries up to it; an earlier session's value is never lowered.
                unlockplayerpref = Math.Max(PlayerPrefs.GetInt("unlock"), character - 1);
                PlayerPrefs.SetInt("unlock",unlockplayerpref);
                    
            }
        }
        
         
    }
    public void playbtn()
    {
        clicksound();
        DontDestroyOnLoad(GameObject.Find("bgsound"));
        // Keeping bgsound across the load lets the music go on in scene 2 instead of being
        // destroyed with this scene.
        SceneManager.LoadScene(2);
    }

    public void gobacksetting()
    {
        clicksound();
        MainMenuControls.SetActive(true);
        SelectCharControls.SetActive(false);
        Settings.SetActive(false);
        // Rerunning the intro replays the title drop each time the player returns to the main
        // panel.
        StartCoroutine(startmainmenu());
    }
    public void checkhandles()
    {
        // char2 to char5 reach the final else, which re-enables both arrows; char6 disables only
        // the next button and char1 only the previous one, clearing the caption.
        if (currentchar.Equals("char2"))
        {

            unlockat.GetComponent<Text>().text = "Unlock at Score : " + unlock[1];
        }
        else if (currentchar.Equals("char3"))
        {
            unlockat.GetComponent<Text>().text = "Unlock at Score : " + unlock[2];
        }

        if (currentchar.Equals("char4"))
        {
            unlockat.GetComponent<Text>().text = "Unlock at Score : " + unlock[3];
        }
        if (currentchar.Equals("char5"))
        {
            unlockat.GetComponent<Text>().text = "Unlock at Score : " + unlock[4];
        }
        if (currentchar.Equals("char6"))
        {
            nextbutton.GetComponent<Button>().enabled = false;
            unlockat.GetComponent<Text>().text = "Unlock at Score : " + unlock[5];
        } else if (currentchar.Equals("char1"))
        {
            prevbutton.GetComponent<Button>().enabled = false;
            unlockat.GetComponent<Text>().text = String.Empty;
        }
        else
        {
            nextbutton.GetComponent<Button>().enabled = true;
            prevbutton.GetComponent<Button>().enabled = true;
        }
        
    }

    public void settingmenu()
    {
        clicksound();
        MainMenuControls.SetActive(false);
        Settings.SetActive(true);
    }

    public void soundoff()
    {
        clicksound();
        // clicksound runs before the toggle, so the click is heard when turning sound off but not
        // when turning it on; values other than 0 and 1 change nothing.
        if (GameManager.Instance.sound == 0)
        {
            GameManager.Instance.sound = 1;
            GameObject.Find("bgsound").GetComponent<AudioSource>().Play();
            soundbtn.GetComponent<Image>().sprite = onn;
        }
        else if(GameManager.Instance.sound == 1)
        {
            GameManager.Instance.sound = 0;
            GameObject.Find("bgsound").GetComponent<AudioSource>().Stop();
            soundbtn.GetComponent<Image>().sprite = off;
        }
        
        
    }
    public void vibrationoff()
    {
        clicksound();
        // The device vibrates on every press, whatever the current setting, before the flag flips.
        Handheld.Vibrate();
        if (GameManager.Instance.vibration == 0)
        {
            GameManager.Instance.vibration = 1;
            vibrationbtn.GetComponent<Image>().sprite = onn;
        }
        else if (GameManager.Instance.vibration == 1)
        {
            GameManager.Instance.vibration = 0;
            vibrationbtn.GetComponent<Image>().sprite = off;
        }
        
    }

    public void clicksound()
    {
        // Each button handler above calls this, so sound set to 0 silences clicks as well as the
        // background music.
        if (GameManager.Instance.sound == 1)
        {
            GameObject.Find("clicksound").GetComponent<AudioSource>().Play();
        }
    }
}
