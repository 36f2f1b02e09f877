/*
 * Moves a bullet to its right each unpaused frame and destroys it after 1.14 seconds. Its
 * explosion object is moved to its position every frame.
 */
using UnityEngine;

public class bullletmovement : MonoBehaviour
{
    [SerializeField]
    public float speed;
    [SerializeField]
    public GameObject Explosion;
    
    // Start is called before the first frame update
    void Start()
    {
        Destroy(this.gameObject, 1.14f);
    }

    // Update is called once per frame
    void Update()
    {
     

        if (Gameplay.pause == false) {
            transform.Translate(Vector3.right * speed * Time.deltaTime);
        }
        // The explosion is moved even while paused so it appears where the hit happens.
        Explosion.transform.position = this.gameObject.transform.position;
    }
    private void OnTriggerEnter(Collider other)
    {
        
        // Only objects tagged enemy react; the hit adds 5 to Gameplay.score and destroys the enemy
        // at once.
        if (other.gameObject.tag == "enemy")
            {

            Explosion.SetActive(true);
            if (GameManager.Instance.sound == 1)
            {
                GameObject.Find("destroysound").GetComponent<AudioSource>().Play();
            }
            Gameplay.score = Gameplay.score + 5;
            // The collider goes off so the bullet can't hit again while it lingers for 0.5 seconds
            // and shows its explosion.
            this.gameObject.GetComponent<Collider>().enabled = false;
                Destroy(this.gameObject, 0.5f);
                Destroy(other.gameObject, 0f);
            }
       
    }
}
