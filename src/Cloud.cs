using UnityEngine;

public class Cloud : MonoBehaviour
{
    int moveSpeed;

    // Start is called before the first frame update
    void Start()
    {
        // Integer Random.Range excludes the max, so speed is 2 to 39 units per second.
        moveSpeed = Random.Range(2, 40);

        transform.position =
            new Vector3(transform.position.x + Random.Range(-100, 800), transform.position.y + Random.Range(0, 400), transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(transform.right * Time.deltaTime * moveSpeed);

        // Once past the right edge by 100, wrap back left by screen width plus 200.
        if (transform.position.x > Screen.width + 100)
        {
            transform.position =
                new Vector3(transform.position.x - Screen.width - 200, transform.position.y + Random.Range(-150, 150), transform.position.z);
        }
    }
}
