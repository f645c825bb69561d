/*
 * Runs the item menu. It shows each of the two items' owned counts (free plus paid, read from
 * PlayerPrefs), lets the player toggle use of each item, and opens the buy, loading and history
 * windows. Selections are stored in ITEM_USE1 and ITEM_USE2, which Start resets to 0 and each
 * toggle saves. The isItemCheck flags mirror the check marks and must change together with those
 * keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemController : MonoBehaviour
{
	/// <summary>
	/// Clears both selections each time the menu loads, so a choice never carries over.
	/// </summary>
	private void Start()
	{
		this.check1.SetActive(false);
		this.check2.SetActive(false);
		this.isItemCheck1 = false;
		this.isItemCheck2 = false;
		PlayerPrefs.SetInt("ITEM_USE1", 0);
		PlayerPrefs.SetInt("ITEM_USE2", 0);
		PlayerPrefs.Save();
		this.itemTxt1.text = "毒キノコ✖" + (PlayerPrefs.GetInt("ITEM_HAVE_FREE1") + PlayerPrefs.GetInt("ITEM_HAVE1"));
		this.itemTxt2.text = "葉っぱ✖" + (PlayerPrefs.GetInt("ITEM_HAVE_FREE2") + PlayerPrefs.GetInt("ITEM_HAVE2"));
		this.itemNum1.text = "(無料:" + PlayerPrefs.GetInt("ITEM_HAVE_FREE1") + "/課金:" + PlayerPrefs.GetInt("ITEM_HAVE1") + ")";
		this.itemNum2.text = "(無料:" + PlayerPrefs.GetInt("ITEM_HAVE_FREE2") + "/課金:" + PlayerPrefs.GetInt("ITEM_HAVE2") + ")";
	}

	/// <summary>
	/// Builds the same texts as Start and is called after a purchase through SetItemBuyOff.
	/// </summary>
	public void ReloadTxt()
	{
		this.itemTxt1.text = "毒キノコ✖" + (PlayerPrefs.GetInt("ITEM_HAVE_FREE1") + PlayerPrefs.GetInt("ITEM_HAVE1"));
		this.itemTxt2.text = "葉っぱ✖" + (PlayerPrefs.GetInt("ITEM_HAVE_FREE2") + PlayerPrefs.GetInt("ITEM_HAVE2"));
		this.itemNum1.text = "(無料:" + PlayerPrefs.GetInt("ITEM_HAVE_FREE1") + "/課金:" + PlayerPrefs.GetInt("ITEM_HAVE1") + ")";
		this.itemNum2.text = "(無料:" + PlayerPrefs.GetInt("ITEM_HAVE_FREE2") + "/課金:" + PlayerPrefs.GetInt("ITEM_HAVE2") + ")";
	}

	/// <summary>
	/// Sets BUYING to "false" before opening the window. Only the first item's buy button and image
	/// are shown.
	/// </summary>
	public void OpenBuyWindowItem1()
	{
		PlayerPrefs.SetString("BUYING", "false");
		PlayerPrefs.Save();
		this.itemBuyWindow.SetActive(true);
		this.itemExplain.text = "毒キノコ 30個セット\n鈴木が大きくなります。";
		this.itemBuyBtn1.SetActive(true);
		this.itemBuyBtn2.SetActive(false);
		this.itemBuyImage1.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
		this.itemBuyImage2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
	}

	/// <summary>
	/// Same as OpenBuyWindowItem1, but for the second item.
	/// </summary>
	public void OpenBuyWindowItem2()
	{
		PlayerPrefs.SetString("BUYING", "false");
		PlayerPrefs.Save();
		this.itemBuyWindow.SetActive(true);
		this.itemExplain.text = "葉っぱ 30個セット\n3段ジャンプが使えます。";
		this.itemBuyBtn1.SetActive(false);
		this.itemBuyBtn2.SetActive(true);
		this.itemBuyImage1.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
		this.itemBuyImage2.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
	}

	/// <summary>
	/// Ignored when no units are owned (0 paid and 0 free). Otherwise it flips the check mark, the
	/// flag and ITEM_USE1 together and saves.
	/// </summary>
	public void ClickItem1()
	{
		if (PlayerPrefs.GetInt("ITEM_HAVE1") + PlayerPrefs.GetInt("ITEM_HAVE_FREE1") <= 0)
		{
			return;
		}
		if (!this.isItemCheck1)
		{
			this.SetItem1On();
			this.isItemCheck1 = true;
			PlayerPrefs.SetInt("ITEM_USE1", 1);
			PlayerPrefs.Save();
			return;
		}
		this.SetItem1Off();
		this.isItemCheck1 = false;
		PlayerPrefs.SetInt("ITEM_USE1", 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Same toggle for the second item and ITEM_USE2.
	/// </summary>
	public void ClickItem2()
	{
		if (PlayerPrefs.GetInt("ITEM_HAVE2") + PlayerPrefs.GetInt("ITEM_HAVE_FREE2") <= 0)
		{
			return;
		}
		if (!this.isItemCheck2)
		{
			this.SetItem2On();
			this.isItemCheck2 = true;
			PlayerPrefs.SetInt("ITEM_USE2", 1);
			PlayerPrefs.Save();
			return;
		}
		this.SetItem2Off();
		this.isItemCheck2 = false;
		PlayerPrefs.SetInt("ITEM_USE2", 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Hides the buy window while the loading window is shown.
	/// </summary>
	public void SetLoadingOn()
	{
		this.itemLoadingWindow.SetActive(true);
		this.itemBuyWindow.SetActive(false);
	}

	public void SetLoadingOff()
	{
		this.itemLoadingWindow.SetActive(false);
	}

	public void SetItemBuyOff()
	{
		this.ReloadTxt();
		this.itemBuyWindow.SetActive(false);
	}

	public void SetItem1On()
	{
		this.check1.SetActive(true);
	}

	public void SetItem1Off()
	{
		this.check1.SetActive(false);
	}

	public void SetItem2On()
	{
		this.check2.SetActive(true);
	}

	public void SetItem2Off()
	{
		this.check2.SetActive(false);
	}

	/// <summary>
	/// Shows paid and free counts separately for each item.
	/// </summary>
	public void SetItemHistoryOn()
	{
		this.itemHistoryWindow.SetActive(true);
		this.itemHistoryTxt1.text = "購入分:" + PlayerPrefs.GetInt("ITEM_HAVE1") + " 無料配布分:" + PlayerPrefs.GetInt("ITEM_HAVE_FREE1");
		this.itemHistoryTxt2.text = "購入分:" + PlayerPrefs.GetInt("ITEM_HAVE2") + " 無料配布分:" + PlayerPrefs.GetInt("ITEM_HAVE_FREE2");
	}

	public void SetItemHistoryOff()
	{
		this.itemHistoryWindow.SetActive(false);
	}

	public GameObject check1;

	public GameObject check2;

	public GameObject itemBuyWindow;

	public Text itemExplain;

	public GameObject itemBuyBtn1;

	public GameObject itemBuyBtn2;

	public Image itemBuyImage1;

	public Image itemBuyImage2;

	public GameObject itemHistoryWindow;

	public Text itemHistoryTxt1;

	public Text itemHistoryTxt2;

	public GameObject itemLoadingWindow;

	public Text itemTxt1;

	public Text itemTxt2;

	public Text itemNum1;

	public Text itemNum2;

	/// <summary>
	/// True while the item's check mark is on; it matches ITEM_USE1 or ITEM_USE2.
	/// </summary>
	private bool isItemCheck1;

	private bool isItemCheck2;
}
