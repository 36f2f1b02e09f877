/*
 * Runs one round: Start shows the chosen character, works out the horizontal spawn range and
 * starts a coroutine that speeds the game up, then each unpaused frame counts down timers that
 * spawn bombs and gifts above the player and refreshes the score text. The static score, highscore
 * and pause flag are shared with the bullet and bomb scripts, which read pause and add to score.
 * Public methods serve the pause, resume, game-over, replay and home actions, and the ad ones show
 * an interstitial and then request the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Gameplay : MonoBehaviour
{
    /* fundamental variables*/
    [SerializeField] private GameObject Scoretext;
    [SerializeField]
    private GameObject Gameover;
    [SerializeField]
    private GameObject Pausegame;
    [SerializeField]
    private GameObject pausebtn;
    [SerializeField]
    private GameObject basicgun;
    [SerializeField]
    private GameObject advancegun;
    [SerializeField]
    private GameObject[] positions;
    [SerializeField]
    private GameObject Explosion;
   
    /* end of decaration */
    [SerializeField]
    private GameObject gift;
    /// <summary>
    /// One-based, copied from GameManager in Start; index 0 of characters belongs to character 1.
    /// </summary>
    public int selectedchar;
    [SerializeField]
    public GameObject[] characters;
    [SerializeField]
    public GameObject[] bombarray;
    [SerializeField] private GameObject blackbomb;
   [SerializeField]
    private GameObject whitebomb;
    [SerializeField]
    private GameObject redbomb;
    /// <summary>
    /// Working buffer of candidate x positions; only the first eight are rewritten and picked from
    /// before each spawn.
    /// </summary>
    private float[] spawnpositions = new float[9] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
    private int randomposition;
    private int evenodd;
    private int randombomb;
    /// <summary>
    /// Seconds until the next bomb; starting at 2 delays the first bomb by two seconds.
    /// </summary>
    float InstantiationTimer = 2f;
    /// <summary>
    /// Reload value for the bomb timer, lowered in steps by speedincreaser.
    /// </summary>
    float bombinterval = 2f;
    /// <summary>
    /// The first gift comes after 5 seconds, later ones every 20 seconds.
    /// </summary>
    float GiftInstantiationTimer = 5;
    /// <summary>
    /// Horizontal spawn limits set once in Start.
    /// </summary>
    float left;
    float right;
    /// <summary>
    /// Static, so the score survives scene loads and must be reset by hand, as playagin and home
    /// do.
    /// </summary>
    public static int score = 0;
    public static int highscore;
    /// <summary>
    /// Every moving script checks this flag before acting, so setting it freezes spawning, bullets
    /// and bombs.
    /// </summary>
    public  static bool pause;
    // Start is called before the first frame update
    void Start()
    {
        // Requesting early gives an ad time to load before the first pause or game over.
        GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().SendMessage("RequestInterstitial", SendMessageOptions.DontRequireReceiver);
        pause = false;

        selectedchar = GameManager.Instance.character;
        // A selected value of 0 would give index -1 and throw.
        characters[selectedchar-1].SetActive(true);
        // Parenting makes the explosion follow the character until it is shown at game over.
        Explosion.transform.parent = characters[selectedchar - 1].transform;
        StartCoroutine(speedincreaser());
        // GetInt returns 0 when no high score has been saved yet.
        highscore = PlayerPrefs.GetInt("highscore");

        Vector3 objectSize = characters[selectedchar - 1].GetComponent<Renderer>().bounds.size;
        float objectDistanceZPos = (characters[selectedchar - 1].transform.position - Camera.main.transform.position).z;
        // Same inset as Drag uses: viewport edges at the character's depth, moved in by half its
        // width, so spawns land where the player can reach.
        left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, objectDistanceZPos)).x + objectSize.x / 2;
        right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, objectDistanceZPos)).x - objectSize.x / 2;
    }
   
    // Update is called once per frame
    void Update()
    {
        // While paused no timers run, so a pause holds the countdowns at their current values.
        if(pause==false) {
          
            CreatePrefab();
            CreateGifts();
            Scoretext.GetComponent<Text>().text = "Score :" + score + "/" + highscore;
        }
     
       
   
    }
    void CreatePrefab()
    {

        InstantiationTimer -= Time.deltaTime;
        if (InstantiationTimer <= 0)
        {
            // Fills slots 0 to 7 with fresh random x values between left and right.
            for (int i = 0; i < 8; i++)
            {
                spawnpositions[i] = Random.Range(left, right);
            }
            // The int overload of Random.Range excludes the maximum, so the index is 0 to 7.
            randomposition = Random.Range(0, 8);
            // Picks 0, 1 or 2, so bombarray needs at least three entries.
            randombomb = Random.Range(0, 3);
            
                // Bombs appear at a fixed height of 5.41 on the z = 0 plane and then move down
                // through bombmovement.
                Instantiate(bombarray[randombomb], new Vector3(spawnpositions[randomposition], 5.41f, 0), Quaternion.identity);
            
            

            // Reloading from bombinterval means a change made by the coroutine takes effect at the
            // next spawn.
            InstantiationTimer = bombinterval;
        }
    }
    void CreateGifts()
    {


        GiftInstantiationTimer -= Time.deltaTime;
        if (GiftInstantiationTimer <= 0)
        {
            for (int i = 0; i < 8; i++)
            {
                spawnpositions[i] = Random.Range(left, right);
            }
            randomposition = Random.Range(0, 8);
            randombomb = Random.Range(0, 2);

            Instantiate(gift, new Vector3(spawnpositions[randomposition], 5.41f, 0), Quaternion.identity);



            GiftInstantiationTimer = 20f;
        }
    }

    public void pausegame() {
        // The ad component is reached by name through SendMessage; DontRequireReceiver keeps a
        // missing method from logging an error.
        GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().SendMessage("ShowInterstitial", SendMessageOptions.DontRequireReceiver);
        // A shown interstitial is spent, so a new one is requested right away for the next call.
        GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().SendMessage("RequestInterstitial", SendMessageOptions.DontRequireReceiver);
        pause = true;
        Pausegame.SetActive(true);
        // Both gun sounds are stopped whether or not that gun is active; resume restarts them.
        basicgun.GetComponent<AudioSource>().Stop();
        advancegun.GetComponent<AudioSource>().Stop();
       
      
    }
    public void playagin()
    {
        // Speeds are reset before the reload so the next round begins at the slowest setting.
        score = 0;
        Gameover.SetActive(false);
        bombinterval = 1.5f;
        
         for (int a = 0; a < 3; a++)
         {
             // Speed is set on the entries that CreatePrefab clones, so bombs spawned later take
             // it on.
             bombarray[a].GetComponent<bombmovement>().speed = 6f;
         }
        SceneManager.LoadScene(2);
        // The scene change happens later in the frame, so this static value is still in place when
        // the new scene starts, and Start sets it again.
        pause = false;
        
    }

    public void home()
    {
        GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().SendMessage("ShowInterstitial", SendMessageOptions.DontRequireReceiver);
        GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().SendMessage("RequestInterstitial", SendMessageOptions.DontRequireReceiver);
       
           
           score = 0;
        Destroy(GameObject.Find("bgsound"));
        // Sound and vibration go back to 1, which the bullet scripts and resume treat as on.
        GameManager.Instance.sound = 1;
        GameManager.Instance.vibration = 1;
        SceneManager.LoadScene(1);
        

    }
  
    public void showGameover() {
        GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().SendMessage("ShowInterstitial", SendMessageOptions.DontRequireReceiver);
        GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().SendMessage("RequestInterstitial", SendMessageOptions.DontRequireReceiver);
        pause = true;
        // Turning off the pause button keeps resume from being reached from the game-over screen.
        pausebtn.GetComponent<Button>().enabled=false;
        
        Gameover.SetActive(true);
        Explosion.SetActive(true);
        // The stored high score is written only when beaten, so a lower score leaves it unchanged.
        if (score > highscore)
        {
            highscore = score;
            PlayerPrefs.SetInt("highscore", highscore);
        }
    }
    public void resume()
    {
  

        // Gun audio comes back only if a gun is active and sound is on; both sources play even
        // when only one gun is active.
        if (basicgun.activeSelf || advancegun.activeSelf) {
            if (GameManager.Instance.sound==1) {
                basicgun.GetComponent<AudioSource>().Play();
                advancegun.GetComponent<AudioSource>().Play();
            }
        }
        pause = false;
        Pausegame.SetActive(false);
    }
    /// <summary>
    /// Every 5 seconds it shortens the bomb interval and raises bomb speed. Thirteen waits means
    /// the last step, an interval of 0.4 s and speed 20, comes 65 seconds after Start and stays
    /// from then on.
    /// </summary>
    IEnumerator speedincreaser()
    {
        bombinterval = 1.5f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 6f;
        }
       
        yield return new WaitForSeconds(5f);
     
        bombinterval = 1.5f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 7f;
        }
       
        yield return new WaitForSeconds(5f);
       
        bombinterval = 1.4f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 8f;
        }
       
        yield return new WaitForSeconds(5f);
      
        bombinterval = 1.3f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 9f;
        }
       
        yield return new WaitForSeconds(5f);
     
        bombinterval = 1.2f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 10f;
        }
       
        yield return new WaitForSeconds(5f);
      
        bombinterval = 1.1f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 11f;
        }
        
        yield return new WaitForSeconds(5f);
       
        bombinterval = 1f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 13f;
        }
        
        yield return new WaitForSeconds(5f);
       
        bombinterval = 0.9f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 14f;
        }
      
        yield return new WaitForSeconds(5f);
      
        bombinterval = 0.8f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 15f;
        }
      
        yield return new WaitForSeconds(5f);
      
        bombinterval = 0.7f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 16f;
        }
       
        yield return new WaitForSeconds(5f);
      
        bombinterval = 0.5f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 17f;
        }
       
        yield return new WaitForSeconds(5f);
      
        bombinterval = 0.4f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 18f;
        }
       
        yield return new WaitForSeconds(5f);
   
        bombinterval = 0.4f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 19f;
        }
      
        yield return new WaitForSeconds(5f);
       
        bombinterval = 0.4f;
        for (int a = 0; a < 3; a++)
        {
            bombarray[a].GetComponent<bombmovement>().speed = 20f;
        }
    }
    }
