/*
 * Flies a star sprite outward from the origin along a random direction, with its distance and
 * opacity both growing with the square of its own elapsed time. When the sprite is no longer seen
 * by any camera, reset gives it a new direction from the generator, a random start time, color and
 * scale.
 */
using UnityEngine;

public class StarBehavior : MonoBehaviour {

	public StarGenerator generator;
	public Vector3 screenCentre = Vector3.zero;
	public float speedMultiplier = 0.2f;
	public float alphaMultiplier = 0.03f;
	public float maxResetTime = 2;
	public float maxBeginTime = 14;
	public SpriteRenderer sprite;

	private float currentTime;
	private Vector3 direction;
	
	public Color minColor;
	public Color maxColor;

	public float sizeMin;
	public float sizeMax;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer>();
		reset(maxBeginTime);
	}
	
	// Update is called once per frame
	void Update () {
		currentTime += Time.deltaTime;
		update();
	}

	private void update()
	{
		var interpolationValue = interpolationFunction(currentTime);

		// Distance grows quadratically, e.g. at currentTime 2 with speedMultiplier 0.2 the star
		// sits at 4 × 0.2 = 0.8 times its direction vector.
		this.transform.position = direction * interpolationValue * speedMultiplier;

		// Alpha is capped at 1; with alphaMultiplier 0.03 it reaches full opacity once the squared
		// time passes about 33.3, near 5.8 seconds.
		sprite.color = sprite.color.With(a: Mathf.Min(1, interpolationValue * alphaMultiplier));
	}

	void OnBecameInvisible() {
		reset(maxResetTime);
	}

	public void reset(float maxTime)
	{
		this.direction = generator.randomStarPosition();
		// A random start time drops the star partway along its path; Start passes the larger
		// maxBeginTime so the first stars spread out, while later resets use maxResetTime and
		// restart nearer the centre.
		this.currentTime = Random.Range(0, maxTime);
		sprite.color = RandomUtils.RandomColorHSV(minColor,maxColor);
		transform.localScale = Random.Range(sizeMin, sizeMax).xxx();
		// Applying position and alpha at once keeps the reset star from showing stale values until
		// the next Update.
		update();
	}

	float interpolationFunction(float x)
	{
		return x * x * Mathf.Sign(x);
	}
}
