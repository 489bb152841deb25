/*
 * Removes this worm at start when PlayerPrefs holds 1 under its Worm_ number key.
 */
using UnityEngine;

public class Worm : MonoBehaviour
{
    public int wormNumber;

    void Start ()
    {
        if (PlayerPrefs.GetInt("Worm_" + wormNumber) == 1)
            Destroy(this.gameObject);
    }
	
	void Update ()
    {
    }
}
