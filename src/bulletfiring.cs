using UnityEngine;

public class bulletfiring : MonoBehaviour
{
    float InstantiationTimer = 0f;
    [SerializeField]
    private GameObject bullet;
    [SerializeField]
    private GameObject bulletpos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Gameplay.pause == false) {
            CreateBullets();
        }
    }
    void CreateBullets()
    {


        InstantiationTimer -= Time.deltaTime;
        // The timer starts at 0, so the first shot comes on the first unpaused frame. After that,
        // one shot every 0.1 s, at most once per frame.
        if (InstantiationTimer <= 0)
        {
            Instantiate(bullet, bulletpos.transform.position, bulletpos.transform.rotation);
            InstantiationTimer = 0.1f;
        }
    }
}
