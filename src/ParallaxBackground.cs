/*
 * Shifts the object along x in proportion to how far the main camera has moved since Start,
 * keeping its starting y and z; followCamera picks moving with or against the camera.
 */
using UnityEngine;

public class ParallaxBackground : MonoBehaviour {

    
	private float initialHorizontalPosition;       
	private Vector3 initialPosition;       
	public int offset;
	public bool followCamera=false;
	
	// Use this for initialization
	void Start () {
		initialHorizontalPosition = Camera.main.transform.position.x;
		initialPosition = transform.position;        
	}
	
	// Update is called once per frame
	void  Update () {
		if (followCamera)
		{
			// With offset 4 and the camera 8 units right of its start, x becomes 2 here and -2 in
			// the other branch.
			transform.position=new Vector3((Camera.main.transform.position.x -initialHorizontalPosition)/offset, initialPosition.y, initialPosition.z);
		}
		else
		{
			transform.position=new Vector3((initialHorizontalPosition - Camera.main.transform.position.x)/offset, initialPosition.y, initialPosition.z);
		}
		
	}
}
