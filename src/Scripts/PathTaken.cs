using UnityEngine;

/*
	Represent a signle branch off of the Path. The object with this script handles sending the appropriate
	information to the Module script for spawning the next module.
*/

public class PathTaken : MonoBehaviour {

	
	// Reference to the GameObject containing the script representing the given branch
	public GameObject nextModulePosition;
	
	// Used to determine the direction of the next branch
	public enum Branch {ONE, TWO, Normal = ONE};
	public Branch branch;
	
	private Module moduleScript;
	
	void Awake () {	
		moduleScript = transform.parent.gameObject.GetComponent<Module>();
	}
	
	// Called when a trigger's collider enters this trigger's collider
	void OnTriggerEnter(Collider other)
	{
		// Check to see if it was the player (pretty safe guarentee its the player but lets double check anyways)
		if(other.tag == "Player") {
			// turn off triggers to prevent 2 trigger enters
			gameObject.collider.enabled = false;
			moduleScript.setNextModulePosition(nextModulePosition, branch);
		}
	}
	
	// reset by turning back on trigger
	public void reset(){
		gameObject.collider.enabled = true;
	}
}
