/*
 * At Awake, gives each button the sprite at the same index and uses that index as its level
 * number, so sprites needs at least as many entries as buttons.
 */
using UnityEngine;

public class LevelButtonsSetter : MonoBehaviour
{
	[ SerializeField ]
	private LevelButton[] buttons;
	[ SerializeField ]
	private Sprite[] sprites;

	[ SerializeField ]
	private LevelManager lvlMngr;

	void Awake()
	{
		for( int i = 0; i < buttons.Length; i++ )
		{
			buttons[ i ].Set( sprites[ i ], i, lvlMngr );
		}
	}
}
