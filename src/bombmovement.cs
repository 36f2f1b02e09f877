using UnityEngine;

public class bombmovement : MonoBehaviour
{
    [SerializeField]
    public float speed;
    // Start is called before the first frame update
    void Start()
    {
        // The 3 s lifetime still runs while paused, even though movement stops.
        Destroy(this.gameObject, 3f);
    }

    // Update is called once per frame
    void Update()
    {
        if(Gameplay.pause==false)
        transform.Translate(Vector3.down * speed * Time.deltaTime);
    }
}
