/*
 * Makes a sprite float up and down and pulse its opacity with two sine waves, each with a random
 * phase picked in Start, and turns it to face the player every frame.
 */
using UnityEngine;


public class Fantasma : MonoBehaviour
{
	[ SerializeField ]
	private float verticalRange;
	[ SerializeField ]
	private float verticalPeriod = 0.5f;
	[ SerializeField ]
	private float opacityRange;
	[ SerializeField ]
	private float opacityPeriod = 1;
	[ SerializeField ]
	private SpriteRenderer sprite;

	private float opacityOff;
	private float verticalOff;
	private float originalOpacity;
	private float originalPos;

	void Start()
	{
		opacityOff = Random.Range( 0.0f, 1.0f );
		verticalOff = Random.Range( 0.0f, 1.0f );
		originalOpacity = sprite.color.a;
		originalPos = transform.position.y;
	}

	void Update ()
	{
		Color col = sprite.color;
		// The period divides time, so the wave advances 1/opacityPeriod radians per second; alpha
		// swings opacityRange above and below the starting alpha.
		col.a = Mathf.Sin( (Time.time + opacityOff) / opacityPeriod ) * opacityRange + originalOpacity;
		sprite.color = col;

		Vector3 pos = transform.position;
		pos.y = originalPos + Mathf.Sin( (Time.time + verticalOff) / verticalPeriod ) * verticalRange;
		transform.position = pos;

		// flipX is true when the player is at or to the right of this object.
		sprite.flipX = GameManager.instance.playerTransform.position.x >= transform.position.x;
	}
}
