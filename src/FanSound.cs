/*
 * Stops the fan's AudioSource at start when the saved isSoundOffSE setting is 1.
 */
using UnityEngine;

public class FanSound : MonoBehaviour
{
	private void Start()
	{
		if (PlayerPrefs.GetInt("isSoundOffSE") == 1)
		{
			this.fanOb.GetComponent<AudioSource>().Stop();
		}
	}

	private void Update()
	{
	}

	public GameObject fanOb;
}
