/*
 * Spawns MaxStarCount copies of the star template at Start, each placed at a random small offset
 * from the origin and then activated. randomStarPosition is public so a star can request a fresh
 * direction when it resets.
 */
using UnityEngine;

public class StarGenerator : MonoBehaviour {

	public GameObject StarTemplate;
	public int MaxStarCount = 1;
	const float randomness = 0.1F;

	// Use this for initialization
	void Start () {
		var totalStarCount = MaxStarCount;
		// The pre-decrement runs the body exactly MaxStarCount times (3 gives 2, 1, 0); zero or a
		// negative count spawns nothing.
		while(--totalStarCount >= 0)
		{			
			generateStar();
		}
	}

	private void generateStar()
	{
		var go = GameObject.Instantiate<GameObject>(StarTemplate);
		var star = go.GetComponent<StarBehavior>();
		star.transform.position = randomStarPosition();
		go.SetActive(true);
	}

	public Vector3 randomStarPosition()
	{
		// Each component is drawn between -randomness and +randomness.
		return RandomUtils.RandomVector(new Vector3(-randomness,-randomness,-randomness),new Vector3(randomness,randomness,randomness));
	}
}
