/*
 * Closes the purchase-failure window by deactivating selfWin.
 */
using UnityEngine;

public class ItemBuyFail : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ClosedWin()
	{
		this.selfWin.SetActive(false);
	}

	public GameObject selfWin;
}
