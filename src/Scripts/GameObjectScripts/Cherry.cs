using UnityEngine;

/*
	A red or yellow cherry from CherryPool. Collected when the player touches it; flies to the
	player while the magnet is on. A collected cherry only hides: Module gives it back to the pool.
*/

public class Cherry : MonoBehaviour
{
	public static int BASE_RED_CHERRY_AMOUNT = 1;
	public static int BASE_YELLOW_CHERRY_AMOUNT = 2;
	
	// RED or YELLOW (set on the prefab)
	public CherryType type;
	// how near ahead of the player the magnet pulls
	public float magnetDistance = 3;
	public float magnetSpeed = 15;
	
	private bool collected;
	private bool attracted;
	
	private void OnEnable()
	{
		collected = false;
		attracted = false;
		gameObject.collider.enabled = true;
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
			r.enabled = true;
	}
	
	private void Update()
	{
		if (collected)
			return;
		
		Transform player = LevelController.instance.character.transform;
		Character character = player.GetComponent<Character>();
		if (!character.gotMagnet || character.dead)
		{
			attracted = false;
			return;
		}
		
		Vector3 toCherry = transform.position - player.position;
		if (!attracted && toCherry.magnitude < magnetDistance && Vector3.Dot(toCherry, player.forward) > 0)
			attracted = true;
		
		if (attracted)
			transform.position = Vector3.MoveTowards(transform.position, player.position, magnetSpeed * Time.deltaTime);
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (!collected && other.tag == "Player")
		{
			collected = true;
			gameObject.collider.enabled = false;
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
				r.enabled = false;
			
			if (type == CherryType.YELLOW)
				LevelController.instance.gotCherry(BASE_YELLOW_CHERRY_AMOUNT + Configuration.upgrade("yellowCherryAmount") * PowerUp.UPDATE_YELLOW_CHERRY_AMOUNT, CherryType.YELLOW);
			else
				LevelController.instance.gotCherry(BASE_RED_CHERRY_AMOUNT, CherryType.RED);
		}
	}
}
