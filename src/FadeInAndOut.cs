/*
 * Each enable sets the image alpha to 0 when startAtZero and to 1 otherwise, then starts a
 * coroutine. When startAtZero, it waits fadeinWait and raises alpha to 1 over fadeTime. In every
 * case it then waits fadeoutWait and lowers alpha back to 0. Disabling stops the coroutine, so
 * re-enabling starts over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class FadeInAndOut : MonoBehaviour
{

	[ SerializeField ]
	private float fadeinWait;
	[ SerializeField ]
	private float fadeoutWait;
	[ SerializeField ]
	private float fadeTime;
	[ SerializeField ]
	private Image img;

	private float currentCounter;
	private Color currentColor;

	[ SerializeField ]
	private bool startAtZero;

	void OnEnable()
	{
		currentColor = img.color;
		if( startAtZero )
			currentColor.a = 0;
		else
			currentColor.a = 1;

		img.color = currentColor;

		StartCoroutine( FadeGo() );
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator FadeGo()
	{
		if( startAtZero)
		{
			yield return new WaitForSeconds( fadeinWait );
			currentCounter = 0;
			while( currentCounter < fadeTime )
			{
				currentCounter += Time.deltaTime;
				currentColor = img.color;
				// Alpha rises linearly: with fadeTime 2, half a second in gives 0.25.
				currentColor.a = currentCounter / fadeTime;
				img.color = currentColor;
				yield return null;
			} 
			currentColor = img.color;
			// The last frame can push the counter past fadeTime, so alpha is set to exactly 1
			// after the loop; the same holds for 0 below.
			currentColor.a = 1;
			img.color = currentColor;
		}

		yield return new WaitForSeconds( fadeoutWait );
		currentCounter = fadeTime;
		while( currentCounter > 0 )
		{
			currentCounter -= Time.deltaTime;
			currentColor = img.color;
			currentColor.a = currentCounter / fadeTime;
			img.color = currentColor;
			yield return null;
		}
		currentColor = img.color;
		currentColor.a = 0;
		img.color = currentColor;
	}
}
