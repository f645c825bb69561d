using UnityEngine;

public class FanSound : MonoBehaviour
{
	private void Start()
	{
		int @int = PlayerPrefs.GetInt("isSoundOffSE");
		if (@int == 1)
		{
			this.fanOb.GetComponent<AudioSource>().Stop();
		}
	}

	private void Update()
	{
	}

	public GameObject fanOb;
}
