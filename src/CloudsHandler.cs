/*
 * While the 6 key is held, every physics step logs how many transforms sit under cloudtoy and then
 * the world position of each one, numbered in the order GetComponentsInChildren returns them.
 */
using UnityEngine;

public class CloudsHandler : MonoBehaviour
{
    private Transform[] cloudsPosition;

    public GameObject cloudtoy;

    // Start is called before the first frame update
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (Input.GetKey(KeyCode.Alpha6))
        {
            GetClouds();
        }
    }

    void GetClouds()
    {
        // The array holds cloudtoy's own transform as well as its active descendants, so the
        // logged count is one higher than the number of descendants.
        cloudsPosition = cloudtoy.GetComponentsInChildren<Transform>();
        Debug.Log(cloudsPosition.Length);
        int i = 0;
        foreach (Transform el in cloudsPosition)
        {
            float x = el.position.x;
            float y = el.position.y;
            float z = el.position.z;
            
            Debug.Log("cloud" + i + " position: " + x + ":" + y + ":" + z + " \n");
            i++;
        }
    }
}
